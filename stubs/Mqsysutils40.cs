// Stand-in for the product's Mqsysutils40 COM server (string and number helpers), which is not
// on this machine: a small working replacement with only the members that the library calls.
namespace Mqsysutils40
{
    using System;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    public class CMqStringManipulation
    {
        // The stand-in's own AES key; the random IV goes before the cipher text.
        private static readonly byte[] EncryptionKey = Encoding.ASCII.GetBytes("MqCenUtilsNET stand-in AES key!!");

        public string URLEncode(string text)
        {
            return WebUtility.UrlEncode(text);
        }

        public string URLDecode(string text)
        {
            return WebUtility.UrlDecode(text);
        }

        public string MqHtmlEncode(ref string text)
        {
            return WebUtility.HtmlEncode(text);
        }

        public string BracketString(string text)
        {
            if (text.StartsWith("[") && text.EndsWith("]"))
            {
                return text;
            }
            return "[" + text + "]";
        }

        public string SurroundString(string text, string surround, ref bool skipIfAlready)
        {
            if (skipIfAlready && text.StartsWith(surround) && text.EndsWith(surround))
            {
                return text;
            }
            return surround + text + surround;
        }

        public string MqEncrypt(ref string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = EncryptionKey;
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string MqDecrypt(ref string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = EncryptionKey;
                int ivLength = aes.BlockSize / 8;
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength)));
            }
        }
    }

    /// <summary>
    /// Only created by the library; none of its members is called.
    /// </summary>
    public class CMqNumberManipulation
    {
    }
}
