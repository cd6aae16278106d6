/*
 * Stand-in for the reader device's low level library, libTORRADORReaderLowLevelAPI.so. It is not the
 * device's software: it shares the high level stand-in's state (settings, folders, log, document
 * folder). Device work that cannot be done here (camera capture, OCR, RF chip, UHF tags) answers
 * from the document folder where it holds that item, else with the SDK's not-present or
 * not-supported error code. All calls complete before they return, whatever aBlocking says.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "standin.h"

#define FLAG(x) (((x) & 0xff) != 0)

static int image_processing, signals, camera, rf, rf_suspended, chip_open, uhf;
static error_cb error_handler;
static void *rf_certificate_cb, *rf_sign_cb;
static const unsigned char hardware_config[1];

static int fail(const char *aName)
{
    int code = standin_fail(aName);
    if (error_handler) error_handler(code, aName);
    return code;
}

static int not_supported(void) { return fail("ERROR_FEATURE_NOT_SUPPORTED"); }

/* Hands the document's item of this type to the data callback, or fails with aMissing. */
static int answer(const char *aType, int aFormat, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum,
                  const char *aMissing)
{
    unsigned char *data;
    int len;
    if (!standin_document_item(aType, &data, &len)) return fail(aMissing);
    if (aCallback) aCallback(aParam, aSequenceNum, aFormat, len, data);
    free(data);
    return 0;
}

/* ---------------------------------------------------------------- reader information and logging */

int TORRADORReader_DestroyCachedData(void) { return TORRADORReader_ClearData(); }
int TORRADORReader_DestroyCachedObject(void *aObject) { (void)aObject; return 0; }
const void *TORRADORReader_GetHardwareConfig(void) { return hardware_config; }

int TORRADORReader_SetErrorHandler(void *aCallback, intptr_t aParam)
{
    (void)aParam;
    error_handler = (error_cb)aCallback;
    return 0;
}

int TORRADORReader_SetWarningHandler(void *aCallback, intptr_t aParam)
{
    (void)aParam;
    standin_warning_handler = (error_cb)aCallback;
    return 0;
}

int TORRADORReader_InitialiseLogging(int aEnabled, int aLevel, int aMask, const char *aFileName)
{
    standin_set_logging(FLAG(aEnabled), aLevel, aMask, aFileName);
    return 0;
}

int TORRADORReader_ShutdownLogging(void)
{
    standin_set_logging(0, 0, 0, 0);
    return 0;
}

int TORRADORReader_SetLoggingOptions(void *aLoggingSettings) { (void)aLoggingSettings; return 0; }

int TORRADORReader_LL_LogMessage(int aLevel, int aMask, const char *aLocation, const char *aMessage)
{
    standin_log(aLevel, aMask, aLocation, aMessage);
    return 0;
}

const char *TORRADORReader_GetReaderDir(void) { return standin_dir("reader"); }
const char *TORRADORReader_GetExeDir(void) { return standin_dir("exe"); }
const char *TORRADORReader_GetBinDir(void) { return standin_dir("bin"); }
const char *TORRADORReader_GetConfigDir(void) { return standin_dir("config"); }
const char *TORRADORReader_GetPluginDir(void) { return standin_dir("plugins"); }
const char *TORRADORReader_GetDataDir(void) { return standin_dir("data"); }

/* The stand-in's own modules have its own version; no other module is known. */
int TORRADORReader_GetFileVersion(const char *aModule, char *aVersion, int *aLen)
{
    if (aModule && (strcmp(aModule, "TORRADORReaderHighLevelAPI") == 0 || strcmp(aModule, "TORRADORReaderLowLevelAPI") == 0))
        return standin_put_string(STANDIN_VERSION, aVersion, aLen);
    return fail("ERROR_CANNOT_OBTAIN_VERSION");
}

int TORRADORReader_GetTORRADORReaderVersions(char *aVersions, int *aLen)
{
    return standin_put_string("TORRADORReaderHighLevelAPI " STANDIN_VERSION ";TORRADORReaderLowLevelAPI " STANDIN_VERSION,
                              aVersions, aLen);
}

