/*
 * Stand-in for the reader device's high level library, libTORRADORReaderHighLevelAPI.so (also loaded
 * for the RTE8000 wrapper's "RTE8000HighLevelAPI.Dll" through a Mono dllmap). It is not the device's software: it
 * keeps the reader's state, settings, plugins and log, and reads the documents placed in the reader
 * folder (see standin.h). While the reader is enabled, or when asked to read, a document is read on
 * the stand-in's own thread: it raises document on window, start of document data, one data
 * callback per item and end of document data, then consumes the files, so one document gives one
 * read. Plugins are reported as not licensed and decode nothing.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include "standin.h"

typedef void (*hl_data_cb)(intptr_t aParam, int aType, int aLen, const void *aData);
typedef void (*hl_event_cb)(intptr_t aParam, int aEvent);
typedef int (*fp_cert_cb)(intptr_t aParam, const void *aId, int aIdLen, int aType, void *aBuf, int *aLen);
typedef unsigned char (*rte_cert_cb)(const void *aId, int aIdLen, int aType, void *aBuf, int *aLen);
typedef int (*sign_cb)(intptr_t aParam, const void *aBuf, int aLen, const void *aCert, int aCertLen, int aType,
                       void *aSig, int *aSigLen);
typedef int (*password_cb)(intptr_t aParam, int aSeq, char *aPasswords, int aOnlyMrz, int *aMethod, int *aRemoved);
typedef int (*skip_cb)(intptr_t aParam, const char *aPlugin);
typedef void (*auth_image_cb)(intptr_t aParam, int aType, const void *aSnippet1, unsigned aLen1, const char *aThresh1,
                              const void *aSnippet2, unsigned aLen2, const char *aThresh2);
typedef void (*auth_result_cb)(intptr_t aParam, int aType, const char *aResult);

#define MAX_BUFFER 65536
#define FLAG(x) (((x) & 0xff) != 0)

struct section { const char *name; int size; };

/* The settings as each generation's wrapper lays them out (Pack=1), directories last. */
static const struct section fp_sections[] = {
    { "puCameraSettings", 1297 }, { "puDocDetectSettings", 594 }, { "puDocumentPositionSettings", 48 },
    { "puDocumentPositionSettingsSide2", 48 }, { "puImageSettings", 1 }, { "puPhotoSettings", 1 },
    { "puOcrSettings", 1 }, { "puOcrUserSettings", 1 }, { "puDirtDetectSettings", 21 }, { "puSoundSettings", 202 },
    { "puLedSettings", 1 }, { "puRFIDSettings", 587 }, { "puImgDebug", 1 }, { "puDataToSend", 1622 },
    { "puLoggingSettings", 1 }, { "puSwipeSettings", 1 }, { "puUHFSettings", 8 }, { "puDocProcessingSettings", 12 },
    { 0, 0 }
};
static const struct section rte_sections[] = {
    { "puCameraSettings", 1297 }, { "puDocDetectSettings", 594 }, { "puDocumentPositionSettings", 48 },
    { "puImageSettings", 1 }, { "puPhotoSettings", 1 }, { "puOcrSettings", 1 }, { "puOcrUserSettings", 1 },
    { "puDirtDetectSettings", 21 }, { "puSoundSettings", 202 }, { "puLedSettings", 1 }, { "puRFIDSettings", 587 },
    { "puImgDebug", 1 }, { "puDataToSend", 1610 }, { "puLoggingSettings", 1 }, { "puSwipeSettings", 1 },
    { "puUHFSettings", 8 }, { 0, 0 }
};
/* Directory pointers after the sections: FullPage has layout and log before the six both have. */
static const char *const fp_dirs[] = { "layouts", "log", "reader", "exe", "bin", "config", "plugins", "data", 0 };
static const char *const rte_dirs[] = { "reader", "exe", "bin", "config", "plugins", "data", 0 };

static const char *const auth_types[] = {
    "PATTERN1", "PATTERN2", "PATTERN3", "CONFIRM", "CONFIRM_TAMPER", "BLANK_AREA", "BLANK_AREA2", "UV_DULL",
    "IR_PATTERN", "IR_PATTERN2", "VIS_PATTERN", "UV_PATTERN", "UV_PATTERN2", "IR_INSERT", "VIS_INSERT", "UV_INSERT", 0
};
static const char *const auth_results[] = {
    "FAILS", "SUCCESS", "RESULTS", "DOCUMENT_ID", "DOCUMENT_NAME", "CONFIDENCE", "CONFIDENCE_THRESHOLD", 0
};
static const char *const warning_codes[] = { "UNKNOWN_WARNING_OCCURRED", "WARNING_CR5400_ARM_TIMEOUT", 0 };
static const char *const cert_types[] = {
    "CT_INVALID", "CT_DOC_SIGNER_CERT", "CT_COUNTRY_SIGNER_CERT", "CT_CERTIFICATE_REVOCATION_LIST", "CT_CVCA_CERT",
    "CT_DV_CERT", "CT_IS_CERT", "CT_IS_PRIVATE_KEY", 0
};

struct item { int type; unsigned char *data; int len; };
struct plugin { char name[256]; int enabled; };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialised, generation, state = RS_NOT_INITIALISED, prev_state, reading, force_read, abort_rf;
static volatile int quit, worker_running;
static hl_data_cb data_cb;
static hl_event_cb event_cb;
static error_cb err_cb, warning_cb;
error_cb standin_warning_handler;
static void *cert_cb;
static sign_cb sign_request_cb;
static password_cb rf_password_cb;
static skip_cb skip_plugin_cb;
static auth_image_cb auth_image;
static auth_result_cb auth_result;
static intptr_t param;
static unsigned char *settings;
static char root_ini[4096];
static struct plugin plugins[64];
static int nplugins;
static char selected_scanner[256];
static struct item *items;
static int nitems, documents, last_error;
static int log_enabled, log_level, log_mask;
static char log_file[4096];

