/*
 * Stand-in for the reader device and its native libraries (libTORRADORReaderHighLevelAPI.so and
 * libTORRADORReaderLowLevelAPI.so); it is not the device's software. The reader is a folder named
 * by TORRADOR_READER_DIR: config/, data/, log/, plugins/ and document/. A document placed on the
 * reader is a set of files in document/, each named after the data type it holds (CD_CODELINE.txt,
 * CD_IMAGEVIS.bmp, ...). The high level library keeps the reader's state and reads documents; the
 * low level library answers from the same state and the same document folder.
 *
 * Two API generations use the same entry points: FullPage (the default) and RTE8000
 * (when TORRADOR_READER_API=RTE8000 at Initialise). They differ in the numbering of data
 * types and error codes, in the settings layout and in the certificate callback.
 */
#ifndef STANDIN_H
#define STANDIN_H

#include <stdint.h>

#define STANDIN_API_VERSION 1
#define STANDIN_VERSION "1.0.0.0"

enum { GEN_FULLPAGE, GEN_RTE8000 };

/* Event codes (FullPage.EventCode, shared by both generations). */
enum {
    EV_DOC_ON_WINDOW = 0, EV_DOC_REMOVED = 1, EV_START_OF_DOCUMENT_DATA = 2, EV_END_OF_DOCUMENT_DATA = 3,
    EV_RF_CHIP_OPENED_SUCCESSFULLY = 5, EV_RF_CHIP_OPEN_FAILED = 6, EV_SETTINGS_INITIALISED = 8,
    EV_PLUGINS_INITIALISED = 9, EV_START_OF_PLUGINS_DECODE = 10, EV_RF_CHIP_REMOVAL_SUCCESS = 12,
    EV_READER_STATE_CHANGED = 26, EV_UHF_READ_COMPLETE = 28, EV_DOC_FEED_COMPLETE = 29, EV_DOC_FEED_FAILED = 30,
    EV_RESET_LOADED = 32, EV_PLUGIN_LICENSE_NO = 33, EV_RFID_COMPLETE = 34, EV_COUNT = 35
};

/* Reader states (FullPage.ReaderState). */
enum {
    RS_NOT_INITIALISED = 0, RS_ENABLED = 1, RS_DISABLED = 2, RS_ASLEEP = 3, RS_READING = 4,
    RS_ERRORED = 5, RS_FATAL_ERRORED = 6, RS_TERMINATED = 7, RS_SUSPENDED = 8
};

/* Low level data formats (FullPage.DataFormat, RTE8000_DATA_FORMAT). */
enum { DF_STRING_ASCII = 1, DF_IMAGE_JPEG = 4, DF_BINARYDATA = 5, DF_INT = 6, DF_STRUCT = 11 };

typedef void (*ll_data_cb)(intptr_t aParam, int aSequenceNum, int aFormat, int aDataLen, const void *aData);
typedef void (*ll_event_cb)(intptr_t aParam, int aEvent);
typedef void (*error_cb)(int aErrorCode, const char *aMessage);

extern error_cb standin_warning_handler;               /* the low level warning handler */
extern const char *const standin_fp_data_types[96];
extern const char *const standin_rte_data_types[74];
extern const char *const standin_fp_errors[192];
extern const char *const standin_rte_errors[146];

/* Shared by both libraries, exported by the high level one. */
int standin_generation(void);
int standin_error(const char *aName);                 /* the generation's value of an error code name */
int standin_fail(const char *aName);                  /* records it as the last error and returns it */
int standin_put_string(const char *aString, char *aBuffer, int *aBufferLen);
const char *standin_dir(const char *aWhich);          /* "reader", "config", "data", "log", "plugins", ... */
int standin_document_present(void);
int standin_document_has(const char *aPrefix);
int standin_document_item(const char *aTypeName, unsigned char **aData, int *aLen);
int standin_settings_section(const char *aName, int *aOffset, int *aSize);
int standin_settings_size(void);
void standin_reset_settings(void);
int standin_read_ini(const char *aPath, unsigned char *aSettings);
int standin_write_ini(const char *aPath, const unsigned char *aSettings);
const char *standin_root_ini(void);
void standin_set_root_ini(const char *aPath);
void standin_fill_dirs(unsigned char *aSettings);
void standin_log(int aLevel, int aMask, const char *aLocation, const char *aMessage);
void standin_set_logging(int aEnabled, int aLevel, int aMask, const char *aFileName);
int standin_scanner_serial(const char *aReaderDir, char *aSerial, int aSerialLen);
int standin_selected_serial(void);
int standin_document_count(int aClear);
int standin_eject_document(void);
void standin_raise_event(int aEvent);
int TORRADORReader_ClearData(void);

#endif
