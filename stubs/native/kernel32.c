/* Stand-in for GetPrivateProfileString of Windows' kernel32.dll (ini file reading, used through DllImport("kernel32")):
   copies the value of key= under [section] of the ini file at filePath (names compared without case, blanks trimmed)
   into retVal (at most size-1 bytes), or def when the file, section or key is missing. Returns the length copied. */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    for (e = s + strlen(s); e > s && isspace((unsigned char)e[-1]); ) *--e = 0;
    return s;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *retVal, int size, const char *filePath)
{
    char line[1024], *s, *eq;
    const char *value = def ? def : "";
    int inSection = 0;
    FILE *f = fopen(filePath, "r");
    while (f && fgets(line, sizeof line, f)) {
        s = trim(line);
        if (*s == '[') {
            s[strcspn(s, "]")] = 0;
            inSection = strcasecmp(s + 1, section) == 0;
        } else if (inSection && (eq = strchr(s, '='))) {
            *eq = 0;
            if (strcasecmp(trim(s), key) == 0) { value = trim(eq + 1); break; }
        }
    }
    snprintf(retVal, size, "%s", value);
    if (f) fclose(f);
    return (int)strlen(retVal);
}

/* Stand-in for SetDllDirectory of kernel32.dll (adds a folder to the DLL search path): Linux doesn't use it, the .so
   files are found through the <dllmap> of the calling assembly. Answers TRUE. */
int SetDllDirectory(const char *pathName)
{
    return 1;
}