/* ---------------------------------------------------------------- names, errors, strings */

int standin_generation(void) { return generation; }

static int index_of(const char *const *aNames, int aCount, const char *aName)
{
    for (int i = 0; i < aCount; i++)
        if (aNames[i] && strcmp(aNames[i], aName) == 0) return i;
    return -1;
}

static int type_of(const char *aName)
{
    return generation == GEN_RTE8000 ? index_of(standin_rte_data_types, 74, aName)
                                     : index_of(standin_fp_data_types, 96, aName);
}

int standin_error(const char *aName)
{
    return generation == GEN_RTE8000 ? index_of(standin_rte_errors, 146, aName)
                                     : index_of(standin_fp_errors, 192, aName);
}

int standin_fail(const char *aName)
{
    last_error = standin_error(aName);
    return last_error;
}

/* The text of an error code: its name without ERROR_, in words ("File does not exist"). */
static int error_text(int aCode, char *aText, int aTextLen)
{
    const char *name = generation == GEN_RTE8000 ? (aCode >= 0 && aCode < 146 ? standin_rte_errors[aCode] : 0)
                                                 : (aCode >= 0 && aCode < 192 ? standin_fp_errors[aCode] : 0);
    if (!name) return 0;
    if (strncmp(name, "ERROR_", 6) == 0) name += 6;
    snprintf(aText, aTextLen, "%s", name);
    for (char *c = aText; *c; c++) *c = *c == '_' ? ' ' : (c == aText ? *c : tolower((unsigned char)*c));
    return 1;
}

int standin_put_string(const char *aString, char *aBuffer, int *aBufferLen)
{
    int need = (int)strlen(aString) + 1;
    if (!aBuffer || *aBufferLen < need) {
        *aBufferLen = need;
        return standin_error("ERROR_STRING_BUFFER_TOO_SMALL");
    }
    memcpy(aBuffer, aString, need);
    *aBufferLen = need;
    return 0;
}

/* ---------------------------------------------------------------- reader folder */

const char *standin_dir(const char *aWhich)
{
    static char dirs[9][4096];
    static const char *const names[] = { "reader", "exe", "bin", "config", "plugins", "data", "log", "layouts",
                                         "document" };
    int i = index_of(names, 9, aWhich);
    const char *reader = getenv("TORRADOR_READER_DIR");
    if (i < 0 || !reader || !*reader) return 0;
    if (i == 0) snprintf(dirs[i], sizeof dirs[i], "%s", reader);
    else if (i == 1) {
        /* The folder the stand-in's libraries were loaded from, beside the program's assemblies. */
        Dl_info info;
        dladdr((void *)standin_dir, &info);
        snprintf(dirs[i], sizeof dirs[i], "%s", info.dli_fname);
        char *slash = strrchr(dirs[i], '/');
        if (slash) *slash = 0;
    }
    else snprintf(dirs[i], sizeof dirs[i], "%s/%s", reader, aWhich);
    return dirs[i];
}

static int read_file(const char *aPath, unsigned char **aData, int *aLen)
{
    FILE *f = fopen(aPath, "rb");
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    fseek(f, 0, SEEK_SET);
    *aData = malloc(len + 1);
    *aLen = (int)fread(*aData, 1, len, f);
    (*aData)[*aLen] = 0;
    fclose(f);
    return 1;
}

static int by_name(const void *a, const void *b) { return strcmp(*(char *const *)a, *(char *const *)b); }

/* The regular files of a folder, sorted by name; the caller frees them. */
static int list_files(const char *aDir, char ***aNames)
{
    int n = 0;
    *aNames = 0;
    DIR *d = aDir ? opendir(aDir) : 0;
    if (!d) return 0;
    for (struct dirent *e; (e = readdir(d));) {
        char path[8192];
        struct stat st;
        snprintf(path, sizeof path, "%s/%s", aDir, e->d_name);
        if (e->d_name[0] == '.' || stat(path, &st) != 0 || !S_ISREG(st.st_mode)) continue;
        *aNames = realloc(*aNames, (n + 1) * sizeof(char *));
        (*aNames)[n++] = strdup(e->d_name);
    }
    closedir(d);
    qsort(*aNames, n, sizeof(char *), by_name);
    return n;
}

static void free_names(char **aNames, int aCount)
{
    for (int i = 0; i < aCount; i++) free(aNames[i]);
    free(aNames);
}

/* The file's data type name: its name up to the first dot. */
static void base_name(const char *aFile, char *aBase, int aLen)
{
    snprintf(aBase, aLen, "%s", aFile);
    char *dot = strchr(aBase, '.');
    if (dot) *dot = 0;
}

int standin_document_present(void)
{
    char **names;
    int n = list_files(standin_dir("document"), &names);
    free_names(names, n);
    return n > 0;
}

int standin_document_item(const char *aTypeName, unsigned char **aData, int *aLen)
{
    char **names, base[256], path[8192];
    int n = list_files(standin_dir("document"), &names), found = 0;
    for (int i = 0; i < n && !found; i++) {
        base_name(names[i], base, sizeof base);
        snprintf(path, sizeof path, "%s/%s", standin_dir("document"), names[i]);
        found = strcmp(base, aTypeName) == 0 && read_file(path, aData, aLen);
    }
    free_names(names, n);
    return found;
}

int standin_document_has(const char *aPrefix)
{
    char **names;
    int n = list_files(standin_dir("document"), &names), found = 0;
    for (int i = 0; i < n; i++) found |= strncmp(names[i], aPrefix, strlen(aPrefix)) == 0;
    free_names(names, n);
    return found;
}

