/*
 * Sends the logged-in user's batched holding or nil-holding records to the exchange one record at
 * a time, and turns each accepted reply into per-record status rows written through updateData.
 * The live upload and the replay of saved replies both end in Statusupdates, which shares the
 * status list ls between calls and refills it per reply. A single call uploads only one of the two
 * record sets, preferring the nil set hn1 when it has entries.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;

namespace Reports.Data
{
    public partial class holding
    {
        public void uploaddata()
        {
            if (IsLogin)
            {
                string Response = "";
                dynamic resp;


                // The nil set wins, so hs1 is sent only when hn1 is null or empty; a later call is
                // needed for the other set.
                if (hold.hn1 != null && hold.hn1.Count > 0)
                {
                    // The accepted-reply list is rebuilt on each upload, so it holds only this
                    // run's replies.
                    hold.hnr1 = new List<dynamic>();

                    foreach (Holdingdata_nill_batch itemlist in hold.hn1.Values)
                    {
                        foreach (Holdingdata_nill item in itemlist.HN.Values)
                        {
                            try
                            {

                                // The reply key can arrive as "hdrCode " with a trailing space;
                                // removing the space lets resp.hdrCode bind below.
                                Response = Uploadrecords("NILL", JsonConvert.SerializeObject(item)).Replace("hdrCode ", "hdrCode");
                                // An "Error" reply stops the whole upload, so the records after
                                // this one, in this batch and in later batches, are not sent.
                                if (Response == "Error")
                                {
                                    return;
                                }
                                resp = JsonConvert.DeserializeObject(Response);

                                // Statuses are written and the reply is kept only when both an
                                // acknowledgement id and a header code came back; the message
                                // below is shown either way.
                                if (resp.ackId.Value != null && resp.ackId.Value != string.Empty && GetString(resp.hdrCode) != null && GetString(resp.hdrCode) != string.Empty)
                                {
                                    // Record type "3" marks nil-holding rows, matching the "NILL"
                                    // tag given to Uploadrecords.
                                    Statusupdates(resp, Exchange, "3", ref ls);
                                    hold.hnr1.Add(resp);
                                }
                                if (clMessage != null) clMessage("Upload Message : " + GetString(resp.hdrCode) + " Status : = " + GetString(resp.hdrStatus) + " Description : " + GetErrorDiscription(GetString(resp.hdrCode)));
                            }
                            catch (Exception ex)
                            {
                                if (clMessage != null) clMessage("Upload Message :" + ex.Message);
                                Logs.LogWriter.Log(ex);
                            }
                        }
                    }
                }
                else if (hold.hs1 != null && hold.hs1.Count > 0)
                {
                    hold.hsr1 = new List<dynamic>();

                    foreach (Memberdata_batch itemlist in hold.hs1.Values)
                    {
                        foreach (Memberdata item in itemlist.HN.Values)
                        {
                            try
                            {

                                Response = Uploadrecords("HOLD", JsonConvert.SerializeObject(item)).Replace("hdrCode ", "hdrCode");
                                if (Response == "Error")
                                {
                                    return;
                                }
                                resp = JsonConvert.DeserializeObject(Response);

                                if (resp.ackId.Value != null && resp.ackId.Value != string.Empty && GetString(resp.hdrCode) != null && GetString(resp.hdrCode) != string.Empty)
                                {
                                    // Record type "1" marks holding rows, matching the "HOLD" tag.
                                    Statusupdates(resp, Exchange, "1", ref ls);
                                    hold.hsr1.Add(resp);
                                }
                                if (clMessage != null) clMessage("Upload Message : " + GetString(resp.hdrCode) + " Status : = " + GetString(resp.hdrStatus) + " Description : " + GetErrorDiscription(GetString(resp.hdrCode)));
                            }
                            catch (Exception ex)
                            {
                                if (clMessage != null) clMessage("Upload Message : " + ex.Message);
                                Logs.LogWriter.Log(ex);

                            }
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Writes the per-record statuses of one exchange reply to sebi_benholding_API, for the
        /// exchange and record type given.
        /// </summary>
        private static void Statusupdates(dynamic resp, string exch, string rect, ref List<Statusupdate> ls)
        {
            string hdrcode = GetString(resp.hdrCode);
            // The header code may hold several codes joined by '~'; rows are written only if one
            // part is exactly 601 or 603, so "601~605" qualifies and "6010" does not.
            if (hdrcode.Split('~').Contains("601") || hdrcode.Split('~').Contains("603"))
            {
                // Reusing and clearing the list keeps rows from an earlier reply from being
                // written again.
                if (ls == null) { ls = new List<Statusupdate>(); }
                else { ls.Clear(); }

                int cnt = 0;

                foreach (var lst in resp.holdingData)
                {
                    // Rows are flushed in chunks of 50000 to bound the list's size; the counter
                    // counts only added rows.
                    if (cnt == 50000) { updateData(ref ls); ls.Clear(); cnt = 0; }

                    // Entries without a record id are skipped and do not count toward the chunk.
                    if (lst.recId.Value != null && lst.recId.Value != string.Empty)
                    {
                        Statusupdate s = new Statusupdate();
                        s.STATUS_CODE = GetString(lst.code);
                        s.ACKID = resp.ackId.Value;
                        s.HDRCODE = GetString(resp.hdrCode);
                        s.HDRSTATUS = resp.hdrStatus.Value;
                        s.STATUS = lst.status.Value;
                        s.EXCH = exch;
                        s.rect = rect;
                        s.recid = lst.recId.Value;
                        // The reply date in day-month-year digits is rewritten with a three-letter
                        // English month name; a date in any other form makes ParseExact throw.
                        s.holddate = (DateTime.ParseExact(resp.weekDay.Value, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture)).ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                        ls.Add(s);
                        ++cnt;
                    }
                }
                // Writes the rows left after the last full chunk.
                updateData(ref ls);
            }
        }

        /// <summary>
        /// Applies the replies that Uploadrecords saved (a file in a folder named HOLD_exch_... or
        /// NILL_exch_...) to the statuses, as uploaddata() does for a live reply; any other file throws.
        /// </summary>
        public static void uploaddata(string file)
        {
            // The folder name gives the record kind in its first part and the exchange in its
            // second, so a folder named HOLD_X_1 yields exchange X and record type "1".
            string[] name = Path.GetFileName(Path.GetDirectoryName(file)).Split('_');
            if (name.Length < 3 || (name[0] != "HOLD" && name[0] != "NILL"))
            {
                throw new ArgumentException("Not a saved exchange reply: " + file);
            }
            // The file holds the replies of every batch sent that second, each written twice; all
            // are applied in order, and a repeated reply only writes the same statuses again.
            JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(file)));
            // Lets the reader step through the concatenated top-level JSON objects one after
            // another instead of stopping after the first.
            reader.SupportMultipleContent = true;
            List<Statusupdate> ls = null;
            while (reader.Read())
            {
                // Read has moved to the start of the next object, and JObject.Load consumes it
                // through its end.
                dynamic resp = JObject.Load(reader);
                Statusupdates(resp, name[1], name[0] == "HOLD" ? "1" : "3", ref ls);
            }
        }
    }
}
