/* Shared by the native stand-ins: a wide string (UTF-16, as Mono marshals LPWStr) to UTF-8. */
#include <iconv.h>
#include <stdint.h>
#include <stdlib.h>

static char *utf16_to_utf8(const uint16_t *text)
{
    size_t n = 0;
    while (text[n])
        n++;
    size_t in = n * 2, out = n * 3 + 1;
    char *src = (char *)text, *utf8 = calloc(out, 1), *dst = utf8;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &src, &in, &dst, &out);
    iconv_close(cd);
    return utf8;
}