/* Names, sizes and times of the document's files: unchanged between two looks means it is placed. */
static void document_signature(char *aSig, int aLen)
{
    char **names, path[8192];
    int n = list_files(standin_dir("document"), &names), used = 0;
    aSig[0] = 0;
    for (int i = 0; i < n; i++) {
        struct stat st;
        snprintf(path, sizeof path, "%s/%s", standin_dir("document"), names[i]);
        if (stat(path, &st) == 0 && used < aLen)
            used += snprintf(aSig + used, aLen - used, "%s:%ld:%ld;", names[i], (long)st.st_size, (long)st.st_mtime);
    }
    free_names(names, n);
}

int standin_scanner_serial(const char *aReaderDir, char *aSerial, int aSerialLen)
{
    char path[8192];
    snprintf(path, sizeof path, "%s/config/scanners.txt", aReaderDir ? aReaderDir : "");
    FILE *f = aReaderDir ? fopen(path, "r") : 0;
    int found = f && fgets(aSerial, aSerialLen, f);
    if (f) fclose(f);
    if (found) aSerial[strcspn(aSerial, "\r\n")] = 0;
    return found && aSerial[0];
}

/* ---------------------------------------------------------------- settings */

static const struct section *sections(void) { return generation == GEN_RTE8000 ? rte_sections : fp_sections; }
static const char *const *dir_names(void) { return generation == GEN_RTE8000 ? rte_dirs : fp_dirs; }

static int sections_size(void)
{
    int size = 0;
    for (const struct section *s = sections(); s->name; s++) size += s->size;
    return size;
}

int standin_settings_size(void)
{
    int n = 0;
    while (dir_names()[n]) n++;
    return sections_size() + n * (int)sizeof(char *);
}

int standin_settings_section(const char *aName, int *aOffset, int *aSize)
{
    int offset = 0;
    for (const struct section *s = sections(); s->name; offset += s->size, s++)
        if (strcmp(s->name, aName) == 0) {
            *aOffset = offset;
            *aSize = s->size;
            return 1;
        }
    return 0;
}

void standin_fill_dirs(unsigned char *aSettings)
{
    const char **dirs = (const char **)(aSettings + sections_size());
    for (int i = 0; dir_names()[i]; i++) {
        const char *dir = standin_dir(dir_names()[i]);
        memcpy(&dirs[i], &dir, sizeof dir);
    }
}

const char *standin_root_ini(void)
{
    static char path[4096];
    if (root_ini[0]) return root_ini;
    snprintf(path, sizeof path, "%s/TORRADORReader.ini", standin_dir("config") ? standin_dir("config") : ".");
    return path;
}

void standin_set_root_ini(const char *aPath) { snprintf(root_ini, sizeof root_ini, "%s", aPath ? aPath : ""); }

/* Settings files hold one line per section: its name, '=' and its bytes in hex. */
int standin_write_ini(const char *aPath, const unsigned char *aSettings)
{
    FILE *f = fopen(aPath, "w");
    if (!f) return 0;
    const unsigned char *p = aSettings;
    for (const struct section *s = sections(); s->name; p += s->size, s++) {
        fprintf(f, "%s=", s->name);
        for (int i = 0; i < s->size; i++) fprintf(f, "%02x", p[i]);
        fprintf(f, "\n");
    }
    fclose(f);
    return 1;
}

int standin_read_ini(const char *aPath, unsigned char *aSettings)
{
    unsigned char *text;
    int len;
    if (!read_file(aPath, &text, &len)) return 0;
    memset(aSettings, 0, sections_size());
    for (char *line = strtok((char *)text, "\n"); line; line = strtok(0, "\n")) {
        char *eq = strchr(line, '=');
        int offset, size;
        if (!eq) continue;
        *eq = 0;
        if (!standin_settings_section(line, &offset, &size)) continue;
        for (int i = 0; i < size && isxdigit((unsigned char)eq[1 + 2 * i]) && isxdigit((unsigned char)eq[2 + 2 * i]); i++) {
            unsigned v;
            sscanf(eq + 1 + 2 * i, "%2x", &v);
            aSettings[offset + i] = (unsigned char)v;
        }
    }
    free(text);
    return 1;
}

static unsigned char *current_settings(void)
{
    if (!settings) settings = calloc(1, standin_settings_size());
    return settings;
}

void standin_reset_settings(void)
{
    pthread_mutex_lock(&lock);
    memset(current_settings(), 0, standin_settings_size());
    pthread_mutex_unlock(&lock);
}

/* The saved settings (the root INI file), else the defaults. */
static void reload_settings(void)
{
    standin_reset_settings();
    standin_read_ini(standin_root_ini(), current_settings());
}

static int progress_wanted(void)
{
    int offset, size;
    standin_settings_section("puDataToSend", &offset, &size);
    return current_settings()[offset + (generation == GEN_RTE8000 ? 1593 : 1597)] != 0;
}

/* Whether the settings' data to send (DataSendSet.Flags in send, for rear images in sendRear, which
 * only FullPage has) ask for an item of this type; a type that no flag governs is always sent. */
