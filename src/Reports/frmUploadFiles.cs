/*
 * A form that prepares and sends weekly files to upload endpoints. Load ensures the WEEKLYPARA
 * table exists, binds its stations to the exchange combo and creates the output folder. Login
 * creates the holding session hl. Select File turns a CSV into gzip files: the holding loaders
 * fill the static dictionaries hold.hs2 or hold.hs3, which Convertfileshs or Convertfileshsmcx
 * then write out, while the bank loaders write their own file. Upload posts a chosen file to the
 * URL from hl.Geturl, picking the sender from the file-type digit and the station code, and saves
 * or lists the reply. Load must run before the other handlers, because it sets _path and the
 * station codes.
 */
using Newtonsoft.Json;
using reports.InsData;
using Reports.Data;
using Reports.Logs;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Memberdata_batch = reports.InsData.Memberdata_batch;
using Memberdata = reports.InsData.Memberdata;
using Holdingdata = reports.InsData.Holdingdata;

namespace Reports.Reports
{
    public partial class frmUploadFiles : Form
    {
        /// <summary>
        /// Set to the invariant culture in the constructor; the parsing in this form passes
        /// CultureInfo.InvariantCulture directly.
        /// </summary>
        protected CultureInfo provider;
        /// <summary>
        /// Session object created by GetLogin. Logout and every upload method read its token,
        /// member code and login id, so it must exist before any of them runs.
        /// </summary>
        holding hl;
        /// <summary>
        /// Connection-settings dialog shown by the constructor while no DBIP setting exists;
        /// Fc_FormClosing reads its Valid flag.
        /// </summary>
        Formconfig fc;
        /// <summary>
        /// Station code of the selected exchange, for example "N", "B" or "M". It is passed to the
        /// holding session at login and decides which controls are visible.
        /// </summary>
        private string exch;

        /// <summary>
        /// Output folder, "&lt;executable folder&gt;\output" once Load has run. All converted files
        /// and reply files are written here, and the file dialogs open in it.
        /// </summary>
        string _path;
        /// <summary>
        /// Cleared while the DBIP setting is missing, and set again when the config dialog closes
        /// reporting Valid.
        /// </summary>
        private Boolean validip = true;
        public frmUploadFiles(string param)
        {
            // Controls must exist before the constructor shows any dialog or message box.
            InitializeComponent();
            this.provider = CultureInfo.InvariantCulture;
            // An empty parameter leaves the Variables fields untouched and only writes a log line.
            if (param != string.Empty)
            {
                // The parameter is '^'-separated, with at least two parts: "DB^PW" gives pr[0]
                // "DB" and pr[1] "PW".
                string[] pr = param.Split('^');
                string Ky = string.Empty;
                // A second part of exactly "CLOUD" switches to licence mode, where the database
                // and password come from a remote request instead of the parameter.
                if (pr[1] == "CLOUD")
                {
                    Dal.AddAppSettingsadd("LICNO", "");
                    // An empty LICNO setting sends the user to a prompt; InputBox returns an empty
                    // string on Cancel, which skips the request below.
                    string Licno = ConfigurationManager.AppSettings["LICNO"];
                    if (Licno == "")
                    {
                        Licno = Microsoft.VisualBasic.Interaction.InputBox("Enter Licence  No.", "Licence Confirmation", "", 100, 100);
                    }
                    if (Licno != "")
                    {
                        try
                        {
                            // The licence number is appended to the request string. The licence is
                            // stored in the settings only after SendRequest returns without
                            // throwing; a failed request is shown and leaves Ky empty.
                            Ky = Dal.SendRequest("4.05$$$GetPasswordAndValidDate$BACKOFF$" + Licno);
                            Dal.AddAppSettings("LICNO", Licno);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    // Ky must hold at least one '$' here: a reply "DB$PW" gives Database "DB" and
                    // Password "PW"; any further '$'-separated parts are ignored.
                    Variables.Database = Ky.Split('$')[0];
                    Variables.Password = Ky.Split('$')[1];
                }
                else
                {
                    // Outside licence mode the first two parameter parts are used as they stand.
                    Variables.Database = pr[0];
                    Variables.Password = pr[1];
                }
                // The dialog is modal, so the constructor waits until the user closes it;
                // Fc_FormClosing then decides whether validip goes back to true.
                if (!ConfigurationManager.AppSettings.AllKeys.Contains("DBIP") || ConfigurationManager.AppSettings["DBIP"] == string.Empty)
                {

                    validip = false;
                    fc = new Formconfig();
                    fc.FormClosing += Fc_FormClosing;
                    fc.ShowDialog();
                }
                // The setting is read again after the dialog, and a second dialog is shown if the
                // user closed the first without storing an address.
                Variables.dbip = ConfigurationManager.AppSettings["DBIP"];
                if (Variables.dbip == null || Variables.dbip == string.Empty)
                {
                    validip = false;
                    fc = new Formconfig();
                    fc.FormClosing += Fc_FormClosing;
                    fc.ShowDialog();
                }
                // Read again so the values stored by either dialog are picked up. PORT is read
                // without a check and may be null.
                Variables.dbip = ConfigurationManager.AppSettings["DBIP"];
                Variables.port = ConfigurationManager.AppSettings["PORT"];

            }

            else
                LogWriter.WriteLog("PARAMETER NOT FOUND");
        }

        /// <summary>
        /// Closing handler of the config dialog; a dialog closed without Valid leaves validip
        /// false.
        /// </summary>
        private void Fc_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fc != null && fc.Valid)
            {
                validip = true;
            }
        }

        /// <summary>
        /// After binding, SelectedValue is the stn_code column. While it is null, exch keeps its
        /// previous value.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbexch.SelectedValue != null)
            {
                exch = cmbexch.SelectedValue.ToString();
            }
            // Station "B" has no conversion cases in button4_Click; its files are uploaded as they
            // are. For that reason the path label, text box and Select File button are hidden.
            if (exch == "B")
            {
                label2.Visible = false;
                txtpath.Visible = false;
                button4.Visible = false;
            }
            else
            {
                label2.Visible = true;
                txtpath.Visible = true;
                button4.Visible = true;
            }
        }

