// Stand-in for the ISFS.Core library, which no registry serves. Its real scheme can't be had:
// this one undoes a single plain encoding so that the Encrypted and AutoDetect paths run.
// Encrypted form: the Base64 text of the UTF-8 bytes of the XML document.
using System;
using System.Text;

namespace ISFS.Core
{
    public static class Encryption
    {
        public static string Decrypt(string encryptedText)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(encryptedText));
        }
    }
}
