/*
 * Loads one station's exchange upload settings from an Oracle table and builds login credentials
 * from them. Each constructor first reads the row keyed by the station code passed in as exch,
 * copying credentials and endpoint URLs into private fields and the version, batch size,
 * encryption key and member PAN into hold. Only then does it fill a LoginRequest from those
 * fields, so the lookup has to finish first. The rest of the class exposes this state through
 * plain get/set properties.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;

using Oracle.ManagedDataAccess.Client;

namespace Reports.Data
{
    public partial class holding
    {
        private bool _IsLogin;
        private string _MemberId;
        private string _UserId;
        private string _Password;
        private string _memberpan;
        private string _loginurl;
        private string _logouturl;
        private string _holdingurl;
        private string _nilholdingurl;
        private string _cashncashurl;
        private string _eodbankurl;
        private string _AccessToken;
        private string _Exchange;
        private LoginResponce _nLogin;
        private LoginRequest _rlogin;
        private OracleCommand _cmd;
        private OracleConnection _con;
        List<Statusupdate> ls;
        private void getData(String stncode)
 {
            // Doubling each single quote keeps the station code inside the SQL literal; a null
            // code becomes an empty string, so it matches no station rather than failing here.
            // Only the first matching row is read.
            // Disposing the reader closes its connection.
            using (OracleDataReader rdr = Dal.GetReader("select * from holdingpara where stn_code='" + (stncode ?? "").Replace("'", "''") + "'"))
            {
                // When no row matches, every field stays null and hold keeps whatever values it
                // already had, so the LoginRequest built afterwards carries null credentials.
                if (rdr.Read())
                {
                    _MemberId = rdr["member_id"].ToString();
                    _UserId = rdr["login_id"].ToString();
                    _Password = rdr["Password"].ToString();
                    _memberpan = rdr["memberpan"].ToString();
                    _loginurl = rdr["login"].ToString();
                    _holdingurl = rdr["HOLDINGUPLOAD"].ToString();
                    _nilholdingurl = rdr["NILUPLOAD"].ToString();
                    _logouturl = rdr["logout"].ToString();
                    hold.Version = rdr["Version"].ToString();
                    // BATCHSIZE must hold an integer string. A database null turns into an empty
                    // string, and Convert.ToInt32 then throws FormatException, which escapes the
                    // constructor.
                    hold.batchsize = Convert.ToInt32(rdr["BATCHSIZE"].ToString());
                    hold.key = rdr["ENCRYPTKEY"].ToString();
                    hold.Mempan = _memberpan;
                }
            }



        }

        /// <summary>
        /// Does the same lookup as getData but against Weeklypara. That table also supplies the
        /// cash and EOD bank balance upload URLs and has no nil-upload URL, so nilholdingurl stays
        /// null on this path.
        /// </summary>
        private void getDatanew(String stncode)
        {
            using (OracleDataReader rdr = Dal.GetReader("select * from Weeklypara where stn_code='" + (stncode ?? "").Replace("'", "''") + "'"))
            {
                if (rdr.Read())
                {
                    _MemberId = rdr["member_id"].ToString();
                    _UserId = rdr["login_id"].ToString();
                    _Password = rdr["Password"].ToString();
                    _memberpan = rdr["memberpan"].ToString();
                    _loginurl = rdr["login"].ToString();
                    _holdingurl = rdr["HOLDINGUPLOAD"].ToString();
                    _cashncashurl = rdr["CASHUPLOAD"].ToString();
                    _eodbankurl = rdr["EODBANKBAL"].ToString();
                    _logouturl = rdr["logout"].ToString();
                    hold.Version = rdr["Version"].ToString();
                    hold.batchsize = Convert.ToInt32(rdr["BATCHSIZE"].ToString());
                    hold.key = rdr["ENCRYPTKEY"].ToString();
                    hold.Mempan = _memberpan;
                }
            }



        }

        public holding(String exch)
        {
          
            // This must run before the request is built. The LoginRequest takes the field values
            // as they are at this moment, so later assignments through MemberId, UserId or
            // Password don't reach _rlogin.
            getData(exch);

            _rlogin = new LoginRequest();
            _rlogin.memberCode = _MemberId;
            _rlogin.loginId = _UserId;
            _rlogin.password = _Password;
            _Exchange = exch;
            hold.Exchg = exch;
        }
        /// <summary>
        /// Takes its settings from Weeklypara through getDatanew and otherwise builds the login
        /// request exactly as the one-argument constructor does.
        /// </summary>
        public holding(String exch,string para)
        {
            getDatanew(exch);
            _rlogin = new LoginRequest();
            _rlogin.memberCode = _MemberId;
            _rlogin.loginId = _UserId;
            _rlogin.password = _Password;
            _Exchange = exch;
            hold.Exchg = exch;
        }


        public bool IsLogin
        {
            get { return _IsLogin; }
            set { _IsLogin = value; }
        }
        public LoginResponce nLogin
        {
            get { return _nLogin; }
            set { _nLogin = value; }
        }

        public string MemberId
        {
            get { return _MemberId; }
            set { _MemberId = value; }
        }
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        /// <summary>
        /// Setting this after construction replaces only the field; the LoginRequest already built
        /// keeps the password read from the table.
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        public string Loginurl
        {
            get { return _loginurl; }
            set { _loginurl = value; }
        }
        public string logouturl
        {
            get { return _logouturl; }
            set { _logouturl = value; }
        }
        public string holdingurl
        {
            get { return _holdingurl; }
            set { _holdingurl = value; }
        }
        public string nilholdingurl
        {
            get { return _nilholdingurl; }
            set { _nilholdingurl = value; }
        }
        public string AccessToken
        {
            get { return _AccessToken; }
            set { _AccessToken = value; }
        }

        public string memberpan
        {
            get { return _memberpan; }
            set { _memberpan = value; }
        }
        public string Exchange
        {
            get { return _Exchange; }
            set { _Exchange = value; }
        }
      

        public event ClassMessage clMessage;

    }

}