int TORRADORReader_GetSerialNumber(const char *aReaderDir, char *aSerial, int *aLen)
{
    char serial[256];
    if (!standin_scanner_serial(aReaderDir, serial, sizeof serial)) return fail("ERROR_CANNOT_LOCATE_SERIAL");
    return standin_put_string(serial, aSerial, aLen);
}

int TORRADORReader_LL_GetCameraSerialNumber(int *aSerial)
{
    if (standin_selected_serial() < 0) return fail("ERROR_CANNOT_LOCATE_SERIAL");
    *aSerial = standin_selected_serial();
    return 0;
}

int TORRADORReader_LL_GetFileVersion(void) { return STANDIN_API_VERSION; }

/* The stand-in's own compile date and time. */
int TORRADORReader_GetLastCompile(const char *aModule, char *aDate, int *aDateLen, char *aTime, int *aTimeLen)
{
    (void)aModule;
    int date = standin_put_string(__DATE__, aDate, aDateLen), time = standin_put_string(__TIME__, aTime, aTimeLen);
    return date ? date : time;
}

int TORRADORReader_GetModuleInfo(const char *aModule, const char *aQuery, char *aInfo, int *aLen)
{
    (void)aModule; (void)aQuery; (void)aInfo; (void)aLen;
    return fail("ERROR_CANNOT_OBTAIN_MODULE_INFO");
}

/* ---------------------------------------------------------------- the document feed */

int TORRADORReader_InsertDocument(void)
{
    int present = standin_document_present();
    standin_raise_event(present ? EV_DOC_FEED_COMPLETE : EV_DOC_FEED_FAILED);
    return present ? 0 : fail("ERROR_NO_DOC_ON_WINDOW");
}

int TORRADORReader_EjectDocument(void) { return standin_eject_document() ? 0 : fail("ERROR_NO_DOC_ON_WINDOW"); }
int TORRADORReader_ClearDocumentCounter(void) { standin_document_count(1); return 0; }
int TORRADORReader_GetDocumentCount(void) { return standin_document_count(0); }
int TORRADORReader_DocumentProcessingComplete(void) { return 0; }

/* ---------------------------------------------------------------- settings */

int TORRADORReader_LL_LoadSettings(unsigned char *aSettings)
{
    if (!standin_read_ini(standin_root_ini(), aSettings)) return fail("ERROR_NO_ROOT_INI_FILE");
    standin_fill_dirs(aSettings);
    return 0;
}

int TORRADORReader_LL_InitialiseSettings(unsigned char *aSettings)
{
    memset(aSettings, 0, standin_settings_size());
    standin_fill_dirs(aSettings);
    return 0;
}

int TORRADORReader_LoadSettingsFromIniFile(unsigned char *aSettings, const char *aPath)
{
    if (!aPath || !standin_read_ini(aPath, aSettings)) return fail("ERROR_FILE_DOES_NOT_EXIST");
    standin_fill_dirs(aSettings);
    return 0;
}

int TORRADORReader_SetRootIniFile(const char *aPath)
{
    if (!aPath || access(aPath, R_OK) != 0) return fail("ERROR_FILE_DOES_NOT_EXIST");
    standin_set_root_ini(aPath);
    return 0;
}

int TORRADORReader_ResetSettingsData(void)
{
    standin_reset_settings();
    return 0;
}

enum { LOAD, INITIALISE, SAVE };

/* Loads sections from the root INI file, sets them to their defaults, or saves them into it. */
static int sections(int aMode, const char *const *aNames, void **aSections)
{
    unsigned char *all = calloc(1, standin_settings_size());
    int ok = standin_read_ini(standin_root_ini(), all), offset, size, err = 0;
    if (aMode == LOAD && !ok) err = fail("ERROR_NO_ROOT_INI_FILE");
    for (int i = 0; aNames[i] && !err; i++) {
        if (!standin_settings_section(aNames[i], &offset, &size)) continue;
        if (aMode == LOAD) memcpy(aSections[i], all + offset, size);
        else if (aMode == INITIALISE) memset(aSections[i], 0, size);
        else memcpy(all + offset, aSections[i], size);
    }
    if (aMode == SAVE && !err && !standin_write_ini(standin_root_ini(), all)) err = fail("ERROR_WRITING_FILE");
    free(all);
    return err;
}