static int send_wanted(const char *aName)
{
    static const struct { const char *prefix; int flags; } governed[] = {
        { "CD_CODELINE", 0x1 }, { "CD_CHECKSUMEXTENDED", 0x200000 }, { "CD_CHECKSUM", 0x80 },
        { "CD_IMAGEIR", 0x4 }, { "CD_IMAGEVIS_OVD1", 0x8000 }, { "CD_IMAGEVIS_OVD2", 0x10000 },
        { "CD_IMAGEVIS", 0x2 }, { "CD_IMAGEPHOTO", 0x20 }, { "CD_IMAGEUV", 0x8 }, { "CD_IMAGECOAXVIS", 0x10 },
        { "CD_IMAGECOAXIR", 0x200 }, { "CD_IMAGEBARCODE", 0x100 | 0x40000 }, { "CD_SECURITYCHECK", 0x800 },
        { "CD_SC", 0x2000 }, { "CD_SWIPE_", 0x80000 }, { "CD_AAMVA_", 0x100000 }, { "CD_QAINFO", 0x400 },
        { "CD_UHF_", 0x400000 }, { 0, 0 }
    };
    int offset, size, send;
    size_t len = strlen(aName);
    int rear = generation == GEN_FULLPAGE && len > 4 && strcmp(aName + len - 4, "REAR") == 0;
    standin_settings_section("puDataToSend", &offset, &size);
    memcpy(&send, current_settings() + offset + (rear ? 8 : 0), sizeof send);
    for (int i = 0; governed[i].prefix; i++)
        if (strncmp(aName, governed[i].prefix, strlen(governed[i].prefix)) == 0) return (send & governed[i].flags) != 0;
    return 1;
}

/* ---------------------------------------------------------------- logging */

void standin_set_logging(int aEnabled, int aLevel, int aMask, const char *aFileName)
{
    pthread_mutex_lock(&lock);
    log_enabled = aEnabled;
    log_level = aLevel;
    log_mask = aMask;
    snprintf(log_file, sizeof log_file, "%s", aFileName ? aFileName : "");
    pthread_mutex_unlock(&lock);
}

void standin_log(int aLevel, int aMask, const char *aLocation, const char *aMessage)
{
    pthread_mutex_lock(&lock);
    FILE *f = log_enabled && aLevel <= log_level && (aMask & log_mask) && log_file[0] ? fopen(log_file, "a") : 0;
    if (f) {
        char when[64];
        time_t now = time(0);
        strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&now));
        fprintf(f, "%s [%d] %s %s\n", when, aLevel, aLocation ? aLocation : "", aMessage ? aMessage : "");
        fclose(f);
    }
    pthread_mutex_unlock(&lock);
}

/* ---------------------------------------------------------------- events and state */

void standin_raise_event(int aEvent)
{
    hl_event_cb cb = event_cb;
    if (cb && !quit) cb(param, aEvent);
}

static void set_state(int aState)
{
    pthread_mutex_lock(&lock);
    int changed = state != aState;
    state = aState;
    pthread_mutex_unlock(&lock);
    if (changed) standin_raise_event(EV_READER_STATE_CHANGED);
}

static void deliver(int aType, const void *aData, int aLen)
{
    hl_data_cb cb = data_cb;
    if (cb && !quit) cb(param, aType, aLen, aData);
}

/* ---------------------------------------------------------------- reading a document */

static void clear_items(void)
{
    for (int i = 0; i < nitems; i++) free(items[i].data);
    free(items);
    items = 0;
    nitems = 0;
}

static void add_item(int aType, unsigned char *aData, int aLen)
{
    pthread_mutex_lock(&lock);
    items = realloc(items, (nitems + 1) * sizeof *items);
    items[nitems].type = aType;
    items[nitems].data = aData;
    items[nitems++].len = aLen;
    pthread_mutex_unlock(&lock);
}

static void put_pointer(unsigned char *aAt, void *aPointer) { memcpy(aAt, &aPointer, sizeof aPointer); }

static long get_offset(const unsigned char *aAt)
{
    long offset;
    memcpy(&offset, aAt, sizeof offset);
    return offset;
}

/* Items that hold pointers keep offsets from the item's start in their files; make them addresses. */
static void relocate(const char *aName, unsigned char *aData, int aLen)
{
    if ((strcmp(aName, "CD_AAMVA_DATA") == 0 || strcmp(aName, "CD_SWIPE_AAMVA_DATA") == 0) && aLen >= 33110)
        put_pointer(aData + 33102, aData + 33110);
    if (strcmp(aName, "CD_SCDG3_FINGERPRINTS") == 0 && aLen >= 76) {
        int fingers;
        memcpy(&fingers, aData + 44, sizeof fingers);
        for (int i = 0; i < fingers && 76 + 8 * fingers + 32 * (i + 1) <= aLen; i++) {
            unsigned char *image = aData + 76 + 8 * fingers + 32 * i;
            put_pointer(aData + 76 + 8 * i, image);
            put_pointer(image + 20, aData + get_offset(image + 20));
        }
    }
}

/* Callback requests a document can hold: the certificate, signature and password callbacks are
 * called, authentication snippets and results go to the authentication callbacks, warnings (the
 * file's text their message) to the warning callback and the low level warning handler. An RF_PASSWORD
 * file holds the chip's card access number: unless the password callback accepts and gives that
 * number, this returns 0 and the document's chip is not read. */
