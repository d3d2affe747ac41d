/*
 * Defines the objects serialized with Newtonsoft.Json for a login/logout exchange and for batched
 * weekly holding reports, plus two extension helpers. The login password is stored as given and
 * encrypted only when it is read, so serialization emits the encrypted form. Each batch keeps its
 * records in an int-keyed dictionary, and a non-serialized list view exposes them. Report headers
 * read the shared hold.Version each time they are serialized. The quantity fields keep their exact
 * values but return them rounded to three places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Reports.Data
{
    public partial class holding
    {
        public delegate void ClassMessage(string message);
    }

    public class LoginRequest
    {
        private string _password;
        public string memberCode { get; set; }
        public string loginId { get; set; }

        /// <summary>
        /// The getter uses hold.Exchg and hold.key at the time of each read, not when the value is
        /// set, so each read re-runs the encryption. "B" and "M" pick their own methods, and any
        /// other value falls back to Encrypt, which takes the key first.
        /// </summary>
        public string password
        {
            get
            {
                if (hold.Exchg == "B")
                {
                    return hold.AesOperation.AES256Encrypt(_password, hold.key);
                }
                if (hold.Exchg == "M")
                {
                    return hold.AesOperation.Encrypt_AES256(_password, hold.key);
                }
                return hold.AesOperation.Encrypt(hold.key, _password);
            }
            set
            {
                _password = value;
            }
        }
    }

    public class LoginResponce
    {
        public string memberCode { get; set; }
        public string loginId { get; set; }
        public string token { get; set; }
        public string status { get; set; }
        public string code { get; set; }
    }

    public class LogoutResponse
    {
        public string status { get; set; }
        public string code { get; set; }
    }

    public class LogoutRequest
    {
        public string memberCode { get; set; }
        public string loginId { get; set; }
    }

    public class Memberdata_batch
    {
        public Memberdata_batch()
        {
            HN = new Dictionary<int, Memberdata>();
        }
        public int batch { get; set; }
        public Dictionary<int, Memberdata> HN { get; set; }
        /// <summary>
        /// LHN builds a new list from HN.Values on each access, so adding to it leaves HN
        /// unchanged. JsonIgnore keeps the records from being written twice.
        /// </summary>
        [JsonIgnore]
        public List<Memberdata> LHN => HN.Values.ToList();
    }

    public class Memberdata
    {
        public Memberdata()
        {
            holdingData = new List<Holdingdata>();
        }
        public string memberPan { get; set; }
        public string lastWeekDay { get; set; }
        public string weekDay { get; set; }
        /// <summary>
        /// Read on each serialization, so every header carries the hold.Version current at that
        /// moment.
        /// </summary>
        public double versionNo => Convert.ToDouble(hold.Version);
        public List<Holdingdata> holdingData { get; set; }
    }

    public class Holdingdata
    {
        public string recId { get;  set; }
        public string dmat { get; set; }
        public string accountType { get; set; }
        public string ucc { get; set; }
        public string clientName { get; set; }
        public string pan { get; set; }
        public string isin { get; set; }
        public string securityType { get; set; }

        /// <summary>
        /// The backing field keeps full precision and only the getter rounds. Math.Round on a
        /// decimal rounds half to even by default, so 1.2345 reads as 1.234 and 1.2355 reads as
        /// 1.236.
        /// </summary>
        private decimal _totalPldgQty;
        public decimal totalPldgQty { get { return Math.Round(_totalPldgQty, 3); } set { _totalPldgQty = value; } }
        private decimal _freeBalQty;
        public decimal freeBalQty { get { return Math.Round(_freeBalQty, 3); } set { _freeBalQty = value; } }
        private decimal _totalQty;
        public decimal totalQty { get { return Math.Round(_totalQty, 3); } set { _totalQty = value; } }
        public string action { get;  set; }
    }

    public class Holdingdata_nill_batch
    {
        public Holdingdata_nill_batch()
        {
            HN = new Dictionary<int, Holdingdata_nill>();
        }
        public int batch { get; set; }
        public Dictionary<int, Holdingdata_nill> HN { get; set; }
        [JsonIgnore]
        public List<Holdingdata_nill> LHN => HN.Values.ToList();
    }


    public class Holdingdata_nill
    {
        public Holdingdata_nill()
        {
            holdingData=new List<Holdingdatanill>();
        }
        public string memberPan { get; set; }
        public string lastWeekDay { get; set; }
        public string weekDay { get; set; }
        /// <summary>
        /// Like Memberdata.versionNo, this converts hold.Version on every read.
        /// </summary>
        public double versionNo => Convert.ToDouble(hold.Version);
        public List<Holdingdatanill> holdingData { get; set; }
    }

    public class Holdingdatanill
    {
        public string recId { get; set; }
        public string ucc { get; set; }
        public string cpan { get; set; }
    }

    public class ErrorStatus
    {
        public string errorno { get; set; }
        public string ErrMessage { get; set; }
    }

    public class ConnctError
    {
        public string hdrCode { get; set; }
        public string hrdStatus { get; set; }
    }
    
    public class Statusupdate
    {
        public string STATUS_CODE { get; set; }
        public string ACKID { get; set; }
        public string HDRCODE { get; set; }
        public string HDRSTATUS { get; set; }
        public string STATUS { get; set; }
        public string rect { get; set; }
        public string EXCH { get; set; }
        public string recid { get; set; }
        public string holddate { get; set; }
    }

    public static class week
    {
        /// <summary>
        /// Steps back one day at a time until the day matches the current thread culture's
        /// FirstDayOfWeek, which takes at most six steps and keeps the time of day. For a Wednesday
        /// under a Sunday-first culture it returns the Sunday three days earlier, and a date
        /// already on that day comes back unchanged.
        /// </summary>
        public static DateTime FirstDateInWeek(this DateTime dt)
        {
            while (dt.DayOfWeek != System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                dt = dt.AddDays(-1d);

            return dt;
        }

        /// <summary>
        /// Joins the items with '~', so {"a","b"} gives "a~b" and an empty array gives "".
        /// </summary>
        public static string StrArToString(this string[] array)
        {
            StringBuilder str_arr = new StringBuilder();
            foreach (var item in array)
            {
                // The separator is skipped while the builder is still empty, not only for the
                // first item, so {"", "a"} gives "a" rather than "~a".
                if (str_arr.ToString() == string.Empty)
                {
                    str_arr.Append(item);
                }
                else
                {
                    str_arr.Append('~');
                    str_arr.Append(item);
                }

            }
            return str_arr.ToString();
        }

    }
}