#define CAMERA_IMAGE "puCameraSettings", "puDocDetectSettings", "puDocumentPositionSettings"
#define IMAGE_OCR "puImageSettings", "puPhotoSettings", "puOcrSettings", "puOcrUserSettings"
#define SECTION_FUNCTIONS(Name, Section) \
    int TORRADORReader_Load##Name##Settings(void *a) { return sections(LOAD, (const char *[]){ Section, 0 }, &a); } \
    int TORRADORReader_Initialise##Name##Settings(void *a) { return sections(INITIALISE, (const char *[]){ Section, 0 }, &a); } \
    int TORRADORReader_Save##Name##Settings(void *a) { return sections(SAVE, (const char *[]){ Section, 0 }, &a); }

SECTION_FUNCTIONS(Signal, "puSoundSettings")
SECTION_FUNCTIONS(RF, "puRFIDSettings")
SECTION_FUNCTIONS(Debug, "puImgDebug")
SECTION_FUNCTIONS(DataToSend, "puDataToSend")
SECTION_FUNCTIONS(Swipe, "puSwipeSettings")
SECTION_FUNCTIONS(Logging, "puLoggingSettings")

int TORRADORReader_LoadCameraImageSettings(void *a, void *b, void *c, void *d, void *e, void *f, void *g, void *h)
{
    void *all[] = { a, b, c, d, e, f, g, h };
    return sections(LOAD, (const char *[]){ CAMERA_IMAGE, IMAGE_OCR, "puDirtDetectSettings", 0 }, all);
}

int TORRADORReader_LoadCameraImageSettingsTwoSided(void *a, void *b, void *c, void *c2, void *d, void *e, void *f,
                                                   void *g, void *h)
{
    void *all[] = { a, b, c, c2, d, e, f, g, h };
    return sections(LOAD, (const char *[]){ CAMERA_IMAGE, "puDocumentPositionSettingsSide2", IMAGE_OCR,
                                            "puDirtDetectSettings", 0 }, all);
}

int TORRADORReader_InitialiseCameraImageSettings(void *a, void *b, void *c, void *d, void *e, void *f, void *g)
{
    void *all[] = { a, b, c, d, e, f, g };
    return sections(INITIALISE, (const char *[]){ CAMERA_IMAGE, IMAGE_OCR, 0 }, all);
}

int TORRADORReader_SaveCameraImageSettings(void *a, void *b, void *c, void *d, void *e, void *f, void *g)
{
    void *all[] = { a, b, c, d, e, f, g };
    return sections(SAVE, (const char *[]){ CAMERA_IMAGE, IMAGE_OCR, 0 }, all);
}

/* ---------------------------------------------------------------- image processing, plugins, QA */

int TORRADORReader_ImageProcessingInitialise(void *aCamera, const char *aReaderDir, void *aDirt)
{
    (void)aCamera; (void)aReaderDir; (void)aDirt;
    image_processing = 1;
    return 0;
}

int TORRADORReader_ImageProcessingShutdown(void) { image_processing = 0; return 0; }
int TORRADORReader_IsImageProcessingInitialised(void) { return image_processing; }
int TORRADORReader_IsImageProcessingActive(void) { return 0; }
int TORRADORReader_ImageProcessingCancelQueue(void) { return 0; }
int TORRADORReader_ImageCropToCodeline(void) { return not_supported(); }
int TORRADORReader_ImageCropToCodelineEx(void) { return not_supported(); }
int TORRADORReader_ImageCropToPhoto(void) { return not_supported(); }
int TORRADORReader_ValidateCheckDigits(void) { return not_supported(); }
int TORRADORReader_ImageConvertFormat(void) { return not_supported(); }
int TORRADORReader_ImagePostProcessImage(void) { return not_supported(); }
int TORRADORReader_ImagePostProcessImageTwoSided(void) { return not_supported(); }

/* No OCR here: the codeline is the document's CD_CODELINE item. */
static int read_codeline(ll_data_cb aCallback, intptr_t aParam, int aSequenceNum)
{
    if (!image_processing) return fail("ERROR_NOT_INITIALISED");
    return answer("CD_CODELINE", DF_STRING_ASCII, aCallback, aParam, aSequenceNum, "ERROR_FEATURE_NOT_SUPPORTED");
}