static int request(const char *aName, unsigned char *aData, int aLen)
{
    if (strncmp(aName, "AUTH_RESULT_", 12) == 0) {
        int type = index_of(auth_results, 7, aName + 12);
        if (type >= 0 && auth_result) auth_result(param, type, (char *)aData);
    }
    else if (strncmp(aName, "AUTH_", 5) == 0) {
        int type = index_of(auth_types, 16, aName + 5);
        if (type >= 0 && auth_image) auth_image(param, type, aData, (unsigned)aLen, 0, 0, 0, 0);
    }
    else if (strncmp(aName, "CERT_", 5) == 0 && cert_cb && index_of(cert_types, 8, aName + 5) >= 0) {
        unsigned char *cert = malloc(MAX_BUFFER);
        int len = MAX_BUFFER, type = index_of(cert_types, 8, aName + 5);
        int ok = generation == GEN_RTE8000 ? ((rte_cert_cb)cert_cb)(aData, aLen, type, cert, &len)
                                           : ((fp_cert_cb)cert_cb)(param, aData, aLen, type, cert, &len);
        if (FLAG(ok) && len > 0 && len <= MAX_BUFFER) {
            add_item(type_of("CD_DOC_SIGNER_CERT"), cert, len);
            deliver(type_of("CD_DOC_SIGNER_CERT"), cert, len);
        }
        else free(cert);
    }
    else if (strncmp(aName, "SIGN_", 5) == 0 && sign_request_cb && index_of(cert_types, 8, aName + 5) >= 0) {
        unsigned char *signature = malloc(MAX_BUFFER);
        int len = MAX_BUFFER;
        if (FLAG(sign_request_cb(param, aData, aLen, 0, 0, index_of(cert_types, 8, aName + 5), signature, &len)))
            standin_log(3, -1, "SignRequest", "signature received");
        free(signature);
    }
    else if (strncmp(aName, "WARNING_", 8) == 0 && index_of(warning_codes, 2, aName + 8) >= 0) {
        int code = index_of(warning_codes, 2, aName + 8);
        if (warning_cb) warning_cb(code, (char *)aData);
        if (standin_warning_handler) standin_warning_handler(code, (char *)aData);
    }
    else if (strcmp(aName, "RF_PASSWORD") == 0 && rf_password_cb) {
        char passwords[330] = { 0 };
        int method = 0, removed = 0;
        return FLAG(rf_password_cb(param, 0, passwords, 0, &method, &removed)) &&
               strncmp(passwords + 320, (char *)aData, 10) == 0;
    }
    return 1;
}

static int by_type(const void *a, const void *b)
{
    char base_a[256], base_b[256];
    base_name(*(char *const *)a, base_a, sizeof base_a);
    base_name(*(char *const *)b, base_b, sizeof base_b);
    int ta = type_of(base_a), tb = type_of(base_b);
    /* Within a type the shorter name first: CD_IMAGEVIS.png before CD_IMAGEVIS.2.png. */
    int la = (int)strlen(*(char *const *)a), lb = (int)strlen(*(char *const *)b);
    return ta != tb ? ta - tb : la != lb ? la - lb : strcmp(*(char *const *)a, *(char *const *)b);
}

static int read_document(void)
{
    char **names, base[256], path[8192];
    const char *dir = standin_dir("document");
    int n = list_files(dir, &names);

    pthread_mutex_lock(&lock);
    int err = !initialised ? standin_fail("ERROR_NOT_INITIALISED") : reading ? standin_fail("ERROR_CURRENTLY_IN_USE")
            : n == 0 ? standin_fail("ERROR_NO_DOC_ON_WINDOW") : 0;
    if (!err) {
        reading = 1;
        abort_rf = 0;
        prev_state = state;
        state = RS_READING;
        clear_items();
    }
    pthread_mutex_unlock(&lock);
    if (err) {
        free_names(names, n);
        return err;
    }

    standin_raise_event(EV_DOC_ON_WINDOW);
    standin_raise_event(EV_READER_STATE_CHANGED);
    standin_raise_event(EV_START_OF_DOCUMENT_DATA);
    for (int i = 0; i < nplugins; i++)
        if (plugins[i].enabled && skip_plugin_cb) skip_plugin_cb(param, plugins[i].name);

    qsort(names, n, sizeof(char *), by_type);
    int chip = 1, rf = 0, uhf = 0, data_items = 0, done = 0;
    for (int i = 0; i < n; i++) {
        base_name(names[i], base, sizeof base);
        data_items += type_of(base) >= 0 && send_wanted(base);
    }
    for (int pass = 0; pass < 2; pass++)
        for (int i = 0; i < n; i++) {
            unsigned char *data;
            int len, type;
            base_name(names[i], base, sizeof base);
            type = type_of(base);
            if ((type < 0) == (pass == 1) || (pass == 1 && !send_wanted(base))) continue;
            snprintf(path, sizeof path, "%s/%s", dir, names[i]);
            if (!read_file(path, &data, &len)) {
                if (err_cb) err_cb(standin_error("ERROR_READING_FILE"), names[i]);
                continue;
            }
            if (pass == 0) {
                chip = request(base, data, len) && chip;
                free(data);
                continue;
            }
            if (strncmp(base, "CD_SC", 5) == 0 && (!chip || abort_rf)) {
                free(data);
                continue;
            }
            rf |= strncmp(base, "CD_SC", 5) == 0;
            uhf |= strncmp(base, "CD_UHF_", 7) == 0;
            relocate(base, data, len);
            add_item(type, data, len);
            deliver(type, data, len);
            if (progress_wanted()) {
                float progress = 100.0f * ++done / data_items;
                deliver(type_of("CD_READ_PROGRESS"), &progress, sizeof progress);
            }
        }
    if (rf) standin_raise_event(EV_RFID_COMPLETE);
    if (uhf) standin_raise_event(EV_UHF_READ_COMPLETE);
    standin_raise_event(EV_END_OF_DOCUMENT_DATA);

    for (int i = 0; i < n; i++) {
        snprintf(path, sizeof path, "%s/%s", dir, names[i]);
        unlink(path);
    }
    free_names(names, n);
    pthread_mutex_lock(&lock);
    documents++;
    reading = 0;
    if (state == RS_READING) state = prev_state;
    pthread_mutex_unlock(&lock);
    standin_raise_event(EV_DOC_REMOVED);
    standin_raise_event(EV_READER_STATE_CHANGED);
    return 0;
}

