/* Stand-in for the vendor's YSRCrypto.dll (Windows-only). YSRDecryptCommon decrypts the login that
   YSRSConst hands out; the YSRSConst stand-in hands it out plain, so it is copied through unchanged. */
#include <string.h>

int YSRDecryptCommon(const char *key, const char *encryptedText, char *decryptedText)
{
    (void)key;
    if (!encryptedText)
        return 0;
    strcpy(decryptedText, encryptedText);
    return 1;
}