#define READ_CODELINE(Name) \
    int TORRADORReader_##Name(int aBlocking, void *aImage, int aVisible, void *aOcr, void *aOcrUser, void *aPosition, \
                              void *aTooLight, void *aUpsideDown, int *aThreshold, ll_data_cb aCallback, \
                              intptr_t aParam, int aSequenceNum) \
    { \
        (void)aBlocking; (void)aImage; (void)aVisible; (void)aOcr; (void)aOcrUser; (void)aPosition; \
        (void)aTooLight; (void)aUpsideDown; (void)aThreshold; \
        return read_codeline(aCallback, aParam, aSequenceNum); \
    }

READ_CODELINE(ImageReadCodeline)
READ_CODELINE(ImageReadCodelineEx)
READ_CODELINE(ImageReadCodelineTwoSided)
READ_CODELINE(ImageReadCodelineTwoSidedEx)

int TORRADORReader_ImagePerformSecurityCheck(void *aImage, const char *aCodeline, int *aResult)
{
    unsigned char *data;
    int len;
    (void)aImage; (void)aCodeline;
    if (!standin_document_item("CD_SECURITYCHECK", &data, &len)) return not_supported();
    memcpy(aResult, data, len < 4 ? len : 4);
    free(data);
    return 0;
}

/* A plugin file can be found but never licensed, so no decoder handle is given out. */
int TORRADORReader_ImagePluginLoad(const char *aFileName, const char *aIniDir, void **aHandle, const char *aMSDPath)
{
    (void)aIniDir; (void)aMSDPath;
    *aHandle = 0;
    return fail(aFileName && access(aFileName, R_OK) == 0 ? "ERROR_NO_LICENSE_FILE_LOADED" : "ERROR_FILE_DOES_NOT_EXIST");
}

int TORRADORReader_ImagePluginUnload(void) { return fail("ERROR_PARAMETER_INVALID"); }
int TORRADORReader_ImagePluginDecode(void) { return fail("ERROR_PARAMETER_INVALID"); }
int TORRADORReader_ImagePluginGetImageSettings(void) { return fail("ERROR_PARAMETER_INVALID"); }
int TORRADORReader_ImagePluginGetRequiredImages(void) { return fail("ERROR_PARAMETER_INVALID"); }

int TORRADORReader_CollectQAMeasurements(int aBlocking, void *aImage, void *aOcr, void *aOcrUser, void *aPosition,
                                         ll_data_cb aCallback, intptr_t aParam, int aSequenceNum)
{
    (void)aBlocking; (void)aImage; (void)aOcr; (void)aOcrUser; (void)aPosition;
    return answer("CD_QAINFO", DF_STRUCT, aCallback, aParam, aSequenceNum, "ERROR_FEATURE_NOT_SUPPORTED");
}

/* ---------------------------------------------------------------- signals: written to the log */

int TORRADORReader_SignalInitialise(const char *aFiles, const char *aWavFiles)
{
    (void)aFiles; (void)aWavFiles;
    signals = 1;
    return 0;
}

int TORRADORReader_SignalShutdown(void) { signals = 0; return 0; }
int TORRADORReader_IsSignalInitialised(void) { return signals; }

static int signal_event(const char *aKind, int aSignal)
{
    char message[64];
    if (!signals) return fail("ERROR_NOT_INITIALISED");
    snprintf(message, sizeof message, "%s %d", aKind, aSignal);
    standin_log(3, -1, "Signal", message);
    return 0;
}

int TORRADORReader_SignalEvent(void *aSound, int aSignal) { (void)aSound; return signal_event("signal", aSignal); }
int TORRADORReader_SoundEvent(void *aSound, int aSignal) { (void)aSound; return signal_event("sound", aSignal); }
int TORRADORReader_LedEvent(int aSignal) { return signal_event("led", aSignal); }
int TORRADORReader_BGRSoundBuzzer(int aOn) { return signal_event("buzzer", FLAG(aOn)); }

/* ---------------------------------------------------------------- camera (RTE8000) */

int TORRADORReader_CameraInitialise(void *aSettings, const char *aReaderDir, int aStartSuspended)
{
    (void)aSettings; (void)aReaderDir; (void)aStartSuspended;
    camera = 1;
    return 0;
}