/* The reader comes up: its first events, then Disabled unless a state was set meanwhile. */
static void *start_up(void *aUnused)
{
    (void)aUnused;
    standin_raise_event(EV_READER_STATE_CHANGED);
    standin_raise_event(EV_SETTINGS_INITIALISED);
    standin_raise_event(EV_PLUGINS_INITIALISED);
    if (nplugins > 0) standin_raise_event(EV_PLUGIN_LICENSE_NO);
    pthread_mutex_lock(&lock);
    int set_meanwhile = state != RS_NOT_INITIALISED;
    pthread_mutex_unlock(&lock);
    if (!set_meanwhile) set_state(RS_DISABLED);
    return 0;
}

static void *read_placed(void *aUnused)
{
    (void)aUnused;
    read_document();
    return 0;
}

/* A runtime takes a thread that calls into it for one of its own, and Mono waits at exit for those
 * it cannot stop: the worker, which lives as long as the reader, calls back only through a thread
 * that ends with the work. */
static void apart(void *(*aWork)(void *))
{
    pthread_t thread;
    pthread_create(&thread, 0, aWork, 0);
    pthread_join(thread, 0);
}

/* The reader comes up, then reads each document placed while it is enabled or asked to read: once
 * its files have not changed for a fifth of a second. */
static void *worker(void *aUnused)
{
    char last[16384] = "", now[16384];
    int unchanged = 0;
    (void)aUnused;
    apart(start_up);
    while (!quit) {
        usleep(50000);
        document_signature(now, sizeof now);
        unchanged = now[0] && strcmp(now, last) == 0 ? unchanged + 1 : 0;
        if (unchanged >= 4 && (state == RS_ENABLED || force_read)) {
            force_read = 0;
            apart(read_placed);
            now[0] = 0;
        }
        strcpy(last, now);
    }
    worker_running = 0;
    return 0;
}

/* ---------------------------------------------------------------- the high level API */

int TORRADORReader_GetErrorCodeCount(void) { return generation == GEN_RTE8000 ? 146 : 192; }
int TORRADORReader_GetEventCodeCount(void) { return EV_COUNT; }
int TORRADORReader_GetDataTypeCount(void) { return generation == GEN_RTE8000 ? 74 : 96; }

int TORRADORReader_Initialise(void *aData, void *aEvent, void *aError, void *aCertificate,
                              int aProcessMessages, int aProcessInputMessages, intptr_t aParam)
{
    const char *api = getenv("TORRADOR_READER_API");
    char **names;
    struct stat st;
    (void)aProcessMessages;
    (void)aProcessInputMessages;
    if (initialised) return standin_fail("ERROR_ALREADY_INITIALISED");
    if (!aData || !aEvent || !aError) return standin_fail("ERROR_PARAMETER_INVALID");
    generation = api && strcmp(api, "RTE8000") == 0 ? GEN_RTE8000 : GEN_FULLPAGE;
    if (!standin_dir("reader") || stat(standin_dir("reader"), &st) != 0 || !S_ISDIR(st.st_mode))
        return standin_fail("ERROR_READER_NOT_CONNECTED");
    static const char *const made[] = { "config", "data", "log", "plugins", "document", 0 };
    for (int i = 0; made[i]; i++) mkdir(standin_dir(made[i]), 0777);

    data_cb = (hl_data_cb)aData;
    event_cb = (hl_event_cb)aEvent;
    err_cb = (error_cb)aError;
    cert_cb = aCertificate;
    param = aParam;
    free(settings);
    settings = 0;
    reload_settings();
    int n = list_files(standin_dir("plugins"), &names);
    for (nplugins = 0; nplugins < n && nplugins < 64; nplugins++) {
        base_name(names[nplugins], plugins[nplugins].name, sizeof plugins[nplugins].name);
        plugins[nplugins].enabled = 1;
    }
    free_names(names, n);
    standin_scanner_serial(standin_dir("reader"), selected_scanner, sizeof selected_scanner);

    pthread_t thread;
    quit = 0;
    initialised = 1;
    state = RS_NOT_INITIALISED;
    worker_running = 1;
    pthread_create(&thread, 0, worker, 0);
    pthread_detach(thread);
    return 0;
}

int TORRADORReader_Shutdown(void)
{
    if (!initialised) return standin_fail("ERROR_NOT_INITIALISED");
    quit = 1;
    /* The worker may be waiting on a callback the caller's thread has to serve: do not wait for ever. */
    for (int i = 0; i < 40 && worker_running; i++) usleep(50000);
    pthread_mutex_lock(&lock);
    initialised = 0;
    generation = GEN_FULLPAGE;
    root_ini[0] = 0;
    state = RS_NOT_INITIALISED;
    data_cb = 0;
    event_cb = 0;
    err_cb = 0;
    cert_cb = 0;
    clear_items();
    pthread_mutex_unlock(&lock);
    return 0;
}

/* A reset reloads the saved settings and drops the last read, then reports the reset loaded. */
int TORRADORReader_Reset(void)
{
    if (!initialised) return standin_fail("ERROR_NOT_INITIALISED");
    TORRADORReader_ClearData();
    reload_settings();
    standin_raise_event(EV_RESET_LOADED);
    return 0;
}

int TORRADORReader_IsInitialised(void) { return initialised; }
int TORRADORReader_GetState(void) { return state; }

int TORRADORReader_SetState(int aNewState, int aForceRedetect)
{
    (void)aForceRedetect;
    if (!initialised) return standin_fail("ERROR_NOT_INITIALISED");
    if (aNewState != RS_ENABLED && aNewState != RS_DISABLED && aNewState != RS_ASLEEP && aNewState != RS_SUSPENDED)
        return standin_fail("ERROR_INVALID_STATE_CHANGE");
    pthread_mutex_lock(&lock);
    int during_read = reading;
    if (during_read) prev_state = aNewState;
    pthread_mutex_unlock(&lock);
    if (!during_read) set_state(aNewState);
    return 0;
}

