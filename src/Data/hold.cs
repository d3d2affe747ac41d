using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Reports.Data
{
    /// <summary>
    /// The settings of the station in use (read by holding from holdingpara or weeklypara) and the
    /// batches of the current screen, shared by holding and the forms.
    /// </summary>
    public static class hold
    {
        public static string Version;
        public static int batchsize;
        public static string key;
        public static string Mempan;
        public static string Exchg;
        public static Dictionary<string, Holdingdata_nill_batch> hn1;
        public static Dictionary<string, Memberdata_batch> hs1;
        public static List<dynamic> hnr1;
        public static List<dynamic> hsr1;
        public static Dictionary<string, reports.InsData.Memberdata_batch> hs2;
        public static Dictionary<string, reports.InsData.Memberdata_batchmcx> hs3;

        /// <summary>
        /// The codes the exchanges' replies carry: header codes (6xx) and record codes (7xx).
        /// </summary>
        public static Dictionary<string, string> Errors = new Dictionary<string, string>
        {
            { "601", "Success" },
            { "602", "Invalid member code, login id or password" },
            { "603", "Accepted, some records have errors" },
            { "604", "Session not valid, login again" },
            { "605", "Request could not be read" },
            { "701", "Record accepted" },
            { "702", "Invalid PAN" },
            { "703", "Invalid ISIN" },
            { "704", "Client code (UCC) missing" },
            { "705", "Quantity is not a number" },
            { "706", "Field count differs from the header" },
            { "707", "Empty value" },
        };
        public static Dictionary<string, string> Errors1 = Errors;

        public static class AesOperation
        {
            public static string Encrypt(string key, string text) => Aes256(text, key);
            public static string Encrypt_bse(string key, string text) => Aes256(text, key);
            public static string AES256Encrypt(string text, string key) => Aes256(text, key);
            public static string Encrypt_AES256(string text, string key) => Aes256(text, key);

            /// <summary>
            /// AES-256 (CBC) of the UTF-8 text under the SHA-256 of the key; Base64 of the random IV
            /// followed by the cipher text.
            /// </summary>
            static string Aes256(string text, string key)
            {
                using (Aes aes = Aes.Create())
                using (SHA256 sha = SHA256.Create())
                {
                    aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                    byte[] plain = Encoding.UTF8.GetBytes(text);
                    byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
                }
            }

            /// <summary>Gzip of the UTF-8 text, as Base64.</summary>
            public static string Zip(string text)
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                using (MemoryStream ms = new MemoryStream())
                {
                    using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress))
                    {
                        gzip.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
    }
}
