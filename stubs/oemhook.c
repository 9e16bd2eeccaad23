/* Stand-in OEM pre-install hook library: ValidateMachine validates the machine when the iProData
   file can be read, and appends its verdict to the hook log. */
#include <stdio.h>
#include "utf16.h"

uint32_t ValidateMachine(const uint16_t *iProDataPath, const uint16_t *logFilePath, int32_t *isMachineValidated)
{
    char *iProData = utf16_to_utf8(iProDataPath), *logPath = utf16_to_utf8(logFilePath);
    FILE *log = fopen(logPath, "a"), *data;
    free(logPath);
    if (!log)
    {
        free(iProData);
        return 1;
    }
    data = fopen(iProData, "r");
    *isMachineValidated = data != NULL;
    if (data)
        fclose(data);
    fprintf(log, "ValidateMachine(%s): %s machine\n", iProData, *isMachineValidated ? "valid" : "invalid");
    fclose(log);
    free(iProData);
    return 0;
}
