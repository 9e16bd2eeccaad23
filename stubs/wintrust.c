/* Stand-in for wintrust.dll's WinVerifyTrust on Linux, which has no Authenticode: a file counts as
   signed when a file of its name with ".sig" added stands beside it. */
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include "utf16.h"

#define WTD_CHOICE_FILE 1
#define TRUST_E_NOSIGNATURE 0x800B0100

typedef struct
{
    uint32_t cbStruct;
    const uint16_t *pcwszFilePath;
    void *hFile;
    void *pgKnownSubject;
} WINTRUST_FILE_INFO;

/* The fields up to the union; the rest are not read. */
typedef struct
{
    uint32_t cbStruct;
    void *pPolicyCallbackData;
    void *pSIPClientData;
    uint32_t dwUIChoice;
    uint32_t fdwRevocationChecks;
    uint32_t dwUnionChoice;
    WINTRUST_FILE_INFO *pFile;
} WINTRUST_DATA;

uint32_t WinVerifyTrust(void *hwnd, void *action, WINTRUST_DATA *data)
{
    if (data->dwUnionChoice != WTD_CHOICE_FILE)
        return TRUST_E_NOSIGNATURE;
    char *path = utf16_to_utf8(data->pFile->pcwszFilePath);
    char *signature = malloc(strlen(path) + 5);
    sprintf(signature, "%s.sig", path);
    int is_signed = access(signature, F_OK) == 0;
    free(signature);
    free(path);
    return is_signed ? 0 : TRUST_E_NOSIGNATURE;
}