int TORRADORReader_ForceRead(void)
{
    if (!initialised) return standin_fail("ERROR_NOT_INITIALISED");
    if (!standin_document_present()) return standin_fail("ERROR_NO_DOC_ON_WINDOW");
    force_read = 1;
    return 0;
}

int TORRADORReader_ReadDocument(void) { return read_document(); }
int TORRADORReader_IsDocumentOnWindow(void) { return standin_document_present(); }

int TORRADORReader_WaitForDocumentOnWindow(int aTimeout)
{
    for (long waited = 0; !standin_document_present(); waited += 50) {
        if (aTimeout >= 0 && waited >= aTimeout) return standin_fail("ERROR_TIMED_OUT");
        usleep(50000);
    }
    return 0;
}

/* The document's box is its visible image: at the window's corner, the image's size (PNG or BMP). */
int TORRADORReader_GetDocumentPosition(void *aBox)
{
    struct { int left, top, wdt, hgt; float ave; } box = { 0, 0, 0, 0, 0 };
    unsigned char *data;
    int len;
    if (!standin_document_present()) return standin_fail("ERROR_NO_DOC_ON_WINDOW");
    if (!standin_document_item("CD_IMAGEVIS", &data, &len)) return standin_fail("ERROR_FEATURE_NOT_SUPPORTED");
    if (len >= 24 && memcmp(data + 1, "PNG", 3) == 0) {
        box.wdt = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
        box.hgt = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
    }
    else if (len >= 26 && memcmp(data, "BM", 2) == 0) {
        memcpy(&box.wdt, data + 18, sizeof box.wdt);
        memcpy(&box.hgt, data + 22, sizeof box.hgt);
        box.hgt = abs(box.hgt);
    }
    free(data);
    if (box.wdt <= 0) return standin_fail("ERROR_IMAGE_WRONG_FORMAT");
    memcpy(aBox, &box, sizeof box);
    return 0;
}

int TORRADORReader_RFAbort(void)
{
    if (!reading) return standin_fail("ERROR_NOT_STARTED");
    abort_rf = 1;
    return 0;
}

static struct item *find_item(int aType, int aIndex)
{
    for (int i = 0; i < nitems; i++)
        if (items[i].type == aType && aIndex-- == 0) return &items[i];
    return 0;
}

/* The RTE8000 wrapper passes no index. */
int TORRADORReader_GetData(int aType, void *aData, int *aLen, int aIndex)
{
    pthread_mutex_lock(&lock);
    struct item *it = find_item(aType, generation == GEN_RTE8000 ? 0 : aIndex);
    int err = !it ? standin_fail("ERROR_INDEX_OUT_OF_BOUNDS") : 0;
    if (it && *aLen < it->len) err = standin_error("ERROR_STRING_BUFFER_TOO_SMALL");
    if (it && !err) memcpy(aData, it->data, it->len);
    if (it) *aLen = it->len;
    pthread_mutex_unlock(&lock);
    return err;
}

int TORRADORReader_GetDataCount(int aType, int *aCount)
{
    pthread_mutex_lock(&lock);
    *aCount = 0;
    for (int i = 0; i < nitems; i++) *aCount += items[i].type == aType;
    pthread_mutex_unlock(&lock);
    return 0;
}

int TORRADORReader_ClearData(void)
{
    pthread_mutex_lock(&lock);
    clear_items();
    pthread_mutex_unlock(&lock);
    return 0;
}

static struct plugin *find_plugin(const char *aName)
{
    for (int i = 0; i < nplugins; i++)
        if (aName && strcmp(plugins[i].name, aName) == 0) return &plugins[i];
    return 0;
}

/* Plugins are not licensed: they decode nothing, so there is no plugin data (RTE8000 has no licence
 * error code: its plugin error). */
int TORRADORReader_GetPluginData(const char *aPluginName, int aFeatureNum, int aPartNum, void **aData)
{
    (void)aFeatureNum;
    (void)aPartNum;
    *aData = 0;
    if (!find_plugin(aPluginName)) return standin_fail("ERROR_PARAMETER_INVALID");
    return standin_fail(generation == GEN_RTE8000 ? "ERROR_PLUGIN_ERROR" : "ERROR_NO_LICENSE_FILE_LOADED");
}

int TORRADORReader_EnablePlugin(const char *aPluginName, int aEnabled)
{
    struct plugin *p = find_plugin(aPluginName);
    if (!p) return standin_fail("ERROR_PARAMETER_INVALID");
    p->enabled = FLAG(aEnabled);
    return 0;
}

int TORRADORReader_IsPluginEnabled(const char *aPluginName, unsigned char *aEnabled)
{
    struct plugin *p = find_plugin(aPluginName);
    if (!p) return standin_fail("ERROR_PARAMETER_INVALID");
    *aEnabled = (unsigned char)p->enabled;
    return 0;
}

/* Past the last plugin the name is empty. */
int TORRADORReader_GetPluginName(char *aName, int *aLen, int aIndex)
{
    return standin_put_string(aIndex >= 0 && aIndex < nplugins ? plugins[aIndex].name : "", aName, aLen);
}

int TORRADORReader_SetPluginOrder(const char *aPluginName, int aOrder)
{
    struct plugin *p = find_plugin(aPluginName), moved;
    if (!p) return standin_fail("ERROR_PARAMETER_INVALID");
    if (aOrder < 0 || aOrder >= nplugins) return standin_fail("ERROR_INDEX_OUT_OF_BOUNDS");
    int from = (int)(p - plugins);
    moved = *p;
    memmove(&plugins[from], &plugins[from + 1], (nplugins - from - 1) * sizeof moved);
    memmove(&plugins[aOrder + 1], &plugins[aOrder], (nplugins - aOrder - 1) * sizeof moved);
    plugins[aOrder] = moved;
    return 0;
}