int TORRADORReader_CameraShutdown(void) { camera = 0; return 0; }
int TORRADORReader_IsCameraInitialised(void) { return camera; }
int TORRADORReader_IsCameraActive(void) { return 0; }
int TORRADORReader_CameraCancelQueue(void) { return 0; }
int TORRADORReader_EnableUV(void) { return not_supported(); }
int TORRADORReader_GetUVWarmupTime(void) { return not_supported(); }
int TORRADORReader_GetUVEnabledTime(void) { return 0; }

int TORRADORReader_CameraDetectDocument(void)
{
    return standin_document_present() ? 0 : fail("ERROR_NO_DOC_ON_WINDOW");
}

int TORRADORReader_CameraLocateDocument(int aUseUV, int aQA, void *aPosition, void *aPosition2, unsigned char *aFound)
{
    (void)aUseUV; (void)aQA; (void)aPosition; (void)aPosition2;
    *aFound = (unsigned char)standin_document_present();
    return 0;
}

/* The snapshot is the document's image for the light asked for. */
int TORRADORReader_CameraTakeSnapshot(int aBlocking, int aLight, int aBanks, void *aBrightness, void *aSettings,
                                      ll_data_cb aCallback, intptr_t aParam, int aSequenceNum)
{
    (void)aBlocking; (void)aBanks; (void)aBrightness; (void)aSettings;
    if (!camera) return fail("ERROR_NOT_INITIALISED");
    const char *type = aLight & 0x20 ? "CD_IMAGEUV" : aLight & 0x18 ? "CD_IMAGEIR" : "CD_IMAGEVIS";
    return answer(type, DF_BINARYDATA, aCallback, aParam, aSequenceNum, "ERROR_FEATURE_NOT_SUPPORTED");
}

/* ---------------------------------------------------------------- RF: the document's CD_SC* items */

int TORRADORReader_RFInitialise(void *aSettings, void *aBacCallback, void *aProgressCallback, int aMrzRequiredOnly,
                                int aStartSuspended, intptr_t aParam)
{
    (void)aSettings; (void)aBacCallback; (void)aProgressCallback; (void)aMrzRequiredOnly; (void)aParam;
    rf = 1;
    rf_suspended = FLAG(aStartSuspended);
    return 0;
}

int TORRADORReader_RFShutdown(void) { rf = chip_open = 0; return 0; }
int TORRADORReader_RFIDCancelQueue(void) { return 0; }
int TORRADORReader_LL_RFAbort(void) { return fail("ERROR_NOT_STARTED"); }
int TORRADORReader_IsRFInitialised(void) { return rf; }
int TORRADORReader_IsRFSuspended(void) { return rf_suspended; }
int TORRADORReader_RFResume(void) { rf_suspended = 0; return 0; }
int TORRADORReader_RFSuspend(void) { rf_suspended = 1; return 0; }
int TORRADORReader_IsRFActive(void) { return 0; }
int TORRADORReader_RFGetReaderCount(void) { return rf; }
int TORRADORReader_RFGetReaderInfo(void) { return not_supported(); }
int TORRADORReader_RFUpdateSettings(void *aSettings) { (void)aSettings; return rf ? 0 : fail("ERROR_NOT_INITIALISED"); }
int TORRADORReader_RFSendAPDU(void) { return not_supported(); }
int TORRADORReader_RFGetChipApduTime(void) { return not_supported(); }
int TORRADORReader_RFGetChipBytesRead(void) { return not_supported(); }
int TORRADORReader_RFResetPassport(void) { chip_open = 0; return 0; }
int TORRADORReader_RFPowerOff(void) { chip_open = 0; return 0; }

int TORRADORReader_RFSetCertificateCallback(void *aCallback) { rf_certificate_cb = aCallback; return 0; }
int TORRADORReader_RFSetSignRequestCallback(void *aCallback) { rf_sign_cb = aCallback; return 0; }

/* FullPage's chip callbacks are (aParam, EventCode); RTE8000 names none, so it is not called there. */
static void chip_event(void *aCallback, intptr_t aParam, int aEvent)
{
    if (aCallback && standin_generation() == GEN_FULLPAGE) ((ll_event_cb)aCallback)(aParam, aEvent);
}

