/*
 * Drives the weekly upload of beneficial holding records for one exchange. The constructor takes
 * the database, password, exchange and week dates from a caret-separated parameter, and the load
 * handler locks the exchange list and selects Annex-B. Login creates the holding object, whose
 * messages fill the list box, and then enables Show. Show validates the Monday-to-Saturday week,
 * reads rows that are not yet successful for the chosen annex type, groups them into numbered
 * batches per hold date in the shared hold collections, and enables Upload, which hands those
 * batches to the holding object. Status lists rows that were already acknowledged, and clicking a
 * cell there turns their header and status codes into descriptions.
 */
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Reports.Data;
using Reports.Logs;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Reports.Reports
{
    public partial class frmHolding : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Layout name passed to ViewFormatDesignerband together with gridView1 when the form
        /// loads.
        /// </summary>
        private string layout;
        /// <summary>
        /// Record type used as the rectype filter in every query: "1" for Annex-B and "3" for
        /// Annex-C. The two radio handlers keep it in step with the checked button.
        /// </summary>
        private string rectype;
        ViewFormatDesignerband newFormatDesigner;
        /// <summary>
        /// Exchange code from the constructor parameter. It is selected in the locked combo and
        /// passed to the holding object at login.
        /// </summary>
        private string exch;
        /// <summary>
        /// Null until the first login and replaced on each one. Its clMessage event feeds the list
        /// box, and its uploaddata sends the batches.
        /// </summary>
        private Data.holding hl;
        Formconfig fc;
        protected System.Globalization.CultureInfo provider;

        /// <summary>
        /// Set false when the DBIP setting is missing or empty. Fc_FormClosing sets it back to true
        /// only if the config dialog reports Valid.
        /// </summary>
        bool validip = true;
        private System.Windows.Forms.ToolTip tooltips = new System.Windows.Forms.ToolTip();
        /// <summary>
        /// The parameter is read as database^password^exchange^weekday^lastweekdate. The dates are
        /// in dd-MMM-yyyy and are parsed with the invariant culture, so month names must be in
        /// English. An empty parameter only writes a log line, which leaves the pickers at their
        /// defaults and exch null.
        /// </summary>
        public frmHolding(string param)
        {
            InitializeComponent();
            provider = System.Globalization.CultureInfo.InvariantCulture;
            if (param != String.Empty)
            {

                // Fewer than five parts throws IndexOutOfRangeException, and a date that does not
                // match the format throws FormatException; both escape the constructor.
                string[] parts = param.Split('^');
                Data.Variables.Database = parts[0];
                Data.Variables.Password = parts[1];
                exch = parts[2];
                dtWeekday.Value = DateTime.ParseExact(parts[3], "dd-MMM-yyyy", provider);
                dtLastweekDate.Value = DateTime.ParseExact(parts[4], "dd-MMM-yyyy", provider);
                // Covers an absent or empty DBIP key, and shows the config dialog modally before
                // this form is ever displayed.
                if (!ConfigurationManager.AppSettings.AllKeys.Contains("DBIP") || ConfigurationManager.AppSettings["DBIP"] == String.Empty)
                {
                    validip = false;
                    fc = new Formconfig();
                    fc.FormClosing += Fc_FormClosing;
                    fc.ShowDialog();
                }
                Data.Variables.dbip = ConfigurationManager.AppSettings["DBIP"];
                // Checks the value read after the first dialog. If it is still null or empty, the
                // config dialog is shown a second time.
                if (Data.Variables.dbip == null || Data.Variables.dbip == String.Empty)
                {
                    validip = false;
                    fc = new Formconfig();
                    fc.FormClosing += Fc_FormClosing;
                    fc.ShowDialog();
                }



                // Read once more, so Data.Variables.dbip holds whatever the setting is after any
                // dialogs. PORT is taken as it is, with no check.
                Data.Variables.dbip = ConfigurationManager.AppSettings["DBIP"];

                Data.Variables.port = ConfigurationManager.AppSettings["PORT"];
            }
            else
            {
                LogWriter.WriteLog("PARAMETER NOT FOUND");
            }

        }

        /// <summary>
        /// Only a config dialog that reports Valid restores validip; closing it any other way
        /// leaves validip false.
        /// </summary>
        private void Fc_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fc != null && fc.Valid)
            {
                validip = true;
            }
        }

        /// <summary>
        /// Runs only after the week dates pass validation. A new holding object for exch is built
        /// on every attempt. Show is enabled only when IsLogin is true, and is disabled again after
        /// a failed attempt. An exception is shown in a message box and leaves Show as it was.
        /// </summary>
        private void GetLogin()

        {
            try
            {
                if (!ValidateForm())
                    return;
                hl = new Data.holding(exch);
                hl.clMessage += Hl_clMessage;
                hl.GetLogin();
                if (hl.IsLogin)
                {
                    btnShow.Enabled = true;

                }
                else
                {
                    btnShow.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        private void btnLogin_Click(object sender, EventArgs e)

        {
            GetLogin();
        }


        /// <summary>
        /// Invoke runs the add on the thread that owns the form and waits until it is done. The
        /// list box is therefore updated on its own thread even if clMessage is raised from another
        /// one.
        /// </summary>
        private void Hl_clMessage(string message)
        {
            Invoke(new MethodInvoker(() =>

            {
                listBox1.Items.Add(message);
            }));

        }
        /// <summary>
        /// Collects every failed rule into one message, so the user sees all problems at once. For
        /// example, a Tuesday week day with a Friday last-week date gives two lines. A Monday
        /// followed by the Saturday five days later passes.
        /// </summary>
        private bool ValidateForm()
        {
            string result = string.Empty;
            // Compares the day name under the invariant culture, so it reads the same whatever the
            // UI culture is.
            if (dtLastweekDate.Value.ToString("dddd", provider).ToUpper() != "SATURDAY")
            {
                result += " Last week Date  should be Saturday\r\n";
            }
            if (dtWeekday.Value.ToString("dddd", provider).ToUpper() != "MONDAY")
            {
                result += " weekDate should be Monday\r\n";
            }
            // Both days can have the right names and still be in the wrong order. A Monday that
            // falls after the Saturday is caught here.
            if (dtWeekday.Value.Date > dtLastweekDate.Value.Date)
            {
                result += " Week Date is  Greater Than Last week Date \r\n";
            }
            // Shows the message and returns false, so GetLogin and LoadRecords stop when the dates
            // are invalid.
            if (result != string.Empty)
            {
                MessageBox.Show(result);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; O'X becomes
        /// O''X. Convert.ToString turns null into an empty string, which gives ''.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Upload and Show start disabled; login enables Show, and a Show enables Upload. Checking
        /// rbB raises rbB_CheckedChanged, which already sets rectype to "1", and the next line sets
        /// the same value.
        /// </summary>
        private void frmHolding_Load(object sender, EventArgs e)
        {
            btnUpload.Enabled = false;
            btnShow.Enabled = false;
            rbB.Checked = true;
            rectype = "1";
            layout = "frmholdingstatus";
            newFormatDesigner = new ViewFormatDesignerband(gridView1, layout);
            // The combo lists the holdingpara stations but is locked on the exchange from the
            // parameter. The queries filter on its SelectedValue, which is stn_code.
            DataTable dt = Dal.getTable("select stn_code, stn_name from  holdingpara");
            cmbexch.DataSource = dt;
            cmbexch.DisplayMember = "stn_name";
            cmbexch.ValueMember = "stn_code";
            cmbexch.SelectedValue = exch;
            cmbexch.Enabled = false;
        }

        /// <summary>
        /// Sends only when the collection for the checked annex type holds batches. LoadRecords
        /// fills them, and clears that collection when its query finds nothing, so this click then
        /// does nothing.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            if (rbC.Checked)
            {
                if (hold.hn1 != null && hold.hn1.Count > 0)
                {
                    hl.uploaddata();

                }
            }
            else if (rbB.Checked)
            {
                if (hold.hs1 != null && hold.hs1.Count > 0)
                {
                    hl.uploaddata();
                }
            }
        }

        /// <summary>
        /// btnConfig is created with Visible set to false, so this handler runs only if the button
        /// is made visible.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            frmConfig fg = new frmConfig();
            fg.ShowDialog();
        }

        /// <summary>
        /// Steps run in this order: validate the dates, query, rebuild the shared batch collection
        /// for the checked type, bind the grid, then enable Upload.
        /// </summary>
        private void LoadRecords()
        {
            if (!ValidateForm())
                return;
            try
            {
                DataTable dt = null;
                if (rbB.Checked)
                {
                    // Annex-B reads rows with a non-zero total quantity, a ten-character PAN, this
                    // exchange and record type, and a status other than SUCCESS; nvl turns a null
                    // status into XX, so rows never sent are included. The quantities come back as
                    // text, and the dates are sent as invariant dd-MMM-yyyy text for the database
                    // to convert.
                    string Query = $@"SELECT dpcode||dpaccountno demat ,actype,nvl(shortcode,clientcd) shortcode,clientname,itaxno ,isincode, sectype series,  to_char(pledgeqty,'9999999999990D999') pledgeqty , to_char(freeqty,'9999999999990D999') freeqty, to_char(totalqty,'9999999999990D999') totalqty, to_char(holddate,'dd-MM-yyyy') holddate, scripcd,action,recid FROM sebi_benholding_API  WHERE  holddate BETWEEN '{dtWeekday.Value.ToString("dd-MMM-yyyy", provider)}' AND '{dtLastweekDate.Value.ToString("dd-MMM-yyyy", provider)}' and totalqty <> 0 and length(itaxno)=10 and exch='{SqlText(cmbexch.SelectedValue)}' and rectype='{SqlText(rectype)}' and upper(nvl(status,'XX'))!='SUCCESS'   order by holddate, 1,2,3,4,5";

                    dt = Dal.getTable(Query);
                }
                else if (rbC.Checked)
                {
                    // Annex-C reads only the client, PAN, date, action and recid, with no quantity
                    // filter and no ORDER BY. Batches therefore fill in whatever order the
                    // database returns the rows.
                    string Query = $@"SELECT nvl(shortcode,clientcd) shortcode,itaxno , to_char(holddate,'dd-MM-yyyy') holddate, action,recid FROM sebi_benholding_API  WHERE  holddate BETWEEN '{dtWeekday.Value.ToString("dd-MMM-yyyy", provider)}' AND '{dtLastweekDate.Value.ToString("dd-MMM-yyyy", provider)}' and length(itaxno)=10 and exch='{SqlText(cmbexch.SelectedValue)}' and rectype='{SqlText(rectype)}' and upper(nvl(status,'XX'))!='SUCCESS' ";
                    dt = Dal.getTable(Query);
                }
                if (dt.Rows.Count > 0)
                {
                    gridControl1.ForceInitialize();
                    if (rbC.Checked)
                    {
                        #region Non Cash Holding
                        // The collection is cleared before it is refilled, so batches from an
                        // earlier Show are not mixed with this one.
                        if (hold.hn1 == null)
                        {
                            hold.hn1 = new Dictionary<string, Data.Holdingdata_nill_batch>();

                        }
                        else
                        {
                            hold.hn1.Clear();
                        }
                        int lastbatch;
                        Holdingdata_nill batchData = null;
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The key is the hold date text in dd-MM-yyyy as produced by to_char.
                            // Each date gets its own batches, numbered from 1.
                            if (hold.hn1.ContainsKey(dr["holddate"].ToString()))
                            {
                                lastbatch = hold.hn1[dr["holddate"].ToString()].HN.Keys.Max();
                                batchData = hold.hn1[dr["holddate"].ToString()].HN[lastbatch];
                                // The integer division gives 1 once the latest batch holds
                                // batchsize items, and a batch never grows past that, so a batch
                                // numbered one higher is started. With batchsize 3, the first
                                // three rows of a date go into batch 1 and the fourth opens batch
                                // 2.
                                if (batchData.holdingData.Count() / hold.batchsize == 1)
                                {
                                    batchData = new Holdingdata_nill();
                                    batchData.memberPan = hold.Mempan;
                                    // lastWeekDay comes from the picker and weekDay from the row;
                                    // both use the dd-MM-yyyy form.
                                    batchData.lastWeekDay = dtLastweekDate.Value.ToString("dd-MM-yyyy");
                                    batchData.weekDay = dr["holddate"].ToString();
                                    hold.hn1[dr["holddate"].ToString()].HN.Add(lastbatch + 1, batchData);

                                }
                            }
                            else
                            {
                                // The first row for a date creates that date's batch collection,
                                // holding batch 1.
                                batchData = new Holdingdata_nill();
                                batchData.memberPan = hold.Mempan;
                                batchData.lastWeekDay = dtLastweekDate.Value.ToString("dd-MM-yyyy");
                                batchData.weekDay = dr["holddate"].ToString();
                                Holdingdata_nill_batch newBatch = new Holdingdata_nill_batch();
                                newBatch.batch = 1;
                                newBatch.HN.Add(newBatch.batch, batchData);
                                hold.hn1.Add(batchData.weekDay, newBatch);
                            }
                            // The row is added to batchData, which is either the latest batch or
                            // the one just created.
                            Holdingdatanill holdingdatanill = new Holdingdatanill();
                            holdingdatanill.ucc = dr["shortcode"].ToString();
                            holdingdatanill.cpan = dr["itaxno"].ToString();
                            holdingdatanill.recId = dr["recid"].ToString().Trim();
                            batchData.holdingData.Add(holdingdatanill);
                        }
                        #endregion
                    }
                    else if (rbB.Checked)
                    {

                        #region Cash Holding
                        if (hold.hs1 == null)
                        {
                            hold.hs1 = new Dictionary<string, Data.Memberdata_batch>();

                        }
                        else
                        {
                            hold.hs1.Clear();
                        }
                        int lastbatch;
                        // This initial object is replaced on every row by one of the two branches
                        // below.
                        Memberdata batchData = new Memberdata();


                        foreach (DataRow dr in dt.Rows)
                        {

                            if (hold.hs1.ContainsKey(dr["holddate"].ToString()))
                            {
                                lastbatch = hold.hs1[dr["holddate"].ToString()].HN.Keys.Max();
                                batchData = hold.hs1[dr["holddate"].ToString()].HN[lastbatch];
                                if (batchData.holdingData.Count() / hold.batchsize == 1)
                                {
                                    batchData = new Memberdata();
                                    batchData.memberPan = hold.Mempan;
                                    batchData.lastWeekDay = dtLastweekDate.Value.ToString("dd-MM-yyyy");
                                    batchData.weekDay = dr["holddate"].ToString();
                                    hold.hs1[dr["holddate"].ToString()].HN.Add(lastbatch + 1, batchData);

                                }
                            }
                            else
                            {
                                batchData = new Memberdata();
                                batchData.memberPan = hold.Mempan;
                                batchData.lastWeekDay = dtLastweekDate.Value.ToString("dd-MM-yyyy");
                                batchData.weekDay = dr["holddate"].ToString();
                                Memberdata_batch newBatch = new Memberdata_batch();
                                newBatch.batch = 1;
                                newBatch.HN.Add(newBatch.batch, batchData);
                                hold.hs1.Add(batchData.weekDay, newBatch);
                            }
                            Holdingdata holdingdata = new Holdingdata();
                            holdingdata.dmat = dr["demat"].ToString().Trim();
                            holdingdata.accountType = dr["actype"].ToString().Trim();
                            holdingdata.ucc = dr["shortcode"].ToString().Trim();
                            holdingdata.clientName = dr["clientname"].ToString().Trim();
                            holdingdata.pan = dr["itaxno"].ToString().Trim();
                            holdingdata.isin = dr["isincode"].ToString().Trim();
                            holdingdata.securityType = dr["series"].ToString().Trim();
                            // The quantities come back as text from to_char with the 'D' decimal
                            // mark, which follows the database session's NLS settings.
                            // The format has no group separator, so a comma can only be that mark:
                            // it is read as a point, in the invariant culture, whatever the
                            // client's culture.
                            holdingdata.totalPldgQty = Convert.ToDecimal(dr["pledgeqty"].ToString().Trim().Replace(',', '.'), provider);
                            holdingdata.freeBalQty = Convert.ToDecimal(dr["freeqty"].ToString().Trim().Replace(',', '.'), provider);
                            holdingdata.totalQty = Convert.ToDecimal(dr["totalqty"].ToString().Trim().Replace(',', '.'), provider);
                            holdingdata.action = dr["action"].ToString().Trim();
                            holdingdata.recId = dr["recid"].ToString().Trim();
                            batchData.holdingData.Add(holdingdata);
                        }
                        #endregion
                    }
                    // The grid shows the raw query result. Columns are regenerated each time
                    // because the two annex types return different columns.
                    gridControl1.DataSource = dt;
                    gridView1.PopulateColumns();
                    gridView1.RefreshData();
                }
                else
                {
                    // The batches of an earlier Show are dropped, so Upload cannot send them again.
                    if (rbC.Checked) hold.hn1?.Clear(); else hold.hs1?.Clear();
                    MessageBox.Show("Record not Exists");
                }
            }
            catch (Exception ex)
            {
                // Any failure disables Upload, even if an earlier Show had enabled it.
                LogWriter.Log(ex);
                MessageBox.Show(ex.Message);
                btnUpload.Enabled = false;
                return;
            }
            // Reached both after rows were loaded and after an empty result. In the empty case the
            // collection was cleared, so Upload does nothing.
            btnUpload.Enabled = true;
        }
        private void btnShow_Click(object sender, EventArgs e)
        {
            LoadRecords();
        }

        /// <summary>
        /// Lists rows already sent (those with an ackid), whatever their status, including SUCCESS,
        /// along with the status and header codes. Runs without date validation, replaces the grid
        /// contents and leaves the batch collections untouched.
        /// </summary>
        private void showstatus()
        {
            string query = null;

            if (rbB.Checked)
            {
                query = $@"SELECT RECID, to_char(HoldDate,'dd-MON-yyyy') HoldDate,dpcode||dpaccountno DEMAT,actype AccountType,nvl(shortcode,clientcd) UCC,ClientName,itaxno PAN,isincode ISIN,SECTYPE SecurityType,pledgeqty TotalPldgQty, freeqty FreeBalQty, Totalqty,Action, status, status_code , hdrcode, hdrstatus, ackid from sebi_benholding_api  WHERE  holddate BETWEEN '{dtWeekday.Value.ToString("dd-MMM-yyyy", provider)}' AND '{dtLastweekDate.Value.ToString("dd-MMM-yyyy", provider)}' and totalqty <> 0 and length(itaxno)=10  and ackid is not null and exch='{SqlText(cmbexch.SelectedValue)}' and rectype='{SqlText(rectype)}'  order by holddate, 1,2,3,4,5";
            }
            else if (rbC.Checked)
            {
                query = $@"SELECT RECID, to_char(HoldDate,'dd-MON-yyyy') HoldDate,nvl(shortcode,clientcd) UCC,Action, status, status_code , hdrcode, hdrstatus, ackid from sebi_benholding_api  WHERE  holddate BETWEEN '{dtWeekday.Value.ToString("dd-MMM-yyyy", provider)}' AND '{dtLastweekDate.Value.ToString("dd-MMM-yyyy", provider)}'  and length(itaxno)=10  and ackid is not null and exch='{SqlText(cmbexch.SelectedValue)}' and rectype='{SqlText(rectype)}'  order by holddate, 1,2,3,4,5";
            }


            // Oracle returns unquoted aliases in upper case, so the columns arrive as HDRCODE and
            // STATUS_CODE, the names gridView1_RowCellClick looks up.
            gridControl1.DataSource = Dal.getTable(query);
            gridView1.PopulateColumns();
            gridView1.RefreshData();
        }

        private void btnStatus_Click(object sender, EventArgs e)
        {
            showstatus();
        }

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// On every switch both radio handlers run, one for the button losing its check and one for
        /// the button gaining it, and both set the same value. Choosing Annex-C, for example: rbB's
        /// handler sets "3" as it unchecks, and rbC's sets "3" as it checks.
        /// </summary>
        private void rbB_CheckedChanged(object sender, EventArgs e)
        {
            if (rbB.Checked)
            {
                rectype = "1";
            }
            else
            {
                rectype = "3";
            }
        }

        private void rbC_CheckedChanged(object sender, EventArgs e)
        {
            if (rbC.Checked)
            {
                rectype = "3";
            }
            else
            {
                rectype = "1";
            }
        }

        /// <summary>
        /// Sends a chosen response file through the static Data.holding.uploaddata. Cancelling the
        /// dialog leaves FileName empty and returns. Errors are only logged, with no message box.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            try
            {
                OpenFileDialog op = new OpenFileDialog();
                op.DefaultExt = "PDF";
                op.ShowDialog();
                if (string.IsNullOrEmpty(op.FileName))
                    return;
                holding.uploaddata(op.FileName);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// With OwnerDrawVariable the list box asks for each item's height. Measuring against the
        /// list width with wrapping gives a long message several lines.
        /// </summary>
        private void listBox1_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = (int)e.Graphics.MeasureString(
                listBox1.Items[e.Index].ToString(),
                listBox1.Font, listBox1.Width).Height;
        }

        /// <summary>
        /// Drawing the text into the item's bounds wraps it the same way it was measured, so the
        /// text fills the height set in listBox1_MeasureItem.
        /// </summary>
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // An empty list is drawn with index -1: there is no text to draw.
            if (e.Index < 0)
                return;
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(listBox1.Items[e.Index].ToString(),
                  e.Font, brush, e.Bounds);
        }

        private void gridView1_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {

        }

        /// <summary>
        /// Meant for the status view. The HDRCODE description comes first, then the STATUS_CODE
        /// descriptions, each ending in a line break. Nothing is shown when neither cell has a
        /// value.
        /// </summary>
        private void gridView1_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
        {
            string message = string.Empty;
            if (gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["HDRCODE"]) != null)
            {
                message = Data.holding.GetErrorDiscription(gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["HDRCODE"]).ToString()) + "\r\n";
            }
            if (gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["STATUS_CODE"]) != null)
            {
                message += status(gridView1.GetRowCellValue(e.RowHandle, gridView1.Columns["STATUS_CODE"]).ToString()) + "\r\n";
            }
            if (message != string.Empty)
            {
                MessageBox.Show(message);
            }
        }
        /// <summary>
        /// A status may hold several codes joined by '~'. Each code is looked up separately and
        /// placed on its own line, so "A~B" gives two description lines. Without '~' the whole text
        /// is treated as one code.
        /// </summary>
        private string status(string st)
        {
            string message = string.Empty;
            if (st.Contains('~'))
            {
                foreach (string s in st.Split('~'))
                {
                    message += Data.holding.GetErrorDiscription(s) + "\r\n";
                }
            }
            else
            {
                message = Data.holding.GetErrorDiscription(st) + "\r\n";
            }
            return message;
        }
    }

}
