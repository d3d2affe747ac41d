/*
 * Sets up a Windows form that exports invoice tax figures to a spreadsheet. The constructor takes
 * a caret-separated parameter, stores its first two parts in the shared Variables class, and shows
 * a Formconfig dialog when the DBIP app setting is absent or empty. On load, two Oracle queries
 * fill the month-range combos and the registration combo. Export checks that all three combos have
 * a selection, copies a template workbook to a file named after the registration and today's date,
 * runs a union query over two invoice tables and writes one row per result into the SALE sheet.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Reports.Data;
using Reports.Logs;
using System.Configuration;
using System.IO;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Oracle.ManagedDataAccess.Client;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net.Http;
using System.Data.SqlTypes;

namespace Reports.Reports
{
    public partial class frmGstExport : Form
    {
        protected CultureInfo provider;
        /// <summary>
        /// Expects at least two '^'-separated parts, since fewer make getparams[1] throw
        /// IndexOutOfRangeException; any parts after the second are ignored.
        /// </summary>
        public frmGstExport(string param)
        {
            InitializeComponent();
            if (param != string.Empty)
            {
                string[] getparams = param.Split('^');

                Variables.Database = getparams[0];
                Variables.Password = getparams[1];
                // ShowDialog blocks until the config form closes, so the setting is read only
                // after the user has had a chance to enter it.
                if (!ConfigurationManager.AppSettings.AllKeys.Contains("DBIP") || ConfigurationManager.AppSettings["DBIP"] == string.Empty)
                {
                    validip = false;
                    fc = new Formconfig();
                    fc.FormClosing += Fc_FormClosing;
                    fc.ShowDialog();
                }
                Variables.dbip = ConfigurationManager.AppSettings["DBIP"];
                // The dialog is offered a second time at most; no loop forces a value, and the
                // port at 172 is read with no check.
                if (Variables.dbip == null || Variables.dbip == string.Empty)
                {
                    validip = false;
                    fc = new Formconfig();
                    fc.FormClosing += Fc_FormClosing;
                    fc.ShowDialog();
                }
                Variables.dbip = ConfigurationManager.AppSettings["DBIP"];
                Variables.port = ConfigurationManager.AppSettings["PORT"];
            }
            else
            {
                // With an empty parameter nothing is assigned to Variables, but the form is still
                // built and can still load.
                LogWriter.WriteLog("PARAMETER NOT FOUND");
            }
        }

        /// <summary>
        /// Kept as a field so Fc_FormClosing can read Valid from the dialog that raised the event.
        /// </summary>
        Formconfig fc;
        bool validip = true;
        /// <summary>
        /// validip is set to false just before each dialog opens and goes back to true only when
        /// the closing dialog reports Valid.
        /// </summary>
        private void Fc_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (fc != null)
            {
                if (fc.Valid == true)
                {
                    validip = true;
                }
            }
        }

        private void frmGstExport_Load(object sender, EventArgs e)
        {
            initcombo();
        }
        /// <summary>
        /// Each query opens its own connection. The combos hold plain strings, so the selected
        /// item's text is the exact value later bound as a query parameter.
        /// </summary>
        private void initcombo()
        {
            using (OracleConnection con = new OracleConnection(Dal.GetConnectionSTR()))
            {
                con.Open();
                OracleDataReader dr;
                // Months come back as 'yyyy-MM' text; with the year first and a two-digit month,
                // descending text order is also newest-first order.
                string sqlquery = "select distinct to_char(wdate,'yyyy-MM') dt from client_invoice order by 1 desc";
                OracleCommand cmd = new OracleCommand(sqlquery, con);
                dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    cmbDate.Items.Add(dr["dt"].ToString());
                    cmbDate.ValueMember = dr["dt"].ToString();
                    cmbDate.DisplayMember = dr["dt"].ToString();

                    cmbDateTo.Items.Add(dr["dt"].ToString());
                    cmbDateTo.ValueMember = dr["dt"].ToString();
                    cmbDateTo.DisplayMember = dr["dt"].ToString();

                }
            }
            // Both combos start on the newest month, so the default export covers a single month.
            if (cmbDate.Items.Count > 0)
            { cmbDateTo.SelectedIndex = 0; cmbDate.SelectedIndex = 0; }

            using (OracleConnection con = new OracleConnection(Dal.GetConnectionSTR()))
            {
                con.Open();
                OracleDataReader dr;
                // There is no ORDER BY, so which registration is selected by default depends on
                // the order the database returns rows.
                string sqlquery = "select distinct gstnregno from gstnmaster where gstnregno is not null";
                OracleCommand cmd = new OracleCommand(sqlquery, con);
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    cmbregno.Items.Add(dr["gstnregno"].ToString());
                    cmbregno.ValueMember = dr["gstnregno"].ToString();
                    cmbregno.DisplayMember = dr["gstnregno"].ToString();


                }
            }
            if (cmbregno.Items.Count > 0)
            { cmbregno.SelectedIndex = 0;}

        }
        /// <summary>
        /// Builds the export workbook from the template for the chosen registration and month
        /// range, showing a message and writing nothing when the template is absent.
        /// </summary>
        private void writeexcelsale()
        {
            // The first branch sums each invoice for clients whose party record has a GST number,
            // mapping segment F&O to CAP so it matches apptype. The second branch covers invoice
            // rows without a GST number, CAP only, dated on the last day of their latest month,
            // with the branch state name as party name. In both, b is the branch-state row and d
            // the client-state row. Comparing last_day values includes whole months from fromdt
            // through todt. Sorting on column 3 sorts 'dd/MM/yyyy' text, so the day counts before
            // the month.
            string query = "sELECT c.gstregno , a.webtel_invno invoice_no,to_char(a.wdate, 'dd/MM/yyyy') pdate , b.gststatename,d.gststatename clientgststatename,b.gstnregno,a.trxtype,max(nvl(sgst_per, 0) + NVL(cgst_per, 0) + NVL(igst_per, 0) + NVL(ugst_per, 0)) rate,  sum(nvl(taxable_value, 0)) taxable_value,sum(nvl(taxable_value, 0) + nvl(item_gst, 0)) total_value,sum(NVL(igst_amt, 0)) igst , sum(NVL(cgst_amt, 0))cgst, sum(NVL(sgst_amt, 0)) + sum(NVL(ugst_amt, 0)) sgst,par_name " +
" FROM ( " +
"select clientcode, clientstatecode, branchstatecode, SEGMENT, webtel_invno, wdate, "+
"trxtype, cgst_per, sgst_per, ugst_per, igst_per, taxable_value, item_gst, igst_amt, "+
"cgst_amt, sgst_amt, ugst_amt from client_Invoice"+
" union all" +
" select clientcode, clientstatecode, branchstatecode, SEGMENT, webtel_invno, wdate, " +
"trxtype, cgst_per, sgst_per, ugst_per, igst_per, taxable_value, item_gst, igst_amt, " +
"cgst_amt, sgst_amt, ugst_amt from cdclient_Invoice" +
" )" +
" a, gstnmaster b, partymst c,gstnmaster d" +
" WHERE last_day(wdate) >= Last_day(to_date(:fromdt, 'yyyy-MM'))" +
" and last_day(wdate) <= last_day(to_date(:todt, 'yyyy-MM')) " +
" AND DECODE(a.SEGMENT, 'F&O', 'CAP', a.SEGMENT) = b.apptype " +
" AND DECODE(a.SEGMENT, 'F&O', 'CAP', a.SEGMENT) = d.apptype " +
" AND d.gststatecode = a.clientstatecode and a.branchstatecode = b.gststatecode" +
" AND a.clientcode = c.par_code " +
" AND c.gstregno is not null " +
" and  b.gstnregno = :regno" +
" GROUP BY   " +
" c.gstregno, a.webtel_invno, to_char(a.wdate, 'dd/MM/yyyy'), b.gststatename, d.gststatename, b.gstnregno, a.trxtype, par_name" +
" union all" +
" sELECT '' gstregno, a.webtel_invno, to_char(LAST_DAY(max(a.wdate)), 'dd/MM/yyyy') pdate, b.gststatename, d.gststatename clientgststatename, b.gstnregno, ''trxtype, max(nvl(sgst_per, 0) + NVL(cgst_per, 0) + NVL(igst_per, 0) + NVL(ugst_per, 0)) rate, sum(nvl(taxable_value, 0)) taxable_value, sum(nvl(taxable_value, 0) + nvl(item_gst, 0)) total_value, sum(NVL(igst_amt, 0)) igst, sum(NVL(cgst_amt, 0))cgst, sum(NVL(sgst_amt, 0)) + sum(NVL(ugst_amt, 0)) sgst, b.gststatename par_name" +
" FROM ( select gstregno,clientcode, clientstatecode, branchstatecode, SEGMENT, webtel_invno, wdate," +
" trxtype, cgst_per, sgst_per, ugst_per, igst_per, taxable_value, item_gst, igst_amt," +
" cgst_amt, sgst_amt, ugst_amt from client_Invoice " +
" union all " +
" select gstregno,clientcode, clientstatecode, branchstatecode, SEGMENT, webtel_invno, wdate," +
" trxtype, cgst_per, sgst_per, ugst_per, igst_per, taxable_value, item_gst, igst_amt," +
" cgst_amt, sgst_amt, ugst_amt from cdclient_Invoice)" +
" a, gstnmaster b, gstnmaster d" +
" WHERE last_day(wdate) >= Last_day(to_date(:fromdt, 'yyyy-MM'))" +
" and last_day(wdate) <= last_day(to_date(:todt, 'yyyy-MM'))" +
" AND  b.apptype='CAP'" +
" AND  d.apptype='CAP'" +
" AND d.gststatecode = a.clientstatecode and a.branchstatecode = b.gststatecode " +
" AND a.gstregno is null " +
" and  b.gstnregno = :regno" +
" GROUP BY   " +
" a.gstregno, a.webtel_invno, b.gststatename, d.gststatename, b.gstnregno " +
" order by 7, 1, 3 ";
            // Relative paths resolve against the working directory, and the output name repeats
            // the registration and today's date, so a second export on the same day replaces the
            // first.
            if (File.Exists("WEBGSTTemplate.xlsx"))
            {
                if (File.Exists("WEBGST_" + cmbregno.SelectedItem.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy") + ".xlsx"))
                {
                    // A file still open in a spreadsheet program cannot be replaced.
                    try
                    {
                        File.Delete("WEBGST_" + cmbregno.SelectedItem.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy") + ".xlsx");
                    }
                    catch (IOException ex)
                    {
                        // The export stops here, and the earlier file is left as it is.
                        MessageBox.Show(ex.Message);
                        return;
                    }
                }
                // Copying keeps the template untouched and gives the output the template's layout.
                File.Copy("WEBGSTTemplate.xlsx", "WEBGST_" + cmbregno.SelectedItem.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy") + ".xlsx");
                FileInfo file = new FileInfo("WEBGST_" + cmbregno.SelectedItem.ToString() + "_" + DateTime.Now.ToString("dd_MM_yyyy") + ".xlsx");
                using (ExcelPackage pck = new ExcelPackage(file))
                {
                    // FirstOrDefault yields null when the template has no SALE sheet, and the
                    // first ws.Cells access then throws NullReferenceException.
                    var ws = pck.Workbook.Worksheets.FirstOrDefault(x => x.Name == "SALE");
                    using (OracleConnection con = new OracleConnection(Dal.GetConnectionSTR()))
                    {
                        con.Open();
                        OracleDataReader dr;
                        OracleCommand cmd = new OracleCommand(query, con);
                        // Without BindByName the command binds parameters by position. Here
                        // :fromdt, :todt and :regno each appear twice in the query, so name
                        // binding is needed.
                        cmd.BindByName = true;
                        cmd.Parameters.Add("fromdt", cmbDate.SelectedItem.ToString());
                        cmd.Parameters.Add("todt", cmbDateTo.SelectedItem.ToString());
                        cmd.Parameters.Add("regno", cmbregno.SelectedItem.ToString());
                        dr = cmd.ExecuteReader();
                        // Rows are written from row 3 down; rows 1 and 2 of the template are not
                        // touched.
                        int i = 3;
                        while (dr.Read())
                        {
                            ws.Cells[i, 1].Value = dr["gstregno"].ToString();
                            ws.Cells[i, 3].Value = dr["par_name"].ToString();
                            ws.Cells[i, 4].Value = dr["gststatename"].ToString();
                            ws.Cells[i, 5].Value = dr["clientgststatename"].ToString();
                            ws.Cells[i, 6].Value = dr["invoice_no"].ToString();
                            ws.Cells[i, 6].Style.Numberformat.Format = "0000000000000000";
                            ws.Cells[i, 7].Value = dr["pdate"].ToString();
                            double amt1 = 0.0;
                            // A value that does not parse under the current culture is written as
                            // 0.00, not left blank.
                            if (!double.TryParse(dr["total_value"].ToString(), out amt1))
                            { amt1 = 0.0; }
                            ws.Cells[i, 8].Value = amt1;
                            ws.Cells[i, 8].Style.Numberformat.Format = "#0.00";
                            // Columns 9 and 10 receive the same fixed text on every row.
                            ws.Cells[i, 9].Value = "997152";
                            ws.Cells[i, 6].Style.Numberformat.Format = "000000";
                            ws.Cells[i, 10].Value = "Services";
                            if (!double.TryParse(dr["taxable_value"].ToString(), out amt1))
                            { amt1 = 0.0; }
                            ws.Cells[i, 11].Value = amt1;
                            ws.Cells[i, 11].Style.Numberformat.Format = "#0.00";

                            double amt = 0.0;
                            // The tax cells stay empty when IGST is the text "0" or when the
                            // amount or rate fails to parse. Column 14 receives the full rate, for
                            // example 18.
                            if (dr["IGST"].ToString() != "0" && double.TryParse(dr["IGST"].ToString(), out amt1) && double.TryParse(dr["RATE"].ToString(), out amt))
                            {
                                ws.Cells[i, 14].Value = amt;
                                ws.Cells[i, 14].Style.Numberformat.Format = "#0.00";
                                ws.Cells[i, 15].Value = amt1;
                                ws.Cells[i, 15].Style.Numberformat.Format = "#0.00";
                            }
                            // CGST and SGST each show half the combined rate, so a rate of 18 puts
                            // 9 in column 16 and 9 in column 18, next to their amounts.
                            if (dr["CGST"].ToString() != "0" && double.TryParse(dr["CGST"].ToString(), out amt1) && double.TryParse(dr["RATE"].ToString(), out amt))
                            {
                                ws.Cells[i, 16].Value = (amt / 2);
                                ws.Cells[i, 16].Style.Numberformat.Format = "#0.00";
                                ws.Cells[i, 17].Value = amt1;
                                ws.Cells[i, 17].Style.Numberformat.Format = "#0.00";
                            }
                            if (dr["SGST"].ToString() != "0" && double.TryParse(dr["SGST"].ToString(), out amt1) && double.TryParse(dr["RATE"].ToString(), out amt))
                            {
                                ws.Cells[i, 18].Value = (amt / 2);
                                ws.Cells[i, 18].Style.Numberformat.Format = "#0.00";
                                ws.Cells[i, 19].Value = amt1;
                                ws.Cells[i, 19].Style.Numberformat.Format = "#0.00";
                            }

                            // Column 24 is "No" for every row, and i then moves to the next sheet
                            // row.
                            ws.Cells[i, 24].Value = "No";
                            i++;

                        }



                    }
                    // Saving writes the filled cells into the copied file; the template on disk
                    // does not change.
                    pck.Save();
                }
                // The full path shows where the relative file name was written.
                MessageBox.Show(file.FullName + " exported");
            }
            else
            {
                MessageBox.Show("Template file Missing WEBGSTTemplate.xlsx");
            }
        }
      

        /// <summary>
        /// Runs the export only when every combo has a selection; the export itself runs on the UI
        /// thread.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // With no invoices or registrations the combos have nothing selected.
            if (cmbDate.SelectedItem == null || cmbDateTo.SelectedItem == null || cmbregno.SelectedItem == null)
            {
                MessageBox.Show("Record not Exists");
                return;
            }
            writeexcelsale();
        }
    }
}