static int open_chip(int aTimeoutMillisecs, void *aCallback, intptr_t aParam)
{
    if (!rf || rf_suspended) return fail("ERROR_NOT_INITIALISED");
    for (int waited = 0; !standin_document_has("CD_SC") && waited < aTimeoutMillisecs; waited += 50) usleep(50000);
    chip_open = standin_document_has("CD_SC");
    chip_event(aCallback, aParam, chip_open ? EV_RF_CHIP_OPENED_SUCCESSFULLY : EV_RF_CHIP_OPEN_FAILED);
    return chip_open ? 0 : fail("ERROR_RF_APDU_NO_TAG_IN_FIELD");
}

int TORRADORReader_RFOpen(int aBlocking, const char *aBac, int aAntenna, int aMaxApdu, int aBaud, int aSelectLDS,
                          void *aCallback, intptr_t aParam)
{
    (void)aBlocking; (void)aBac; (void)aAntenna; (void)aMaxApdu; (void)aBaud; (void)aSelectLDS;
    return open_chip(0, aCallback, aParam);
}

int TORRADORReader_RFWaitForOpen(int aBlocking, const char *aBac, int aAntenna, int aMaxApdu, int aBaud,
                                 int aSelectLDS, int aTimeout, void *aCallback, intptr_t aParam)
{
    (void)aBlocking; (void)aBac; (void)aAntenna; (void)aMaxApdu; (void)aBaud; (void)aSelectLDS;
    return open_chip(aTimeout, aCallback, aParam);
}

int TORRADORReader_RFWaitForRemoval(int aBlocking, int aTimeout, void *aCallback, intptr_t aParam)
{
    (void)aBlocking;
    for (int waited = 0; standin_document_has("CD_SC") && waited < aTimeout; waited += 50) usleep(50000);
    if (standin_document_has("CD_SC")) return fail("ERROR_TIMED_OUT");
    chip_open = 0;
    chip_event(aCallback, aParam, EV_RF_CHIP_REMOVAL_SUCCESS);
    return 0;
}

static int chip_item(const char *aType, int aFormat, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum)
{
    if (!rf || rf_suspended) return fail("ERROR_NOT_INITIALISED");
    if (!chip_open) return fail("ERROR_RF_NO_CHIP_SELECTED");
    return answer(aType, aFormat, aCallback, aParam, aSequenceNum, "ERROR_RF_DG_NOT_PRESENT");
}

/* RF items: EF.COM, EF.SOD, DG1 to DG16, then (FullPage) EF.CVCA. */
static const char *rf_file(int aItem, char *aName, int aLen)
{
    if (aItem == 0) return "CD_SCEF_COM_FILE";
    if (aItem == 1) return "CD_SCEF_SOD_FILE";
    if (aItem == 18 && standin_generation() == GEN_FULLPAGE) return "CD_SCEF_CVCA_FILE";
    snprintf(aName, aLen, "CD_SCDG%d_FILE", aItem - 1);
    return aItem >= 2 && aItem <= 17 ? aName : "";
}

int TORRADORReader_RFGetFile(int aBlocking, int aItem, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum)
{
    char name[32];
    (void)aBlocking;
    return chip_item(rf_file(aItem, name, sizeof name), DF_BINARYDATA, aCallback, aParam, aSequenceNum);
}

int TORRADORReader_RFValidateDataGroup(int aBlocking, int aItem, ll_data_cb aCallback, intptr_t aParam,
                                       int aSequenceNum)
{
    char name[32];
    (void)aBlocking;
    snprintf(name, sizeof name, "CD_SCDG%d_VALIDATE", aItem - 1);
    return chip_item(aItem >= 2 && aItem <= 17 ? name : "", DF_INT, aCallback, aParam, aSequenceNum);
}

int TORRADORReader_RFDecodeDataGroup(int aBlocking, int aItem, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum)
{
    (void)aBlocking;
    if (aItem == 2) return chip_item("CD_SCDG1_CODELINE", DF_STRING_ASCII, aCallback, aParam, aSequenceNum);
    if (aItem == 3) return chip_item("CD_SCDG2_PHOTO", DF_IMAGE_JPEG, aCallback, aParam, aSequenceNum);
    return not_supported();
}

