/*
 * Posts a holding or nil-holding record to a remote endpoint and returns the reply text, or
 * "Error" when the upload is judged to have failed. TYPE picks the URL, and Exchange picks the
 * auth header and encoding. For "B", the data is passed through hold.AesOperation.Zip and sent as
 * UTF-8 text with a token header, and the reply is read as plain text. For any other exchange, the
 * JSON is gzip-compressed and sent with a bearer token, and the reply is gunzipped. The reply is
 * then logged, parsed as JSON and checked against hdrCode, with failures reported through the
 * optional clMessage callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;

namespace Reports.Data
{
    public partial class holding
    {
        public string Uploadrecords(string TYPE, string data)
        {
            string holdresult = string.Empty;
            string nilholdresult = string.Empty;
            byte[] bytes = null;
            try
            {
                HttpWebRequest req = null;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // A TYPE other than "NILL" or "HOLD" leaves req null, so the next header call
                // throws. The general handler then reports that exception and rethrows it.
                if (TYPE == "NILL")
                {
                    req = (HttpWebRequest)WebRequest.Create(nilholdingurl);
                }
                else if (TYPE == "HOLD")
                {
                    req = (HttpWebRequest)WebRequest.Create(holdingurl);
                }

                if (Exchange == "B")
                {
                    req.Headers.Add("token", _nLogin.token);
                    req.Method = "POST";
                    req.MediaType = "application/json";
                    req.Accept = "application/gzip";
                    // This branch sends the text returned by hold.AesOperation.Zip, not the
                    // caller's data as given.
                    string base64Data = hold.AesOperation.Zip(data);
                    bytes = System.Text.Encoding.UTF8.GetBytes(base64Data);
                }


                else
                {
                    req.Headers.Add("Authorization", "Bearer " + _nLogin.token);
                    req.Method = "POST";
                    req.ContentType = "application/json";
                    req.Accept = "*";
                    bytes = System.Text.Encoding.UTF8.GetBytes(data);
                }

                // The writer is disposed at the end of this block, which closes the request stream
                // before GetResponse is called.
                using (var writer = new System.IO.BinaryWriter(req.GetRequestStream()))
                {

                    if (Exchange == "B")
                    {
                        writer.Write(bytes, 0, bytes.Length);

                        req.KeepAlive = true;

                    }
                    else
                    {
                        using (var ms = new MemoryStream())
                        {
                            // The GZipStream is disposed before ms.ToArray is read so the
                            // compressed output is completely written into ms.
                            using (var gzip = new GZipStream(ms, CompressionMode.Compress))
                            {
                                gzip.Write(bytes, 0, bytes.Length);
                            }
                            writer.Write(ms.ToArray(), 0, ms.ToArray().Length);
                        }
                    }
                }


                var resp = (HttpWebResponse)req.GetResponse();

                if (Exchange == "B")
                {
                    holdresult = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                }
                else
                {
                    try
                    {
                        using (var zipStream = new System.IO.Compression.GZipStream(resp.GetResponseStream(), System.IO.Compression.CompressionMode.Decompress))
                        using (var resultStream = new MemoryStream())
                        {
                            zipStream.CopyTo(resultStream);
                            var responseBytes = resultStream.ToArray();
                            holdresult = System.Text.Encoding.UTF8.GetString(responseBytes);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A reply that is not gzip is a failed upload, as a WebException is.
                        if (clMessage != null)
                            clMessage("Error :" + ex.Message);
                        resp.Close();
                        return "Error";
                    }
                }
                // This is reached only if the reply was read without error. The non-gzip path has
                // already closed the response and returned.
                resp.Close();

                // Removes the space after the key name so that values.hdrCode resolves on the
                // dynamic object.
                holdresult = holdresult.Replace("hdrCode ", "hdrCode").Replace("hrdStatus ", "hrdStatus");
                // Logs the raw reply before validation. The log at the end of the method records
                // the final result instead.
                Logs.LogWriter.WriteFilelog(TYPE + "_" + Exchange + "_", holdresult);
                dynamic values = JsonConvert.DeserializeObject(holdresult);
                // Validation runs only when a callback is set, so without clMessage the raw reply
                // is returned unchanged.
                if (clMessage != null && values != null)
                {
                    string hdrCode = GetString(values.hdrCode);
                    // hdrCode can hold several codes joined by '~'. For example, "601~602"
                    // contains 601 and is accepted, while "500" is reported and turns the result
                    // into "Error".
                    if (!hdrCode.Split('~').Contains("601") && !hdrCode.Split('~').Contains("603"))
                    {
                        Logs.LogWriter.WriteLog(holdresult);
                        String status = string.Empty;
                        // status stays empty when hdrStatus carries a null value.
                        if (values.hdrStatus.Value != null)
                        {
                            status = values.hdrStatus.Value;
                        }
                        clMessage("Error No. : " + GetString(values.hdrCode) + " Status : = " + status + " Description : " + GetErrorDiscription(GetString(values.hdrCode)));
                        holdresult = "Error";
                    }
                }

            }
            catch (WebException ex)
            {
                // A WebException, including an HTTP error status raised by GetResponse, is logged
                // and yields "Error" instead of propagating.
                holdresult = "Error";
                if (clMessage != null)
                    clMessage("Error :" + ex.Message);
                Logs.LogWriter.Log(ex);
            }

            catch (Exception ex)
            {
                holdresult = "Error";
                if (clMessage != null)
                    clMessage("Error :" + ex.Message);

                // Any other exception is reported and then rethrown, so the final log and return
                // below are skipped.
                throw ex;
            }
            Logs.LogWriter.WriteFilelog(TYPE + "_" + Exchange + "_", holdresult);

            return holdresult;
        }
    }
}