        /// <summary>
        /// Opens the upload configuration dialog modally. The local fc hides the field of the same
        /// name, so the DBIP dialog reference is not changed.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            frmuploadConfig fc = new frmuploadConfig();
            fc.ShowDialog();
        }
        private void button2_Click(object sender, EventArgs e)
        {
            // Login needs a bound exchange; the wait cursor covers the synchronous GetLogin call.
            if (cmbexch.SelectedValue != null)
            {
                
                Cursor.Current = Cursors.WaitCursor;
                GetLogin();
                Cursor.Current = Cursors.Default;
            }
            else
                MessageBox.Show("Select Exchange");
        }
        /// <summary>
        /// Each call builds a new session for the current exch and subscribes Hl_clMessage, so that
        /// its messages reach the list box.
        /// </summary>
        private void GetLogin()
        {
            try
            {
               
                hl = new holding(exch,"");
                hl.clMessage += Hl_clMessage;
                hl.GetLogin();
                // After a successful login, Login and the exchange combo are disabled, which fixes
                // exch for the session until Logout enables them again. A failed login keeps
                // Upload disabled.
                if (hl.IsLogin)
                {
                    button3.Enabled = true;
                    button2.Enabled = false;
                    cmbexch.Enabled = false;
                }
                else
                    button3.Enabled = false;
            }
            catch (Exception ex)
            {
                // An exception leaves every button as it was.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Restores the pre-login state: Login and the exchange combo are enabled, Upload is
        /// disabled. Before the first login hl is null, and the exception from the call is shown by
        /// the catch.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            try
            {
                hl.Logout();
                button2.Enabled = true;
                cmbexch.Enabled = true;
                button3.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Handler for the session's clMessage event. Null or empty messages are dropped.
        /// </summary>
        private void Hl_clMessage(string message)
        {
            if (message != null && message != string.Empty)
            {
                // Invoke runs the add on the list box's UI thread and waits for it, so the event
                // may be raised from any thread.
                this.listBox1.Invoke(new Action(() => {
                    listBox1.Items.Add(message);
                }));
            }
        }

        /// <summary>
        /// Adds a non-empty status line to the list through the form's Invoke. The handlers in this
        /// form call it on the UI thread, where Invoke runs the delegate directly.
        /// </summary>
        private void lbmsg(string Mes)
        {
            if ((Mes != null && Mes != string.Empty) )
            {
                this.Invoke(new MethodInvoker(() => {
                    listBox1.Items.Add(Mes);
                        
                }));
            }

        }

        private void frmUploadFiles_Load(object sender, EventArgs e)
        {
            // First run only: the table is created and seeded once, and later loads skip this
            // block because the lookup finds WEEKLYPARA.
            if (!Dal.Exist("select table_name from user_tables where table_name='WEEKLYPARA' "))
            {
                Dal.Excuteddl("create table weeklypara(stn_code varchar2(1),stn_name varchar2(50),member_id varchar2(10),login_id varchar2(16),password varchar2(50),login varchar2(100),holdingupload varchar2(100),cashupload varchar2(100),eodbankbal varchar2(100),logout varchar2(100),memberpan varchar2(11),encryptkey varchar2(350),batchsize number(12,0),version varchar2(5))");
                // Copies each station from stnmast that has no row yet, so a station is never
                // added twice.
                Dal.Excutecomd(@"insert into WEEKLYPARA(stn_code, stn_name, member_id) select stn_code, stn_name, memberid  from stnmast s where not EXISTS(select stn_code from WEEKLYPARA h where h.stn_code = s.stn_code)");
                // Refreshes member_id from stnmast for every row by station code.
                Dal.Excutecomd(@"update WEEKLYPARA h set h.member_id=(select a.memberid from stnmast a where a.stn_code = h.stn_code)");
                // Only the "N" row gets endpoint URLs, version "1.0" and batch size 0; the other
                // rows keep nulls in these columns.
                Dal.Excutecomd(@"update WEEKLYPARA set  login = 'https://www.devconnect2nse.com/inspectionapi/login', HOLDINGUPLOAD = 'https://www.devconnect2nse.com/inspectionapi/tradingHoldingUpload/', CASHUPLOAD = 'https://www.devconnect2nse.com/inspectionapi/tradingCashAndCashEquivalentUpload/', EODBANKBAL = 'https://www.devconnect2nse.com/inspectionapi/tradingEodBalanceUpload/', logout = 'https://www.devconnect2nse.com/inspectionapi/logout',Version='1.0',BATCHSIZE='0'  where STN_CODE='N'");
                Dal.Excutecomd(@"commit");
            }    
            
            // Upload stays disabled until a login succeeds; see GetLogin and the loaders.
            button3.Enabled = false;
            // Every WEEKLYPARA row becomes one exchange entry: stn_name is shown and stn_code is
            // the value.
            DataTable dt = Dal.getTable("select stn_code, stn_name from  weeklypara");
            cmbexch.DataSource = dt;
            cmbexch.DisplayMember = "stn_name";
            cmbexch.ValueMember = "stn_code";

            // Set after binding: binding raises SelectedIndexChanged, which overwrites exch.
            exch = "N";
            cmbexch.SelectedValue = exch;
            // The output folder sits beside the executable, not in the working directory.
            _path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!Directory.Exists(_path + "\\output"))
            {
                Directory.CreateDirectory(_path + "\\output");

            }
            _path = _path + "\\output";          

        }
        /// <summary>
        /// Returns the UTF-8 bytes of the string in gzip format. The inner using closes the
        /// GZipStream before ToArray, which writes its final block and trailer; reading the memory
        /// stream earlier would give an incomplete archive.
        /// </summary>
        public byte[] Zip(string inputStr)
        {
            byte[] inputArr = Encoding.UTF8.GetBytes(inputStr);
            byte[] bytes;
            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    using (var zipStream = new System.IO.Compression.GZipStream(memStream, System.IO.Compression.CompressionMode.Compress))
                    {
                        zipStream.Write(inputArr, 0, inputArr.Length);
                    }

                    bytes = memStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return bytes;
        }
        /// <summary>
        /// Reverse of Zip: gunzips the bytes and decodes them as UTF-8. Input that is not gzip
        /// makes the GZipStream throw.
        /// </summary>
        public static string Unzip(byte[] bytes)
        {
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                using (var gs = new System.IO.Compression.GZipStream(msi, System.IO.Compression.CompressionMode.Decompress))
                    gs.CopyTo(mso);

                return Encoding.UTF8.GetString(mso.ToArray());
            }
        }

        /// <summary>
        /// Writes the groups that LoadRecords left in hold.hs2, so it must run right after a
        /// successful LoadRecords. Each Memberdata is serialized to JSON, gzipped and written to
        /// the output folder.
        /// </summary>
        void Convertfileshs()
        {
            // The batch number counts outer entries (one per weekDay), not HN keys: two weekDay
            // groups give suffixes "_01" and "_02".
            int batch = 1;
            foreach (Memberdata_batch mbd  in hold.hs2.Values )
            {

                foreach (Memberdata hn in mbd.HN.Values)
                {
                    // Name pattern: upper-case memberPan, "_HS_", lastWeekDay with the dashes
                    // removed ("dd-MM-yyyy" becomes "ddMMyyyy"), then the two-digit batch and
                    // ".txt.gz". File.Create replaces an existing file of the same name. The date
                    // part is what uploadfilebse later reads back as the third '_' field.
                    FileStream fs = System.IO.File.Create(_path + "\\" + hn.memberPan.ToUpper() + "_HS_" + hn.lastWeekDay.Replace("-", "") + "_" + batch.ToString("00") + ".txt.gz");
                    byte[] writedata = Zip(JsonConvert.SerializeObject(hn));
                    fs.Write(writedata, 0, writedata.Length);
                    fs.Close();
                }
                batch += 1;
            }
        }

        /// <summary>
        /// Same as Convertfileshs, for the hold.hs3 groups filled by LoadRecordsmcx.
        /// </summary>
        void Convertfileshsmcx()
        {
            int batch = 1;
            foreach (Memberdata_batchmcx mbd in hold.hs3.Values)
            {

                foreach (Memberdatamcx hn in mbd.HN.Values)
                {
                    FileStream fs = System.IO.File.Create(_path + "\\" + hn.memberPan.ToUpper() + "_HS_" + hn.lastWeekDay.Replace("-", "") + "_" + batch.ToString("00") + ".txt.gz");
                    byte[] writedata = Zip(JsonConvert.SerializeObject(hn));
                    fs.Write(writedata, 0, writedata.Length);
                    fs.Close();
                }
                batch += 1;
            }
        }

        /// <summary>
        /// Select File: converts the chosen CSV into upload files in the output folder, according
        /// to file type and station.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (cmbexch.SelectedValue == null || cmbfiletype.Text == string.Empty)
            {
                MessageBox.Show("Select Filepath , filetype and Exchange");
                return;
            }
            // The dialog result is not checked; a cancelled dialog leaves FileName empty, which
            // the second check below catches.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = _path;
            ofd.ShowDialog();

            txtpath.Text = ofd.FileName;
            if (txtpath.Text == string.Empty || cmbexch.SelectedValue == null || cmbfiletype.Text == string.Empty)
            {

                MessageBox.Show("Select Filepath , filetype and Exchange");
                return;
            }
            // The case key is the leading digit of the file-type text plus the station code:
            // "1-Holding Statment" with station "N" gives "1N". Any key with no case, such as the
            // "B" station, does nothing.
            string typ = string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue);

            switch (typ)
            {
                case "1N":
                    Cursor.Current = Cursors.WaitCursor;
                    // A false return means the loader already reported the problem; conversion is
                    // skipped.
                    if (!LoadRecords(txtpath.Text))
                        break;
                    Convertfileshs();
                    MessageBox.Show("files converted " + txtpath.Text);
                    lbmsg("files converted " + txtpath.Text);
                    Cursor.Current = Cursors.Default;
                    break;
                case "2N":
                    Cursor.Current = Cursors.WaitCursor;
                    // Types 2N and 2M are not parsed. The whole file text is gzipped to "<name
                    // without extension>.gz" in the output folder; for "cash.csv" that gives
                    // "cash.gz".
                    FileStream fs = File.Create(_path + "\\" + Path.GetFileNameWithoutExtension(ofd.FileName) + ".gz");
                    byte[] writedata = Zip(File.ReadAllText(ofd.FileName));
                    fs.Write(writedata, 0, writedata.Length);

                    fs.Close();
                    MessageBox.Show("files converted " + txtpath.Text);
                    lbmsg("files converted " + txtpath.Text);
                    Cursor.Current = Cursors.Default;
                    break;
                case "3N":
                    Cursor.Current = Cursors.WaitCursor;
                    // The bank loaders write their own output file, so no separate conversion step
                    // follows.
                    if (!loadrecordseod(txtpath.Text))
                        break;
                    MessageBox.Show("files converted " + txtpath.Text);
                    lbmsg("files converted " + txtpath.Text);
                    Cursor.Current = Cursors.Default;
                    break;
                case "1M":
                    Cursor.Current = Cursors.WaitCursor;
                    if (!LoadRecordsmcx(txtpath.Text))
                        break;
                    Convertfileshsmcx();
                    MessageBox.Show("files converted " + txtpath.Text);
                    lbmsg("files converted " + txtpath.Text);
                    Cursor.Current = Cursors.Default;
                    break;
                case "2M":
                    Cursor.Current = Cursors.WaitCursor;
                    fs = File.Create(_path + "\\" + Path.GetFileNameWithoutExtension(ofd.FileName) + ".gz");
                    writedata = Zip(File.ReadAllText(ofd.FileName));
                    fs.Write(writedata, 0, writedata.Length);
                    fs.Close();
                    MessageBox.Show("files converted " + txtpath.Text);
                    lbmsg("files converted " + txtpath.Text);
                    Cursor.Current = Cursors.Default;
                    break;
                case "3M":
                    Cursor.Current = Cursors.WaitCursor;
                    if (!loadrecordseodmcx(txtpath.Text))
                        break;
                    MessageBox.Show("files converted " + txtpath.Text);
                    lbmsg("files converted " + txtpath.Text);
                    Cursor.Current = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// False when the file could not be read whole; nothing is then to be converted.
        /// </summary>
        bool LoadRecords(string filename)
        {
            // Any exception while reading or parsing, such as a file name too short for the date
            // slice, is logged, shown and disables Upload.
            try
            {
                string[] allLines = File.ReadAllLines(filename);
                int batch;
                int rcid = 1;
                
                // hold.hs2 is static state shared with Convertfileshs; it is cleared so that only
                // this file's groups are converted.
                if (hold.hs2 == null)
                {
                    hold.hs2 = new Dictionary<string, Memberdata_batch>();
                }   
                else
                {
                    hold.hs2.Clear();
                }
                    
                Memberdata mbd = new Memberdata();

                foreach (string line in allLines)
                {
                    // Quotes are removed before splitting on commas, so a quoted field that
                    // contains a comma adds a field and fails the 14-field check.
                    var values = line.Replace("\"", "").Split(',');
                    // A row whose first field is "Member PAN" in any letter case is treated as a
                    // header row and skipped.
                    if (values[0].ToUpper() != "Member PAN".ToUpper())
                    {
                        // Each data row needs exactly 14 fields: member PAN, week day, then the
                        // twelve holding columns.
                        if (values.Length == 14)
                        {
                            // Rows are grouped by the week-day field. Later rows of a group go to
                            // the Memberdata under the highest batch key, which here is always 1.
                            if (hold.hs2.ContainsKey(values[1]))
                            {
                                 batch = hold.hs2[values[1]].HN.Keys.Max();
                                 mbd = hold.hs2[values[1]].HN[batch];
                            }
                            else
                            {
                                 mbd = new Memberdata();
                                // The first row of a group sets its PAN; later rows of the same
                                // group do not change it.
                                mbd.memberPan = values[0].Trim();
                                // The date comes from the file name, not from the rows: characters
                                // 15 to 22 of the name without extension must be "ddMMyyyy", and
                                // they are stored as "dd-MM-yyyy". A name shorter than 22
                                // characters throws into the catch.
                                mbd.lastWeekDay = DateTime.ParseExact(Path.GetFileNameWithoutExtension(filename).Substring(14, 8), "ddMMyyyy", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy");
                                mbd.weekDay = values[1];
                                Memberdata_batch mb = new Memberdata_batch();
                                mb.batch = 1;
                                mb.HN.Add(mb.batch, mbd);
                                hold.hs2.Add(mbd.weekDay, mb);
                            }
                            Holdingdata hgd = new Holdingdata();
                            hgd.dmat = values[2].Trim();
                            hgd.accountType = values[3].Trim();
                            hgd.ucc = values[4].Trim();
                            hgd.clientName = values[5].Trim();
                            hgd.pan = values[6].Trim();
                            hgd.isin = values[7].Trim();
                            hgd.securityType = values[8].Trim();
                            hgd.nameOfCommodity = values[9].Trim();
                            hgd.unitType = values[10].Trim();
                            hgd.totalPldgQty = values[11].Trim();
                            hgd.freeBalQty = values[12].Trim();
                            hgd.totalQty = values[13].Trim();
                            // recId counts over the whole file, not per group: with two groups of
                            // two rows the ids are 1, 2, 3 and 4 in file order.
                            hgd.recId = rcid.ToString();
                            rcid += 1;
                            mbd.holdingData.Add(hgd);
                        }
                        else
                        {
                            // The caller converts nothing of a file that is not read whole.
                            MessageBox.Show("File is not in proper format");
                            // Returns before the end of the file, so hold.hs2 keeps the rows read
                            // so far and the Upload button state is unchanged.
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
                MessageBox.Show(ex.Message);
                button3.Enabled = false;
                return false;
            }
            // Uploading needs a login as well as the file.
            button3.Enabled = hl != null && hl.IsLogin;
            return true;
        }

        /// <summary>
        /// MCX version of LoadRecords. It fills hold.hs3 for Convertfileshsmcx, uses
        /// nameOfSecOrCommodity for column 10 and marks every record with action "A".
        /// </summary>
        bool LoadRecordsmcx(string filename)
        {
            try
            {
                string[] allLines = File.ReadAllLines(filename);
                int batch;
                int rcid = 1;

                // Static state shared with Convertfileshsmcx; it is cleared so that only this file
                // is converted.
                if (hold.hs3 == null)
                {
                    hold.hs3 = new Dictionary<string, Memberdata_batchmcx>();
                }
                else
                {
                    hold.hs3.Clear();
                }

                Memberdatamcx mbd = new Memberdatamcx();

                foreach (string line in allLines)
                {
                    var values = line.Replace("\"", "").Split(',');
                    // Header rows, matched on "Member PAN" in any letter case, are skipped.
                    if (values[0].ToUpper() != "Member PAN".ToUpper())
                    {
                        // Exactly 14 fields are required, the same layout as in LoadRecords.
                        if (values.Length == 14)
                        {
                            if (hold.hs3.ContainsKey(values[1]))
                            {
                                batch = hold.hs3[values[1]].HN.Keys.Max();
                                mbd = hold.hs3[values[1]].HN[batch];
                            }
                            else
                            {
                                mbd = new Memberdatamcx();
                                mbd.memberPan = values[0].Trim();
                                // The date is taken from characters 15 to 22 of the file name,
                                // "ddMMyyyy", and stored as "dd-MM-yyyy".
                                mbd.lastWeekDay = DateTime.ParseExact(Path.GetFileNameWithoutExtension(filename).Substring(14, 8), "ddMMyyyy", CultureInfo.InvariantCulture).ToString("dd-MM-yyyy");
                                mbd.weekDay = values[1];
                                Memberdata_batchmcx mb = new Memberdata_batchmcx();
                                mb.batch = 1;
                                mb.HN.Add(mb.batch, mbd);
                                hold.hs3.Add(mbd.weekDay, mb);
                            }
                            Holdingdatamcx hgd = new Holdingdatamcx();
                            hgd.dmat = values[2].Trim();
                            hgd.accountType = values[3].Trim();
                            hgd.ucc = values[4].Trim();
                            hgd.clientName = values[5].Trim();
                            hgd.pan = values[6].Trim();
                            hgd.isin = values[7].Trim();
                            hgd.securityType = values[8].Trim();
                            hgd.nameOfSecOrCommodity = values[9].Trim();
                            hgd.unitType = values[10].Trim();
                            hgd.totalPldgQty = values[11].Trim();
                            hgd.freeBalQty = values[12].Trim();
                            hgd.totalQty = values[13].Trim();
                            // recId runs over the whole file, starting at 1.
                            hgd.recId = rcid.ToString();
                            hgd.action = "A";
                            rcid += 1;
                            mbd.holdingData.Add(hgd);
                        }
                        else
                        {
                            MessageBox.Show("File is not in proper format");
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
                MessageBox.Show(ex.Message);
                button3.Enabled = false;
                return false;
            }
            // Upload is enabled only if a session is logged in as well.
            button3.Enabled = hl != null && hl.IsLogin;
            return true;
        }
        /// <summary>
        /// Turns a bank-balance CSV into "&lt;name&gt;.txt.gz" in the output folder. The first line
        /// must be the header, and its field names become the keys of every row. Read errors and
        /// duplicate header names throw out of this method, since it has no catch.
        /// </summary>
        bool loadrecordseod(string filename)
        {
            string[] allLines = File.ReadAllLines(filename);
            Boolean firstLine = true;
            BankData bd = new BankData();
            string[] cols = new string[9];
            bd.BankBalanceData = new List<Dictionary<string, string>>();

            foreach (string line in allLines)
            {
                // Only the first line is taken as the header, even if it is a data line.
                if (firstLine)
                {
                    cols = line.Split(',');
                    firstLine = false;
                }
                else
                {
                    
                    // The header and the row must both have nine fields; extra fields in a row are
                    // ignored.
                    if (cols.Length == 9 && line.Split(',').Length >= 9)
                    {
                        Dictionary<string ,string > dd= new Dictionary<string, string>();
                        var values = line.Split(',');
                        // A '.' is removed from the first header name, and quotes from the first
                        // value.
                        dd.Add(cols[0].Replace(".", "").Trim(),values[0].Trim().Replace("\"", ""));
                        dd.Add(cols[1].Trim(), values[1].Trim());
                        dd.Add(cols[2].Trim(), values[2].Trim());
                        // Values 3 to 8 are wrapped in literal quotes, while values 0 to 2 are
                        // left bare; the replace step before writing relies on this difference.
                        dd.Add(cols[3].Trim(), "\"" + values[3].Trim()+ "\"");
                        dd.Add(cols[4].Trim(), "\"" + values[4].Trim() + "\"");
                        dd.Add(cols[5].Trim(), "\"" + values[5].Trim() + "\"");
                        dd.Add(cols[6].Trim(), "\"" + values[6].Trim() + "\"");
                        dd.Add(cols[7].Trim(), "\"" + values[7].Trim() + "\"");
                        dd.Add(cols[8].Trim(), "\"" + values[8].Trim() + "\"");
                        bd.BankBalanceData.Add(dd);
                    }
                    else
                    {
                        // A malformed row stops the whole file: nothing is written and false is
                        // returned.
                        MessageBox.Show("File is not in proper format");
                        return false;
                    }
                }
            }
            
            FileStream fst = File.Create(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + ".txt.gz");
            // The two replaces rewrite the JSON. Serializing escapes the added quotes as \",
            // removing every plain quote leaves the backslash, and each backslash then becomes a
            // quote. {"SrNo":"1","Name":"\"abc\""} thus becomes {SrNo:1,Name:"abc"}: keys are
            // unquoted, the first three values are bare and the last six are quoted. A backslash
            // in the data also turns into a quote.
            byte[] writedata = Zip(JsonConvert.SerializeObject(bd).Replace("\"", "").Replace("\\", "\""));
            fst.Write(writedata, 0, writedata.Length);
            fst.Close();
            return true;
        }
        /// <summary>
        /// MCX version of loadrecordseod. No quotes are added, so after the same replaces every key
        /// and value is bare. The text is written as "&lt;name&gt;.json" and then gzipped to
        /// "&lt;name&gt;.gz"; both files stay in the output folder.
        /// </summary>
        bool loadrecordseodmcx(string filename)
        {
            string[] allLines = File.ReadAllLines(filename);
            Boolean firstLine = true;
            BankData bd = new BankData();
            string[] cols = new string[9];
            bd.BankBalanceData = new List<Dictionary<string, string>>();

            foreach (string line in allLines)
            {
                if (firstLine)
                {
                    cols = line.Split(',');
                    firstLine = false;
                }
                else
                {

                    // The header must have nine fields and each row at least nine; fields past the
                    // ninth are ignored.
                    if (cols.Length == 9 && line.Split(',').Length >= 9)
                    {
                        Dictionary<string, string> dd = new Dictionary<string, string>();
                        var values = line.Split(',');
                        // A '.' is removed from the first header name; values are only trimmed, so
                        // quotes in the source survive as quotes after the replaces.
                        dd.Add(cols[0].Replace(".", "").Trim(), values[0].Trim());
                        dd.Add(cols[1].Trim(), values[1].Trim());
                        dd.Add(cols[2].Trim(), values[2].Trim());
                        dd.Add(cols[3].Trim(), values[3].Trim());
                        dd.Add(cols[4].Trim(), values[4].Trim());
                        dd.Add(cols[5].Trim(), values[5].Trim());
                        dd.Add(cols[6].Trim(), values[6].Trim());
                        dd.Add(cols[7].Trim(), values[7].Trim());
                        dd.Add(cols[8].Trim(), values[8].Trim());
                        bd.BankBalanceData.Add(dd);
                    }
                    else
                    {
                        MessageBox.Show("File is not in proper format");
                        return false;
                    }
                }
            }

            FileStream fst = File.Create(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + ".json");
            // ASCII encoding turns every non-ASCII character into '?'.
            byte[] writedata = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(bd).Replace("\"", "").Replace("\\", "\""));
            fst.Write(writedata, 0, writedata.Length);
            fst.Close();

            FileInfo fi = new FileInfo(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + ".json");
           
            // GetFileNameWithoutExtension drops ".json", so "bank.csv" gives "bank.json" and then
            // "bank.gz".
            FileInfo gz = new FileInfo( _path + "\\" + Path.GetFileNameWithoutExtension(fi.FullName) + ".gz");
            using (FileStream fsgz = fi.OpenRead())
            {
                using (FileStream newfs = gz.Create())
                {
                    using (System.IO.Compression.GZipStream cs = new System.IO.Compression.GZipStream(newfs, System.IO.Compression.CompressionMode.Compress))
                    {
                        try
                        {
                            // A copy error is only written to the console; the method still
                            // returns true, and the .gz file may be incomplete.
                            fsgz.CopyTo(cs);
                        }
                        catch (Exception ioe)
                        {
                            Console.WriteLine(ioe.Message);
                        }
                    }
                }
            }
            return true;
        }


       
       
        private void button5_Click(object sender, EventArgs e)
        {
            
        }
        private void listBox1_DrawItem(object sender,DrawItemEventArgs e)
        {
            // The background and focus rectangle are drawn first, so the text is painted over
            // them.
            e.DrawBackground();
            e.DrawFocusRectangle();
            // An empty list is drawn with index -1: there is no text to draw.
            if (e.Index < 0)
                return;
            // DrawString with a rectangle wraps the text inside e.Bounds, whose height comes from
            // listBox1_MeasureItem.
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(listBox1.Items[e.Index].ToString(), e.Font, brush, e.Bounds);
        }

        private void listBox1_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // With OwnerDrawVariable every item gets its own height: the text is measured wrapped
            // at the list width, so a message that wraps to three lines gets three lines of
            // height. The cast drops any fraction of a pixel.
            e.ItemHeight = (int)e.Graphics.MeasureString(listBox1.Items[e.Index].ToString(), listBox1.Font, listBox1.Width).Height;
        }

        /// <summary>
        /// Upload: sends a file chosen by the user to the URL that the session returns for the
        /// file-type digit. Upload stays disabled until a login succeeds, so hl is set whenever
        /// this runs.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // The file is chosen before the exchange and file type are checked, and the dialog
            // result is not read; after Cancel, FileName is empty.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = _path;
            ofd.ShowDialog();
            if (cmbexch.SelectedValue == null || cmbfiletype.Text == string.Empty)
            {
                MessageBox.Show("Select Filepath , filetype and Exchange");
                return;
            }
            // The inputs stay disabled for the whole synchronous upload and are re-enabled at the
            // end of the method, also when the upload fails.
            button3.Enabled = false;
            cmbfiletype.Enabled = false;
            txtpath.Enabled = false;
            button4.Enabled = false;
            // Same key as in button4_Click, for example "3M". The station picks the sender and the
            // digit picks the URL.
            string typ = string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue);

            try
            {
                switch (typ)
                {
                    // "N" files go through uploadfile, which expects a gzip reply.
                    case "1N":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfile(ofd.FileName, hl.Geturl("1"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;
                    case "2N":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfile(ofd.FileName, hl.Geturl("2"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;
                    case "3N":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfile(ofd.FileName, hl.Geturl("3"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;

                    // "B" files go through uploadfilebse, which reads the date from the file name.
                    case "1B":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfilebse(ofd.FileName, hl.Geturl("1"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;
                    case "2B":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfilebse(ofd.FileName, hl.Geturl("2"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;
                    case "3B":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfilebse(ofd.FileName, hl.Geturl("3"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;


                    // For "M", types 1 and 2 go through uploadfilemcx and type 3 through
                    // uploadfilemcxbank.
                    case "1M":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfilemcx(ofd.FileName, hl.Geturl("1"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;
                    case "2M":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfilemcx(ofd.FileName, hl.Geturl("2"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;
                    case "3M":
                        Cursor.Current = Cursors.WaitCursor;
                        uploadfilemcxbank(ofd.FileName, hl.Geturl("3"), string.Concat(cmbfiletype.Text.Substring(0, 1), cmbexch.SelectedValue));
                        MessageBox.Show("files Uploded" + ofd.FileName);
                        lbmsg("files Uploded" + ofd.FileName);
                        Cursor.Current = Cursors.Default;
                        break;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            button3.Enabled = true;
            cmbfiletype.Enabled = true;
            txtpath.Enabled = true;
            button4.Enabled = true;
        }

        /// <summary>
        /// Posts a gzip file as multipart form data with a bearer token, gunzips the reply and
        /// saves it. A missing or empty file name makes it return without sending anything.
        /// </summary>
        void uploadfile(string filename, string url, string typ)
        {
            if (filename != string.Empty && File.Exists(filename))
            {
                // ServicePointManager is process-wide, so this setting also applies to every later
                // request in the process.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls |
            System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                using (var client = new HttpClient(new HttpClientHandler()
                {
                    UseDefaultCredentials = true
                }))
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/gzip"));
                    // The token from the current login is sent as a bearer token on every request
                    // of this client.
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + hl.nLogin.token);


                    client.DefaultRequestHeaders.Add("Accept", "*/*");
                    client.DefaultRequestHeaders.Add("Accept-Encoding", "deflate");
                    client.DefaultRequestHeaders.Add("Connection", "keep-alive");

                    // The multipart boundary is built from the current time, so each upload gets
                    // its own boundary.
                    using (var formData = new MultipartFormDataContent("Upload----"+DateTime.Now.ToString(CultureInfo.InvariantCulture)))
                    {
                        // The file stream belongs to the StreamContent and is disposed together
                        // with formData.
                        var fileContent = new StreamContent(new FileStream(filename, FileMode.Open));
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/gzip");
                        // The part is named "File" and carries only the file name, without the
                        // folder.
                        formData.Add(fileContent, "File", Path.GetFileName(filename));
                        using (Task<HttpResponseMessage> ss = client.PostAsync(url, formData))
                        {
                            try
                            {

                                // Result blocks the UI thread until the reply arrives; the form
                                // stays unresponsive during the upload.
                                var result = ss.Result;
                                Task<byte[]> responseString = result.Content.ReadAsByteArrayAsync();
                                // The reply must be gzip; other bytes make Unzip throw, and the
                                // exception is logged and passed on with no file written. For
                                // "X.txt.gz" the result is saved as "X.txt_res.txt" in the output folder.
                                File.WriteAllText(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + "_res.txt",   Unzip(responseString.Result));
                            }
                            catch (Exception ex)
                            {
                                LogWriter.Log(ex);
                                throw;
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Upload for the "B" station: the session values go in custom headers, and the reply text
        /// is added to the list without being saved.
        /// </summary>
        void uploadfilebse(string filename, string url, string typ)
        {
            if (filename != string.Empty && File.Exists(filename))
            {
                using (var client = new HttpClient())
                {
                    // The file name must have a "ddMMyyyy" third '_' field, as Convertfileshs
                    // writes them: "PAN_HS_ddMMyyyy_01.txt.gz" splits into PAN, HS, the date and
                    // "01.txt.gz". Any other name throws, and button3_Click shows the error.
                    DateTime weekday = DateTime.ParseExact(Path.GetFileName(filename).Split('_')[2], "ddMMyyyy", CultureInfo.InvariantCulture);
                    client.DefaultRequestHeaders.Add("token", hl.nLogin.token);
                    // lastweekdate and weekdate both get the same date, formatted as "dd-MM-yyyy".
                    client.DefaultRequestHeaders.Add("lastweekdate", weekday.Date.ToString("dd-MM-yyyy"));
                    client.DefaultRequestHeaders.Add("weekdate", weekday.Date.ToString("dd-MM-yyyy"));
                    client.DefaultRequestHeaders.Add("membercode", hl.nLogin.memberCode);
                    client.DefaultRequestHeaders.Add("loginid", hl.nLogin.loginId);

                    using (var formData = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture)))
                    {
                        // The stream is disposed with formData; the part is labelled
                        // application/zip.
                        var fileContent = new StreamContent(new FileStream(filename, FileMode.Open));
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/zip");
                        formData.Add(fileContent, "File", Path.GetFileName(filename));
                        using (Task<HttpResponseMessage> ss = client.PostAsync(url, formData))
                        {
                            var result = ss.Result;
                            Task<String> responseString = result.Content.ReadAsStringAsync();
                            // The reply is listed as it is, whatever its status code.
                            lbmsg(responseString.Result);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Upload for "M" holding and cash files: it builds the multipart body by hand with
        /// HttpWebRequest, then saves the reply as "&lt;name&gt;_res.txt"; for "X.txt.gz" that is
        /// "X.txt_res.txt".
        /// </summary>
        void uploadfilemcx(string filename, string url, string typ)
        {
            // This process-wide setting leaves only TLS 1.2 enabled for later requests as well.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;



            HttpWebRequest cl = (HttpWebRequest)WebRequest.Create(url);

            // The boundary is the current tick count in hex after a row of dashes, so it changes
            // with every call.
            var boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

            cl.ContentType = "multipart/form-data; boundary=" + boundary;

            cl.Headers.Add("Accept-Encoding", "gzip");
            cl.Method = "POST";
            cl.KeepAlive = true;
            // The timeout is in milliseconds: 600000 is ten minutes.
            cl.Timeout = 600000;
            cl.AutomaticDecompression = DecompressionMethods.GZip;
            cl.Credentials = System.Net.CredentialCache.DefaultCredentials;
            cl.Headers.Add("Accept-Encoding", "gzip");


            // The token goes in the Authorization header without a "Bearer" prefix, and only when
            // it is not empty.
            if (hl.nLogin.token.Length > 0)
            {
                cl.Headers["Authorization"] = hl.nLogin.token;
            }


            // The body opens with CRLF and the first delimiter, then the part header, the file
            // bytes and the closing delimiter.
            byte[] formbytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            Stream postDataStream = new MemoryStream();

            string contentType = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/gzip\r\n\r\n";

            postDataStream.Write(formbytes, 0, formbytes.Length);

            if (!string.IsNullOrEmpty(filename))
            {
                cl.Method = "POST";
                cl.KeepAlive = true;
                cl.Timeout = 600000;

                // filename is the full path from the dialog, so the part's filename attribute
                // carries the full path.
                string headerTemplate = String.Format(contentType, "file", filename);
                byte[] bytes = Encoding.UTF8.GetBytes(headerTemplate);

                postDataStream.Write(bytes, 0, bytes.Length);

                using (FileStream stream = new FileStream(filename, FileMode.Open,
                    FileAccess.Read))
                {
                    // The file is copied in 1024-byte chunks into the memory stream, so the whole
                    // body is held in memory before sending.
                    byte[] buffer = new Byte[1024];
                    int bytesRead = 0;
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        postDataStream.Write(buffer, 0, bytesRead);
                    }
                    // The body ends with the closing delimiter.
                    byte[] closing = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                    postDataStream.Write(closing, 0, closing.Length);

                    stream.Close();
                }
                // HttpWebRequest needs ContentLength before GetRequestStream; setting it
                // afterwards throws. That is why the body is buffered first.
                cl.ContentLength = postDataStream.Length;

                // Write request.
                Stream request = cl.GetRequestStream();

                // The buffer is rewound before it is read back, since writing left it at the end.
                postDataStream.Position = 0;

                byte[] Data = new Byte[postDataStream.Length];
                postDataStream.Read(Data, 0, Data.Length);
                postDataStream.Close();
                request.Write(Data, 0, Data.Length);

                request.Close();

            }

            // GetResponse throws a WebException on an error status, which button3_Click shows.
            var httpWebResponse = (HttpWebResponse)cl.GetResponse();
            var stDat = httpWebResponse.GetResponseStream();
            var st = httpWebResponse.GetResponseStream();

            // The reply stream is wrapped in a decompressor when ContentEncoding names gzip or
            // deflate, and read as is otherwise.
            if (httpWebResponse.ContentEncoding.ToLower().Contains("gzip"))
                st = new System.IO.Compression.GZipStream(st, System.IO.Compression.CompressionMode.Decompress);
            else if (httpWebResponse.ContentEncoding.ToLower().Contains("deflate"))
                st = new System.IO.Compression.DeflateStream(st, System.IO.Compression.CompressionMode.Decompress);

            string responseString = new StreamReader(st, Encoding.Default).ReadToEnd();
            string errorString = new StreamReader(stDat).ReadToEnd();
            httpWebResponse.Close();
            st.Close();

            // Only replies that contain "hdrCode" are listed, but every reply is written to the
            // output folder.
            if (responseString.Contains("hdrCode"))
            {
                lbmsg(responseString);
            }
            File.WriteAllText(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + "_res.txt",
        responseString);

        }
        /// <summary>
        /// Upload for "M" bank-balance files. It matches uploadfilemcx, but requests no gzip reply,
        /// labels the part application/octet-stream and sets the timeout only when a file name is
        /// given.
        /// </summary>
        void uploadfilemcxbank(string filename, string url, string typ)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            HttpWebRequest cl = (HttpWebRequest)WebRequest.Create(url);

            // Hex tick count after dashes, so each call gets a new boundary.
            var boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

            cl.ContentType = "multipart/form-data; boundary=" + boundary;
            cl.Method = "POST";
            cl.KeepAlive = true;
            cl.Credentials = System.Net.CredentialCache.DefaultCredentials;


            // Raw token without a prefix, sent only when it is not empty.
            if (hl.nLogin.token.Length > 0)
            {
                cl.Headers["Authorization"] = hl.nLogin.token;
            }


            // The body is the opening delimiter, the part header, the file bytes and the closing
            // delimiter.
            byte[] formbytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            Stream postDataStream = new MemoryStream();

            string contentType = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: application/octet-stream\r\n\r\n";

            postDataStream.Write(formbytes, 0, formbytes.Length);

            if (!string.IsNullOrEmpty(filename))
            {
                cl.Method = "POST";
                cl.KeepAlive = true;
                // 600000 milliseconds, ten minutes.
                cl.Timeout = 600000;


                // The full dialog path is placed in the filename attribute.
                string headerTemplate = String.Format(contentType, "file", filename);

                byte[] bytes = Encoding.UTF8.GetBytes(headerTemplate);

                postDataStream.Write(bytes, 0, bytes.Length);

                using (FileStream stream = new FileStream(filename, FileMode.Open,
                    FileAccess.Read))
                {
                    byte[] buffer = new Byte[1024];
                    int bytesRead = 0;
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        postDataStream.Write(buffer, 0, bytesRead);
                    }
                    // The body ends with the closing delimiter.
                    byte[] closing = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                    postDataStream.Write(closing, 0, closing.Length);

                    stream.Close();
                }
                // Must be set before GetRequestStream; the whole body is buffered first for that
                // reason.
                cl.ContentLength = postDataStream.Length;

                // Write request.
                Stream request = cl.GetRequestStream();

                // The buffer is rewound before it is copied to the request.
                postDataStream.Position = 0;

                byte[] Data = new Byte[postDataStream.Length];
                postDataStream.Read(Data, 0, Data.Length);
                postDataStream.Close();
                request.Write(Data, 0, Data.Length);

                request.Close();

            }

            // An error status throws a WebException up to button3_Click.
            var httpWebResponse = (HttpWebResponse)cl.GetResponse();
            var stDat = httpWebResponse.GetResponseStream();
            var st = httpWebResponse.GetResponseStream();

            // The reply is decompressed only when its ContentEncoding says gzip or deflate.
            if (httpWebResponse.ContentEncoding.ToLower().Contains("gzip"))
                st = new System.IO.Compression.GZipStream(st, System.IO.Compression.CompressionMode.Decompress);
            else if (httpWebResponse.ContentEncoding.ToLower().Contains("deflate"))
                st = new System.IO.Compression.DeflateStream(st, System.IO.Compression.CompressionMode.Decompress);

            string responseString = new StreamReader(st, Encoding.Default).ReadToEnd();
            string errorString = new StreamReader(stDat).ReadToEnd();
            httpWebResponse.Close();
            st.Close();

            // Replies containing "hdrCode" are listed; every reply is saved as "<name>_res.txt".
            if (responseString.Contains("hdrCode"))
            {
                lbmsg(responseString);
            }
            File.WriteAllText(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + "_res.txt",
        responseString);

        }

        /// <summary>
        /// Sends a file as a JSON body instead of multipart. Double quotes in the text become
        /// single quotes, the result goes through holding.CompressString, and the reply is saved as
        /// "&lt;name&gt;_res.txt".
        /// </summary>
        void uploadfilemcxhold(string filename, string url, string typ)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;


            HttpWebRequest cl = (HttpWebRequest)WebRequest.Create(url);
            string data = File.ReadAllText(filename);
            cl.Headers.Add("Accept-Encoding", "gzip");
            cl.Headers.Add("compression", "true");

            data = holding.CompressString(data.Replace("\"", "'"));

            cl.AutomaticDecompression = DecompressionMethods.GZip;
            // Content-Encoding and the custom "compression" header are sent along with the body.
            cl.Headers.Add("Content-Encoding", "gzip");
            cl.Headers["Authorization"] = hl.nLogin.token;

            var responseString = string.Empty;
            // Without data no body is written, and the request goes out with its default method.
            if (!string.IsNullOrEmpty(data))
            {
                cl.Method = "POST";
                cl.ContentType = "application/json";
                cl.KeepAlive = true;
                cl.Timeout = 600000;
                // The body is the compressed text wrapped as "{...}" between an extra pair of
                // double quotes, encoded with the system default code page.
                byte[] bytesArray = Encoding.Default.GetBytes("\"{" + data + "}\"");
                cl.ContentLength = bytesArray.Length;
                Stream rs = cl.GetRequestStream();
                rs.Write(bytesArray, 0, bytesArray.Length);
                rs.Close();
                
            }


            // An error status throws a WebException to the caller.
            var httpWebResponse = (HttpWebResponse)cl.GetResponse();
            var stDat = httpWebResponse.GetResponseStream();
            var st = httpWebResponse.GetResponseStream();

            // Decompression follows the reply's ContentEncoding: gzip or deflate, otherwise the
            // stream is read as is.
            if (httpWebResponse.ContentEncoding.ToLower().Contains("gzip"))
                st = new System.IO.Compression.GZipStream(st, System.IO.Compression.CompressionMode.Decompress);
            else if (httpWebResponse.ContentEncoding.ToLower().Contains("deflate"))
                st = new System.IO.Compression.DeflateStream(st, System.IO.Compression.CompressionMode.Decompress);

            
            responseString = new StreamReader(st, Encoding.Default).ReadToEnd();
            string errorString = new StreamReader(stDat).ReadToEnd();
            httpWebResponse.Close();
            st.Close();

            // Replies containing "hdrCode" are listed; every reply is written to the output
            // folder.
            if (responseString.Contains("hdrCode"))
            {
                lbmsg(responseString);
            }
            File.WriteAllText(_path + "\\" + Path.GetFileNameWithoutExtension(filename) + "_res.txt",
        responseString);

        }

        private void cmbfiletype_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