#define CHIP_ITEM(Name, Type, Format) \
    int TORRADORReader_##Name(int aBlocking, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum) \
    { \
        (void)aBlocking; \
        return chip_item(Type, Format, aCallback, aParam, aSequenceNum); \
    }

CHIP_ITEM(RFValidateSignature, "CD_SCSIGNATURE_VALIDATE", DF_INT)
CHIP_ITEM(RFValidateSignedAttributes, "CD_SCSIGNEDATTRS_VALIDATE", DF_INT)
CHIP_ITEM(RFGetAirBaudRate, "CD_SCAIRBAUD", DF_STRING_ASCII)
CHIP_ITEM(RFGetBACStatus, "CD_SCBAC_STATUS", DF_INT)
CHIP_ITEM(RFGetChipId, "CD_SCCHIPID", DF_STRING_ASCII)
CHIP_ITEM(RFCheckActiveAuthentication, "CD_ACTIVE_AUTHENTICATION", DF_INT)
CHIP_ITEM(RFValidateDocSignerCert, "CD_VALIDATE_DOC_SIGNER_CERT", DF_INT)
CHIP_ITEM(RFGetChipAuthenticationStatus, "CD_SCCHIP_AUTHENTICATION_STATUS", DF_INT)
CHIP_ITEM(RFGetTerminalAuthenticationStatus, "CD_SCTERMINAL_AUTHENTICATION_STATUS", DF_INT)

/* ---------------------------------------------------------------- UHF: the document's CD_UHF_* items */

int TORRADORReader_UHFInitialise(void *aSettings) { (void)aSettings; uhf = 1; return 0; }
int TORRADORReader_UHFShutdown(void) { uhf = 0; return 0; }
int TORRADORReader_UHFIsInitialised(void) { return uhf; }
int TORRADORReader_UHFGetTagsInField(void) { return not_supported(); }

static int tag_item(const char *aType, int aFormat, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum,
                    void *aEventCallback, const char *aMissing)
{
    if (!uhf) return fail("ERROR_NOT_INITIALISED");
    int err = answer(aType, aFormat, aCallback, aParam, aSequenceNum, aMissing);
    if (!err) chip_event(aEventCallback, aParam, EV_UHF_READ_COMPLETE);
    return err;
}

int TORRADORReader_UHFGetEPC(int aBlocking, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum, void *aEvent,
                             void *aEventCallback)
{
    (void)aBlocking; (void)aEvent;
    return tag_item("CD_UHF_EPC", DF_BINARYDATA, aCallback, aParam, aSequenceNum, aEventCallback, "ERROR_UHF_READ_EPC");
}

int TORRADORReader_UHFGetTagID(int aBlocking, ll_data_cb aCallback, intptr_t aParam, int aSequenceNum, void *aEvent,
                               void *aEventCallback)
{
    (void)aBlocking; (void)aEvent;
    return tag_item("CD_UHF_TAGID", DF_STRUCT, aCallback, aParam, aSequenceNum, aEventCallback, "ERROR_UHF_READ_TAGID");
}

int TORRADORReader_UHFGetMemoryBankData(int aBlocking, int aBank, unsigned aOffset, unsigned aCount,
                                        ll_data_cb aCallback, intptr_t aParam, int aSequenceNum, void *aEvent,
                                        void *aEventCallback)
{
    (void)aBlocking; (void)aBank; (void)aOffset; (void)aCount; (void)aEvent;
    return tag_item("CD_UHF_MEMORY", DF_STRUCT, aCallback, aParam, aSequenceNum, aEventCallback,
                    "ERROR_UHF_READ_MEMORY_BANK");
}

int TORRADORReader_UHFGetMemoryFromMap(int aBlocking, void *aUID, unsigned aUIDLength, ll_data_cb aCallback,
                                       intptr_t aParam, int aSequenceNum, void *aEvent, void *aEventCallback)
{
    (void)aBlocking; (void)aUID; (void)aUIDLength; (void)aEvent;
    return tag_item("CD_UHF_MEMORY", DF_STRUCT, aCallback, aParam, aSequenceNum, aEventCallback,
                    "ERROR_UHF_READ_MEMORY_BANK");
}
