/*
 * Logs the session in to one of three login services chosen by Exchange, and logs it out again, as
 * part of the holding class. GetLogin posts the serialized _rlogin to _loginurl, with a transport
 * and encoding that depend on Exchange. It then parses the reply as dynamic JSON, and when it
 * holds a token with code 601 it fills nLogin and sets IsLogin. Logout then uses nLogin.token as a
 * bearer token to post to _logouturl and clears IsLogin. Progress and errors go to the optional
 * clMessage callback, and several steps are also shown in message boxes.
 */
namespace Reports.Data
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Web;
    using global::Reports.Logs;
    using Newtonsoft.Json;
    using System.IO.Compression;
    using System.Windows.Forms;
    using System.IO;
    using System.Runtime.CompilerServices;
    public partial class holding
    {

        /// <summary>
        /// Blocks the caller until the reply arrives, since every request waits with .Result or a
        /// synchronous GetResponse. Only AggregateException and WebException are caught; any other
        /// exception, such as a JSON parse failure, reaches the caller.
        /// </summary>
        public void GetLogin()
        {
            // Stays empty when a request returns a non-OK status, so the parsing below then works
            // on an empty string.
            string strReturn = string.Empty;
            // Sets the process-wide allowed protocols, so it affects every later
            // ServicePointManager connection, not only this login.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            try
            {
                dynamic Myresult;
                if (Exchange == "B")
                {
                    var handler = new HttpClientHandler()
                    {
                        UseDefaultCredentials = true,
                    };

                    var client = new HttpClient(handler);
                    // Ten minutes and one second.
                    client.Timeout = new TimeSpan(0, 10, 1);
                    // Hands the plain password to Dal.AddAppSettings under the key BSEPASSOWORD
                    // before the request is sent, so the call happens even if login fails.
                    Dal.AddAppSettings("BSEPASSOWORD", _rlogin.password);
                    var jsonStr = new StringContent(JsonConvert.SerializeObject(_rlogin), Encoding.UTF8, "application/json");
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json");

                    // .Result blocks here; a failed send surfaces as an AggregateException, which
                    // the catch below reports.
                    HttpResponseMessage response = client.PostAsync(_loginurl, jsonStr).Result;
                    MessageBox.Show(response.StatusCode.ToString());
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        strReturn = response.Content.ReadAsStringAsync().Result;
                        MessageBox.Show(strReturn);
                    }
                    else
                    {                      
                        MessageBox.Show("fail");
                        if (clMessage != null)
                            clMessage("Error : " + response.StatusCode.ToString());
                        MessageBox.Show(strReturn);
                    }
                }
                else if (Exchange == "M")
                {
                    System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_loginurl);                  
                    // Double quotes in the JSON become single quotes before CompressString runs.
                    string sJson = CompressString(JsonConvert.SerializeObject(_rlogin).Replace("\"", "'"));

                    request.Headers.Add("Accept-Encoding", "gzip");
                    request.Headers.Add("compression", "true");
                    request.AutomaticDecompression = System.Net.DecompressionMethods.GZip;
                    request.Headers.Add("Content-Encoding", "gzip");

                    // With an empty sJson no method or body is set, so the request goes out with
                    // WebRequest defaults.
                    if (!string.IsNullOrEmpty(sJson))
                    {
                        request.Method = "POST";
                        request.ContentType = "application/json";
                        request.KeepAlive = true;
                        // 600000 ms, that is ten minutes.
                        request.Timeout = 600000;
                        // Wraps the compressed text as quote, brace, text, brace, quote, encoded
                        // with the system default code page.
                        Byte[] requestBytes = Encoding.Default.GetBytes("\"{" + sJson + "}\"");

                        request.ContentLength = requestBytes.Length;
                        Stream requestStream = request.GetRequestStream();
                        requestStream.Write(requestBytes, 0, requestBytes.Length);
                        requestStream.Close();
                    }

                    // GetResponse throws WebException for error statuses, which the catch below
                    // reports and logs, so the else branch sees only other non-OK statuses.
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                    // if we get an OK response then parse/update
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Stream dataStream;
                        dataStream = response.GetResponseStream();

                        // Wraps the stream in a matching decompressor when Content-Encoding names
                        // gzip or deflate; otherwise it is read as is.
                        if (response.ContentEncoding.ToLower().Contains("gzip"))
                        {
                            dataStream = new GZipStream(dataStream, CompressionMode.Decompress);
                        }
                        else if (response.ContentEncoding.ToLower().Contains("deflate"))
                        {
                            dataStream = new DeflateStream(dataStream, CompressionMode.Decompress);
                        }
                        strReturn = new StreamReader(dataStream, Encoding.Default).ReadToEnd();
                        // Strips the quote-brace wrappers and every backslash; for example, the
                        // text {\"a\":1} inside quotes becomes {"a":1}. Backslashes inside string
                        // values are removed as well.
                        strReturn = strReturn.Replace("\"{", "{").Replace("}\"", "}").Replace("\\", "");
                        response.Close();
                        dataStream.Close();
                    }
                    else
                    {
                        if (clMessage != null)
                            clMessage("Error : " + response.StatusCode.ToString());
                        response.Close();
                    }
                }

                else
                {
                    // Every Exchange value other than B and M lands here.
                    var client = new HttpClient(
                    new HttpClientHandler()
                    {
                        UseDefaultCredentials = true,
                    });
                    client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.Add("Accept-Encoding", "deflate");
                    client.DefaultRequestHeaders.Add("Accept", "*/*");
                    // Hands the plain password to Dal.AddAppSettings under the key NSEPASSOWORD
                    // before the request is sent.
                    Dal.AddAppSettings("NSEPASSOWORD", _rlogin.password);

                    // The body is the byte output of Zip over the JSON, sent as raw bytes with a
                    // JSON content type.
                    var jsonStr = new ByteArrayContent(Zip(JsonConvert.SerializeObject(_rlogin)));
                    jsonStr.Headers.Add("Content-Type", "application/json");

                    HttpResponseMessage response = client.PostAsync(_loginurl, jsonStr).Result;
                    if (response.StatusCode == HttpStatusCode.OK)
                    {

                        var responseBytes = response.Content.ReadAsByteArrayAsync().Result;
                        strReturn = UnZip(responseBytes);
                        // Writes the unzipped reply to resp.txt in the current working directory,
                        // replacing any earlier file.
                        System.IO.File.WriteAllText("resp.txt", strReturn);
                    }
                    else
                    {

                        if (clMessage != null)
                            clMessage("Error : " + response.StatusCode.ToString());

                    }

                    client.DefaultRequestHeaders.ConnectionClose = false;
                }
                MessageBox.Show(strReturn);
                Myresult = JsonConvert.DeserializeObject(strReturn);
                // A reply without the substring token is reported using hdrCode and hrdStatus, and
                // IsLogin is left as it was on this path. The test is a plain substring match, so
                // token appearing anywhere in the text counts.
                if (Myresult != null && clMessage != null && !(strReturn.Contains("token")))
                    clMessage("Error No. : " + GetString(Myresult.hdrCode) + " Status : = " + GetString(Myresult.hrdStatus) + " Description : " + GetErrorDiscription(GetString(Myresult.hdrCode)));


                else if (strReturn.Contains("token"))
                {
                    // Only B reads the result code from errorCode; the other exchanges read it
                    // from code. A token reply whose code is not 601 sets nothing and reports
                    // nothing.
                    if (Exchange == "B" )                        
                    {
                        if (Myresult.token.Value != null && Myresult.token.Value != "" && GetString(Myresult.errorCode) == "601")
                        {
                            nLogin = new LoginResponce();
                            nLogin.loginId = Myresult.loginId;
                            nLogin.code = GetString(Myresult.errorCode);
                            nLogin.memberCode = Myresult.memberCode;
                            nLogin.status = Myresult.status;
                            nLogin.token = Myresult.token;
                            IsLogin = true;

                            if (clMessage != null)
                                clMessage("Login  Sucessfully " + nLogin.code + " Status : = " + nLogin.status + " Description : " + GetErrorDiscription(nLogin.code));
                        }
                    }
                    else
                    {
                        if (Myresult.token.Value != null && Myresult.token.Value != "" && GetString(Myresult.code) == "601")
                        {
                            nLogin = new LoginResponce();
                            nLogin.loginId = Myresult.loginId;
                            nLogin.code = GetString(Myresult.code);
                            nLogin.memberCode = Myresult.memberCode;
                            nLogin.status = Myresult.status;
                            nLogin.token = Myresult.token;
                            IsLogin = true;

                            if (clMessage != null)
                                clMessage("Login  Sucessfully " + nLogin.code + " Status : = " + nLogin.status + " Description : " + GetErrorDiscription(nLogin.code));
                        }
                    }
                    
                }
                else
                {
                    // Reached when there is no token and either clMessage or Myresult is null.
                    IsLogin = false;

                    if (clMessage != null && Myresult != null)
                        clMessage("Login  Error " + GetString(Myresult.code) + "  Status=" + GetString(Myresult.status) + "  Description : " + GetErrorDiscription(GetString(Myresult.code)));
                }


            }

            catch (AggregateException ex)
            {
                // Reports each inner exception separately; unlike a WebException, these are not
                // passed to LogWriter.
                foreach (Exception e in ex.InnerExceptions)
                {
                    if (clMessage != null)
                        clMessage("Login  Error " + e.Message);
                }
            }
            catch (WebException webex)
            {
                if (clMessage != null)
                    clMessage("Login  Error " + webex.Message);
                global::Reports.Logs.LogWriter.Log(webex);
            }
        }

        /// <summary>
        /// Ends the session: posts a LogoutRequest with the session token to the station's logout
        /// address and reports the LogoutResponse.
        /// </summary>
        public void Logout()
        {
            // Needs nLogin from a successful GetLogin, since its token becomes the bearer header.
            var client = new HttpClient();
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + nLogin.token);
            var jsonStr = new StringContent(JsonConvert.SerializeObject(new LogoutRequest { memberCode = _MemberId, loginId = _UserId }), Encoding.UTF8, "application/json");
            HttpResponseMessage response = client.PostAsync(_logouturl, jsonStr).Result;
            // Parses the body whatever the status code; nothing here is wrapped in try, so send or
            // parse failures reach the caller.
            LogoutResponse res = JsonConvert.DeserializeObject<LogoutResponse>(response.Content.ReadAsStringAsync().Result);
            // IsLogin is cleared once a reply is parsed, whatever res.code says.
            IsLogin = false;
            if (clMessage != null)
                clMessage("Logout " + res.code + " Status : = " + res.status + " Description : " + GetErrorDiscription(res.code));
        }

    }

}