int TORRADORReader_InitialiseSkipPlugin(void *aCallback)
{
    skip_plugin_cb = (skip_cb)aCallback;
    return 0;
}

int TORRADORReader_SetSignRequestCallback(void *aCallback)
{
    sign_request_cb = (sign_cb)aCallback;
    return 0;
}

int TORRADORReader_SetRFPasswordCallback(void *aCallback)
{
    rf_password_cb = (password_cb)aCallback;
    return 0;
}

int TORRADORReader_SetWarningCallback(void *aCallback)
{
    warning_cb = (error_cb)aCallback;
    return 0;
}

int TORRADORReader_SetAuthenticationCallbacks(void *aImages, void *aResults)
{
    auth_image = (auth_image_cb)aImages;
    auth_result = (auth_result_cb)aResults;
    return 0;
}

int RTE8000_SetAuthenticationCallbacks(void *aImages, void *aResults)
{
    return TORRADORReader_SetAuthenticationCallbacks(aImages, aResults);
}

int TORRADORReader_GetSettings(unsigned char *aSettings, int *aSize)
{
    if (*aSize != standin_settings_size()) {
        *aSize = standin_settings_size();
        return standin_fail("ERROR_WRONG_SIZE_SETTINGS_BUFFER");
    }
    pthread_mutex_lock(&lock);
    memcpy(aSettings, current_settings(), sections_size());
    pthread_mutex_unlock(&lock);
    standin_fill_dirs(aSettings);
    return 0;
}

int TORRADORReader_UpdateSettings(const unsigned char *aSettings)
{
    if (!initialised) return standin_fail("ERROR_NOT_INITIALISED");
    pthread_mutex_lock(&lock);
    memcpy(current_settings(), aSettings, sections_size());
    pthread_mutex_unlock(&lock);
    return 0;
}

int TORRADORReader_SaveSettings(void)
{
    return standin_write_ini(standin_root_ini(), current_settings()) ? 0 : standin_fail("ERROR_WRITING_FILE");
}

int TORRADORReader_InitialiseSettings(void)
{
    reload_settings();
    return 0;
}

int TORRADORReader_WriteTextfileSettings(const unsigned char *aSettings, const char *aPath)
{
    return aPath && standin_write_ini(aPath, aSettings) ? 0 : standin_fail("ERROR_WRITING_FILE");
}

/* The scanners are the serial numbers listed in config/scanners.txt, one a line. */
int TORRADORReader_GetConnectedScanners(char *aSerials, int aSerialsLen, int *aCount)
{
    char path[8192], line[256], all[4096] = "";
    snprintf(path, sizeof path, "%s/scanners.txt", standin_dir("config") ? standin_dir("config") : "");
    FILE *f = fopen(path, "r");
    *aCount = 0;
    while (f && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        if (!line[0]) continue;
        snprintf(all + strlen(all), sizeof all - strlen(all), "%s%s", *aCount ? ";" : "", line);
        ++*aCount;
    }
    if (f) fclose(f);
    int len = aSerialsLen;
    return standin_put_string(all, aSerials, &len);
}

int TORRADORReader_SelectScanner(const char *aSerial)
{
    char serials[4096];
    int count;
    TORRADORReader_GetConnectedScanners(serials, sizeof serials, &count);
    for (char *s = strtok(serials, ";"); s; s = strtok(0, ";"))
        if (aSerial && strcmp(s, aSerial) == 0) {
            snprintf(selected_scanner, sizeof selected_scanner, "%s", aSerial);
            return 0;
        }
    return standin_fail("ERROR_DEVICE_NOT_PRESENT");
}

int standin_selected_serial(void) { return selected_scanner[0] ? atoi(selected_scanner) : -1; }

int TORRADORReader_GetCameraSerialNumber(int *aSerial)
{
    if (standin_selected_serial() < 0) return standin_fail("ERROR_CANNOT_LOCATE_SERIAL");
    *aSerial = standin_selected_serial();
    return 0;
}

int TORRADORReader_EnableLogging(int aEnabled, int aLevel, int aMask, const char *aFileName)
{
    standin_set_logging(FLAG(aEnabled), aLevel, aMask, aFileName);
    return 0;
}

int TORRADORReader_LogMessage(int aLevel, int aMask, const char *aLocation, const char *aMessage)
{
    standin_log(aLevel, aMask, aLocation, aMessage);
    return 0;
}

int TORRADORReader_GetLastError(int *aCode, char *aText, int *aLen)
{
    char text[256] = "";
    *aCode = last_error;
    if (last_error) error_text(last_error, text, sizeof text);
    return standin_put_string(text, aText, aLen);
}

int TORRADORReader_GetErrorMessage(int aCode, char *aText, int *aLen)
{
    char text[256];
    if (!error_text(aCode, text, sizeof text)) return standin_fail("ERROR_PARAMETER_INVALID");
    return standin_put_string(text, aText, aLen);
}

int standin_document_count(int aClear)
{
    pthread_mutex_lock(&lock);
    if (aClear) documents = 0;
    int n = documents;
    pthread_mutex_unlock(&lock);
    return n;
}

/* Ejecting takes the document off the reader. */
int standin_eject_document(void)
{
    char **names, path[8192];
    int n = list_files(standin_dir("document"), &names);
    for (int i = 0; i < n; i++) {
        snprintf(path, sizeof path, "%s/%s", standin_dir("document"), names[i]);
        unlink(path);
    }
    free_names(names, n);
    if (n > 0) standin_raise_event(EV_DOC_REMOVED);
    return n;
}
