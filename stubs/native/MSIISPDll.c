/* Stand-in for the native ISP library that 004's Device/Nuvoton.cs loads by name: the exports it binds,
 * simulating one monitor scaler (index 0) with a 16 MiB flash. The firmware programmed into the flash is
 * written to firmware.bin and each port's EDID to EDID_<port>.bin, in the folder named by the environment
 * variable ISP_SCALER_DIR, or else the folder "scaler" beside this library. Calls return 0 on failure. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define IC_COUNT 1
#define FLASH_PAGES 4096
#define PAGE_SIZE 4096

typedef struct { /* as Nuvoton.Flash_Def */
    uint8_t En, ID1, ID2, ID3, FE2P, ByteWrite, SE_Code, CE_Code;
    uint16_t Page;
    uint8_t SE_Time;
    uint16_t CE_Time;
    uint8_t Name[22];
} Flash_Def;

typedef struct { size_t size; uint8_t data[]; } Buffer; /* what the Open calls hand out */

static const char *portNames[] = { "HDMI0", "HDMI1", "DP", "TYPEC" };
static int ispIndex = -1, erased = 0;

static const char *scaler_path(const char *file)
{
    static char path[PATH_MAX];
    char dir[PATH_MAX] = ".";
    Dl_info self;
    if (getenv("ISP_SCALER_DIR") && *getenv("ISP_SCALER_DIR"))
        snprintf(dir, sizeof dir, "%s", getenv("ISP_SCALER_DIR"));
    else if (dladdr((void *)scaler_path, &self) && strrchr(self.dli_fname, '/'))
        snprintf(dir, sizeof dir, "%.*s/scaler", (int)(strrchr(self.dli_fname, '/') - self.dli_fname), self.dli_fname);
    snprintf(path, sizeof path, "%s/%s", dir, file);
    return path;
}

static int write_file(const char *file, const Buffer *buf)
{
    FILE *f = fopen(scaler_path(file), "wb");
    if (!f)
        return 0;
    int ok = fwrite(buf->data, 1, buf->size, f) == buf->size;
    return fclose(f) == 0 && ok;
}

/* Reads a file into a Buffer; a .txt file holds the bytes as hex numbers. */
static Buffer *open_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long len = ftell(f);
    rewind(f);
    Buffer *buf = len > 0 ? malloc(sizeof(Buffer) + len + 1) : NULL;
    if (buf && fread(buf->data, 1, len, f) == (size_t)len) {
        buf->size = len;
        const char *ext = strrchr(path, '.');
        if (ext && strcasecmp(ext, ".txt") == 0) {
            char *p = (char *)buf->data, *end;
            p[len] = 0;
            buf->size = 0;
            for (; *p; p = end) {
                unsigned long v = strtoul(p, &end, 16);
                if (end == p)
                    end++;
                else
                    buf->data[buf->size++] = (uint8_t)v;
            }
        }
    } else {
        free(buf);
        buf = NULL;
    }
    fclose(f);
    return buf && buf->size ? buf : (free(buf), NULL);
}

int _Initial(int index) { return index >= 0 && index < IC_COUNT; }
int _Release(int index) { return index >= 0 && index < IC_COUNT; }

int _GetICNumber(int *num)
{
    *num = IC_COUNT;
    return 1;
}

Buffer *OpenFWFile(const char *path, uint8_t *modelIndex) { return open_file(path); }
Buffer *OpenEDIDFile_HDMI0(const char *path) { return open_file(path); }
Buffer *OpenEDIDFile_HDMI1(const char *path) { return open_file(path); }
Buffer *OpenEDIDFile_DP(const char *path) { return open_file(path); }
Buffer *OpenEDIDFile_TYPEC(const char *path) { return open_file(path); }

/* Enters ISP mode: the scaler's folder must be usable; reports the chip ID and the flash. */
int _EnableISP(void **hWnd, int index, uint16_t *mcuId, Flash_Def *flashInfo, int backUpEDID, uint8_t *backupSelection, int exportEDID, uint8_t setting)
{
    struct stat st;
    const char *dir = scaler_path("");
    if (index < 0 || index >= IC_COUNT)
        return 0;
    mkdir(dir, 0777);
    if (stat(dir, &st) != 0 || !S_ISDIR(st.st_mode))
        return 0;
    *mcuId = 0x5100 + index;
    memset(flashInfo, 0, sizeof *flashInfo);
    flashInfo->En = 1;
    flashInfo->Page = FLASH_PAGES;
    strcpy((char *)flashInfo->Name, "Simulated 16M flash");
    ispIndex = index;
    erased = 0;
    return 1;
}

int _EEPROM_WP(void **hWnd, int index, int enable, Flash_Def *flashInfo, Buffer *data)
{
    return index == ispIndex && data != NULL;
}

int _ScalerErase(int index, uint16_t *mcuId, Flash_Def *flashInfo, int dualFwEnable)
{
    Buffer empty = { 0 };
    if (index != ispIndex || *mcuId != 0x5100 + index)
        return 0;
    erased = write_file("firmware.bin", &empty);
    return erased;
}

int _ScalerProgram(void **hWnd, int index, uint16_t *mcuId, Flash_Def *flashInfo, Buffer *data, int dualFwEnable)
{
    if (index != ispIndex || !erased || !data || data->size > (size_t)FLASH_PAGES * PAGE_SIZE)
        return 0;
    erased = 0;
    return write_file("firmware.bin", data);
}

int _DisableISP(void **hWnd, int index, int backUpEDID, uint8_t *backupSelection, unsigned int delay)
{
    if (index != ispIndex)
        return 0;
    ispIndex = -1;
    return 1;
}

int _EDIDUpdate(void **hWnd, int index, int portID, Buffer *data, uint8_t setting)
{
    char file[32];
    if (index < 0 || index >= IC_COUNT || portID < 0 || portID > 3 || !data)
        return 0;
    snprintf(file, sizeof file, "EDID_%s.bin", portNames[portID]);
    return write_file(file, data);
}

/* Bound by Nuvoton.cs but called by nothing: no backup is simulated. */
int _EDIDBackup(void **hWnd, int index, uint8_t *backupSelection, uint8_t setting) { return 0; }
