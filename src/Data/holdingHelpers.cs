/*
 * Helpers for a partial class that build request credentials and encode or decode payloads.
 * Authorization and nonce produce Base64 tokens from the instance's UserId, Password and Exchange,
 * together with a timestamp and random value. CompressString, Zip and the two UnZip overloads
 * convert between UTF-8 text and gzip data, and ReadFully drains a stream into an exactly sized
 * array. The error lookups turn one or more comma-separated codes into text through the static
 * tables hold.Errors and hold.Errors1. GetString turns a JSON array or value into a flat string.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Reports.Data;
using System.Security.Cryptography;

namespace Reports.Data
{
    public partial class holding
    {
        //E,B fr NSE,BSE

        public string Authorization()
        {
            // Only Exchange "B" takes the Encrypt_bse path; any other value, including null, falls
            // through to Encrypt. Both encrypt Password with the shared hold.key.
            if(Exchange == "B") {
             return Convert.ToBase64String(Encoding.UTF8.GetBytes(UserId + ":" + hold.AesOperation.Encrypt_bse(hold.key, Password)));
            }
            else { 
            // The result is Base64 of UTF-8 "UserId:encryptedPassword", for example "u1:xyz" for
            // user "u1".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(UserId + ":" + hold.AesOperation.Encrypt(hold.key, Password)));
            }
        }

       

        public static byte[] ReadFully(Stream stream, int initialLength)
        {
            // If we've been passed an unhelpful initial length, just
            // use 32K.
            if (initialLength < 1)
            {
                initialLength = 32768;
            }

            byte[] buffer = new byte[initialLength];
            int read = 0;

            int chunk;
            // Each pass asks only for the unused tail of the buffer, so read is always the count
            // of valid bytes at the front.
            while ((chunk = stream.Read(buffer, read, buffer.Length - read)) > 0)
            {
                read += chunk;

                // If we've reached the end of our buffer, check to see if there's
                // any more information
                if (read == buffer.Length)
                {
                    // A full buffer cannot show whether the stream has ended, so one extra byte is
                    // probed before the buffer grows.
                    int nextByte = stream.ReadByte();

                    // End of stream? If so, we're done
                    if (nextByte == -1)
                    {
                        return buffer;
                    }

                    // Nope. Resize the buffer, put in the byte we've just
                    // read, and continue
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    // The probed byte belongs at index read, the first free slot after the copy.
                    // With a 4-byte buffer and a 5-byte stream, the fifth byte lands in slot 4 of
                    // an 8-byte buffer and read becomes 5.
                    newBuffer[read] = (byte)nextByte;
                    buffer = newBuffer;
                    read++;
                }
            }
            // Buffer is now too big. Shrink it.
            byte[] ret = new byte[read];
            // The result holds exactly read bytes, so an empty stream gives an empty array.
            Array.Copy(buffer, ret, read);
            return ret;
        }



        public string nonce()
        {
            byte[] randomBytes = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            // The modulo keeps the random part in 0 to 999998.
            int value = (int)(BitConverter.ToUInt32(randomBytes, 0) % 999999);
            // The local time, to the millisecond, is joined to the random number with ':' and the
            // text is Base64 encoded as UTF-8.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(DateTime.Now.ToString("ddMMyyyyHHmmssfff") + ":" + value.ToString()));
         
        }

        public string grant_type()
        {
            // The value is fixed and does not depend on any instance state.
            return "client_credentials";
        }
        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // leaveOpen is true so memoryStream can still be read once disposing the gzip stream
            // has flushed its final block. That is why the read happens after this block.
            using (var gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            // The first four bytes store the uncompressed UTF-8 length in BitConverter's machine
            // byte order, ahead of the gzip data.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }
        public byte[] Zip(string inputStr) {
            byte[] data = Encoding.UTF8.GetBytes(inputStr);
            byte[] result;
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // This gzip stream closes memoryStream when it is disposed. ToArray still
                    // works on a closed MemoryStream, so the bytes are taken after the flush.
                    // Unlike CompressString, there is no length prefix and no Base64.
                    using (System.IO.Compression.GZipStream gZipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Compress))
                    {
                        gZipStream.Write(data, 0, data.Length);   
                    }
                    result = memoryStream.ToArray();
                }
             
            }
            catch (Exception ex)
            {

                throw ex;
            }
            return result;
        }
        public static string UnZip(string inputStr)
        {
            // The input must be Base64 of plain gzip data. A four-byte length prefix like the one
            // CompressString writes is not stripped here.
            byte[] compressed = Convert.FromBase64String(inputStr);
            string result = string.Empty;
            
           
            try
            {
                using (MemoryStream inputStream = new MemoryStream(compressed))
                {
                    using (System.IO.Compression.GZipStream GZip = new System.IO.Compression.GZipStream(inputStream, System.IO.Compression.CompressionMode.Decompress))
                    {
                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            GZip.CopyTo(outputStream);
                            byte[] outBytes = outputStream.ToArray();
                            result = Encoding.UTF8.GetString(outBytes);
                        }

                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
            return result;
        }

        /// <summary>
        /// This overload does the same work as the string overload, but starts from raw gzip bytes.
        /// </summary>
        public static string UnZip(byte[] inputBytes)
        {
            string result = string.Empty;
           
            try
            {
                using (MemoryStream inputStream = new MemoryStream(inputBytes))
                {
                    using (System.IO.Compression.GZipStream GZip = new System.IO.Compression.GZipStream(inputStream, System.IO.Compression.CompressionMode.Decompress))
                    {
                        using (MemoryStream outputStream = new MemoryStream())
                        {
                            GZip.CopyTo(outputStream);
                            byte[] outBytes = outputStream.ToArray();
                            result = Encoding.UTF8.GetString(outBytes);
                        }

                    }
                }

            }
            catch (Exception ex)
            {

                throw ex;
            }
            return result;
        }

        public static string GetErrorDiscription(string s)
        {
            string ess = string.Empty;
            // Null or empty input gives a fixed message without touching the table.
            if (s==null|| s==string.Empty) {
                ess = "Error Description not Found";
            }
            else if (s.Contains(","))
            {

                // Each piece is looked up separately and the results are joined with no separator,
                // so "A,B" yields Errors["A"] + Errors["B"]. Split keeps empty pieces, so "A,"
                // also looks up "".
                foreach (var item in s.Split(','))
                {
                    ess += hold.Errors[item];
                  
                }

            }
            else
            {
                ess=hold.Errors[s];
            }

            return ess;
        }

        public static string GetErrorDiscription1(string s)
        {
            string ess = string.Empty;
            if (s == null || s == string.Empty)
            {
                ess = "Error Description not Found";
            }
            else if (s.Contains(","))
            {

                foreach (var item in s.Split(','))
                {
                    // This is the same scheme as GetErrorDiscription, but it reads the
                    // hold.Errors1 table.
                    ess += hold.Errors1[item];

                }

            }
            else
            {
                ess = hold.Errors1[s];
            }

            return ess;
        }





        public static string GetString(dynamic obj)
        {
            StringBuilder sb = new StringBuilder();

            // The check compares the runtime type name rather than the type itself, so any type
            // named JArray takes this branch.
            if (obj != null && obj.GetType().Name == "JArray")
            {
                foreach (var item in obj.Children())
                {
                    // A comma is added before every item except when the builder is still empty.
                    // An array of 1 and 2 becomes "1,2".
                    if (sb.ToString() == string.Empty)
                    {
                        sb.Append(item);
                    }
                    else
                    {
                        sb.Append(',');
                        sb.Append(item);
                    }

                }
            }
            else if (obj != null)
            {
                // A JValue contributes its underlying Value. Other objects, and null, give an
                // empty string.
                if (obj.GetType().Name == "JValue")
                    sb.Append(obj.Value);
            }


            return sb.ToString();
        }

    }







}
