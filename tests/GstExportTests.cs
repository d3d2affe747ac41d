/*
 * Fills the invoice, GST registration and party tables with three invoices, opens frmGstExport,
 * exports March 2024 for one registration and checks the SALE sheet of the written workbook cell
 * by cell. It then hides the template workbook and checks that a second export only reports it
 * missing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
using Reports.Reports;
using Xunit;

namespace Tests
{
    /// <summary>Export for GST (frmGstExport): the SALE sheet from the invoices of the months chosen.</summary>
    public class GstExportTests
    {
        /// <summary>
        /// Registration of state 27 in gstnmaster. The form lists it in cmbregno, and the export
        /// file name carries it.
        /// </summary>
        const string Reg = "27AAACR1234A1Z5";

        /// <summary>
        /// The four tables are cleared first so that rows from other tests add no months,
        /// registrations or invoices. P2 has no GSTIN, which the export shows as an empty first
        /// column.
        /// </summary>
        static void AddInvoices()
        {
            Env.Sql("delete from client_invoice", "delete from cdclient_invoice", "delete from gstnmaster", "delete from partymst",
                "insert into gstnmaster(apptype, gststatecode, gststatename, gstnregno) values ('CAP','27','Maharashtra','" + Reg + "'),('CAP','29','Karnataka','29AAACR1234A1Z1')",
                "insert into partymst(par_code, par_name, gstregno) values ('P1','Party One','29AAAPP1111P1Z1'),('P2','Party Two',null)",
                "insert into client_invoice(clientcode, clientstatecode, branchstatecode, segment, webtel_invno, wdate, trxtype, gstregno, igst_per, taxable_value, item_gst, igst_amt) values "
                    + "('P1','29','27','F&O','101','05-Mar-2024','B2B','29AAAPP1111P1Z1',18,100,18,18)",
                "insert into client_invoice(clientcode, clientstatecode, branchstatecode, segment, webtel_invno, wdate, trxtype, gstregno, cgst_per, sgst_per, taxable_value, item_gst, cgst_amt, sgst_amt) values "
                    + "('P2','27','27','CAP','102','10-Apr-2024','B2C',null,9,9,200,36,18,18)",
                "insert into cdclient_invoice(clientcode, clientstatecode, branchstatecode, segment, webtel_invno, wdate, trxtype, gstregno, igst_per, taxable_value, item_gst, igst_amt) values "
                    + "('P1','27','29','CAP','201','15-Mar-2024','B2B','29AAAPP1111P1Z1',18,50,9,9)");
        }

        [Fact]
        public void ExportWritesOneRowPerInvoiceAndSaysWhenTheTemplateIsMissing()
        {
            AddInvoices();
            // The form finds WEBGSTTemplate.xlsx and writes its export by relative path, so the
            // working directory is set to the assembly's folder. The File.Move calls below rely on
            // this too.
            string dir = Path.GetDirectoryName(typeof(frmGstExport).Assembly.Location);
            Environment.CurrentDirectory = dir;
            using (var form = new frmGstExport(Env.Param))
            {
                form.Show();
                // The months come from the invoice dates, newest first: April from invoice 102,
                // and March from 101 and 201.
                Assert.Equal(new[] { "2024-04", "2024-03" }, Ui.Get<ComboBox>(form, "cmbDate").Items.Cast<string>());
                ComboBox regs = Ui.Get<ComboBox>(form, "cmbregno");
                Assert.Equal(2, regs.Items.Count);
                regs.SelectedItem = Reg;
                Ui.Get<ComboBox>(form, "cmbDate").SelectedItem = "2024-03";
                var dialogs = new Dialogs();
                using (dialogs)
                    Ui.Click(form, "button1");
                // The exported name is expected to carry today's date as dd_MM_yyyy.
                string file = Path.Combine(dir, "WEBGST_" + Reg + "_" + DateTime.Now.ToString("dd_MM_yyyy") + ".xlsx");
                Assert.Equal(new[] { file + " exported" }, dialogs.Messages);
                using (var package = new ExcelPackage(new FileInfo(file)))
                {
                    ExcelWorksheet sale = package.Workbook.Worksheets["SALE"];
                    Assert.Equal("Invoice Number", sale.Cells[2, 6].Value);
                    // Row 3 is invoice 101 under IGST. 118.0 is its taxable value 100 plus GST 18,
                    // and columns 14 and 15 hold the IGST rate 18 and amount 18.
                    Assert.Equal(new object[] { "29AAAPP1111P1Z1", "Party One", "Maharashtra", "Karnataka", "101", "05/03/2024", 118.0, 18.0, 18.0 },
                        new[] { 1, 3, 4, 5, 6, 7, 8, 14, 15 }.Select(c => sale.Cells[3, c].Value));
                    // Row 4 is the B2C invoice 102, which has no GSTIN. Columns 16 to 19 hold CGST
                    // 9 and 18 and SGST 9 and 18, and its date is expected as 30/04/2024.
                    Assert.Equal(new object[] { "", "Maharashtra", "102", "30/04/2024", 9.0, 18.0, 9.0, 18.0 },
                        new[] { 1, 3, 6, 7, 16, 17, 18, 19 }.Select(c => sale.Cells[4, c].Value));
                    // Invoice 102 has no IGST, so its IGST cell stays empty. No fifth row is
                    // expected, so invoice 201 from cdclient_invoice is not exported.
                    Assert.Null(sale.Cells[4, 14].Value);
                    Assert.Null(sale.Cells[5, 1].Value);
                }

                File.Move("WEBGSTTemplate.xlsx", "template.moved");
                dialogs = new Dialogs();
                // The finally block puts the template back even if the click throws, so later
                // tests still find it.
                try
                {
                    using (dialogs)
                        Ui.Click(form, "button1");
                }
                finally
                {
                    File.Move("template.moved", "WEBGSTTemplate.xlsx");
                }
                Assert.Equal(new[] { "Template file Missing WEBGSTTemplate.xlsx" }, dialogs.Messages);
            }
        }
    }
}
