/*
 * Plain data holders for the weekly inspection uploads. A batch keys its members by int in HN;
 * each member has memberPan, lastWeekDay, weekDay and a list of holdings, and each holding keeps
 * every field as text. The mcx classes have the same shape, with nameOfSecOrCommodity in place of
 * nameOfCommodity and an extra action field. BankData keeps bank balance rows as a list of
 * name-to-value dictionaries. The HN dictionaries and holding lists start empty rather than null,
 * so a reader can add to them at once.
 */
using System.Collections.Generic;

namespace reports.InsData
{
    /// <summary>
    /// The weekly inspection files of frmUploadFiles: holdings keep the quantities as the CSV
    /// gives them.
    /// </summary>
    public class Memberdata_batch
    {
        public int batch { get; set; }
        public Dictionary<int, Memberdata> HN { get; set; } = new Dictionary<int, Memberdata>();
    }

    public class Memberdata
    {
        public string memberPan { get; set; }
        public string lastWeekDay { get; set; }
        public string weekDay { get; set; }
        public List<Holdingdata> holdingData { get; set; } = new List<Holdingdata>();
    }

    public class Holdingdata
    {
        public string recId { get; set; }
        public string dmat { get; set; }
        public string accountType { get; set; }
        public string ucc { get; set; }
        public string clientName { get; set; }
        public string pan { get; set; }
        public string isin { get; set; }
        public string securityType { get; set; }
        public string nameOfCommodity { get; set; }
        public string unitType { get; set; }
        /// <summary>
        /// The quantities are strings, so any sum or comparison has to parse them first, and an
        /// empty or non-numeric value will not parse as a number.
        /// </summary>
        public string totalPldgQty { get; set; }
        public string freeBalQty { get; set; }
        public string totalQty { get; set; }
    }

    public class Memberdata_batchmcx
    {
        public int batch { get; set; }
        public Dictionary<int, Memberdatamcx> HN { get; set; } = new Dictionary<int, Memberdatamcx>();
    }

    public class Memberdatamcx
    {
        public string memberPan { get; set; }
        public string lastWeekDay { get; set; }
        public string weekDay { get; set; }
        public List<Holdingdatamcx> holdingData { get; set; } = new List<Holdingdatamcx>();
    }

    public class Holdingdatamcx
    {
        public string recId { get; set; }
        public string dmat { get; set; }
        public string accountType { get; set; }
        public string ucc { get; set; }
        public string clientName { get; set; }
        public string pan { get; set; }
        public string isin { get; set; }
        public string securityType { get; set; }
        public string nameOfSecOrCommodity { get; set; }
        public string unitType { get; set; }
        public string totalPldgQty { get; set; }
        public string freeBalQty { get; set; }
        public string totalQty { get; set; }
        public string action { get; set; }
    }

    public class BankData
    {
        /// <summary>
        /// Unlike the collections above, this list has no initializer and stays null until it is
        /// assigned.
        /// </summary>
        public List<Dictionary<string, string>> BankBalanceData { get; set; }
    }
}
