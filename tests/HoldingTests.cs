using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Reports.Data;
using Reports.Reports;
using Xunit;

namespace Tests
{
    /// <summary>Holding Upload Api (frmHolding) against the database and the exchange stand-in.</summary>
    public class HoldingTests
    {
        static frmHolding Open(string exch = "N")
        {
            Env.ResetHolding();
            Env.AddHoldings(exch);
            // A fresh start: no batches left from another screen.
            hold.hn1 = null;
            hold.hs1 = null;
            var form = new frmHolding(Env.Param + "^" + exch + "^04-Mar-2024^09-Mar-2024");
            form.Show();
            return form;
        }

        static frmHolding LoggedIn(string exch = "N")
        {
            frmHolding form = Open(exch);
            using (new Dialogs())
                Ui.Click(form, "txtLogin");
            return form;
        }

        static DataGridView Grid(frmHolding form) => (DataGridView)Ui.Get<Control>(form, "gridControl1").Controls[0];

        static DataRow Row(int recid) => Env.Table("select * from sebi_benholding_API where recid=" + recid).Rows[0];

        [Fact]
        public void SettingsDialogRefusesAnEmptyIpAndSavesAValidOne()
        {
            Env.Start();
            Dal.AddAppSettings("DBIP", "");
            var dialogs = new Dialogs(f =>
            {
                Ui.Click(f, "btnSave");
                Ui.Get<TextBox>(f, "txtIp").Text = "127.0.0.1";
                Ui.Click(f, "btnSave");
            });
            using (dialogs)
            using (new frmGstExport(Env.Param)) { }
            Assert.Equal(new[] { "Enter a valid IP address" }, dialogs.Messages);
            Assert.Equal("127.0.0.1", Variables.dbip);
            Assert.Equal("127.0.0.1", ConfigurationManager.AppSettings["DBIP"]);
        }

        [Fact]
        public void StationListShowsTheHoldingparaRows()
        {
            using (frmHolding form = Open())
            {
                ComboBox stations = Ui.Get<ComboBox>(form, "cmbexch");
                Assert.Equal(3, stations.Items.Count);
                Assert.Equal("N", stations.SelectedValue);
            }
        }

        [Theory]
        [InlineData("N")]
        [InlineData("B")]
        [InlineData("M")]
        public void LoginGetsATokenAndAWrongPasswordIsRefused(string exch)
        {
            using (frmHolding form = LoggedIn(exch))
            {
                Assert.True(Ui.Get<Button>(form, "btnShow").Enabled);
                Assert.Contains(Ui.Lines(form), l => l.StartsWith("Login  Sucessfully 601"));
                Env.Sql("update holdingpara set password='wrong'");
                using (new Dialogs())
                    Ui.Click(form, "txtLogin");
                Assert.False(Ui.Get<Button>(form, "btnShow").Enabled);
                Assert.Contains(Ui.Lines(form), l => l.StartsWith("Error No. : 602"));
            }
        }

        [Fact]
        public void ShowBatchesTheWeekRowsByBatchSize()
        {
            using (frmHolding form = LoggedIn())
            {
                Ui.Click(form, "btnShow");
                Assert.Equal(3, Grid(form).Rows.Count);
                Memberdata_batch batches = hold.hs1["04-03-2024"];
                Assert.Equal(new[] { 2, 1 }, batches.HN.Values.Select(m => m.holdingData.Count));
                Assert.True(Ui.Get<Button>(form, "btnUpload").Enabled);
            }
        }

        [Theory]
        [InlineData("N")]
        [InlineData("B")]
        public void UploadWritesEachRecordsStatusBack(string exch)
        {
            using (frmHolding form = LoggedIn(exch))
            {
                Ui.Click(form, "btnShow");
                Ui.Click(form, "btnUpload");
                Assert.Contains(Ui.Lines(form), l => l.StartsWith("Upload Message : 603"));
                Assert.Contains(Ui.Lines(form), l => l.StartsWith("Upload Message : 601"));
                Assert.Equal(new object[] { "Success", "701", "603" }, new[] { "STATUS", "STATUS_CODE", "HDRCODE" }.Select(c => Row(1)[c]));
                Assert.Equal(new object[] { "Rejected", "702", "603" }, new[] { "STATUS", "STATUS_CODE", "HDRCODE" }.Select(c => Row(2)[c]));
                Assert.Equal(new object[] { "Success", "701", "601" }, new[] { "STATUS", "STATUS_CODE", "HDRCODE" }.Select(c => Row(3)[c]));
                Assert.NotEqual(Row(1)["ACKID"], Row(3)["ACKID"]);
            }
        }

        [Fact]
        public void AnnexCUploadsTheNilRows()
        {
            using (frmHolding form = LoggedIn())
            {
                Ui.Get<RadioButton>(form, "rbC").Checked = true;
                Ui.Click(form, "btnShow");
                Assert.Single(hold.hn1["04-03-2024"].HN[1].holdingData);
                Ui.Click(form, "btnUpload");
                Assert.Equal("Success", Row(4)["STATUS"]);
                Assert.Equal(DBNull.Value, Row(1)["STATUS"]);
            }
        }

        [Fact]
        public void StatusShowsSentRowsAndARowClickDescribesItsCodes()
        {
            Env.ResetHolding();
            using (frmHolding form = LoggedIn())
            {
                Env.Sql("update sebi_benholding_API set isincode='BAD' where recid=2");
                Ui.Click(form, "btnShow");
                Ui.Click(form, "btnUpload");
                Ui.Click(form, "btnStatus");
                DataGridView grid = Grid(form);
                Assert.Equal(3, grid.Rows.Count);
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == "2").Index;
                var dialogs = new Dialogs();
                using (dialogs)
                    typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, row) });
                Assert.Equal("Accepted, some records have errors\r\nInvalid PANInvalid ISIN\r\n\r\n", dialogs.Messages.Single());
            }
        }

        [Fact]
        public void UploadResponseAppliesTheFirstReplyOfASavedFile()
        {
            using (frmHolding form = LoggedIn())
            {
                DateTime started = DateTime.Now.AddSeconds(-1);
                Ui.Click(form, "btnShow");
                Ui.Click(form, "btnUpload");
                string saved = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(Dal).Assembly.Location), "Response"), "HOLD_N_*.rsp")
                    .Where(f => File.GetLastWriteTime(f) >= started).OrderBy(File.GetLastWriteTime).First();
                object ackid = Row(1)["ACKID"];
                Env.Sql("update sebi_benholding_API set status=null, status_code=null, hdrcode=null, ackid=null");

                holding.uploaddata(saved);
                Assert.Equal(new object[] { ackid, "Success" }, new[] { Row(1)["ACKID"], Row(1)["STATUS"] });
                Assert.Equal("Rejected", Row(2)["STATUS"]);

                string other = Path.Combine(Path.GetTempPath(), "notes.rsp");
                File.WriteAllText(other, "{}");
                Assert.Throws<ArgumentException>(() => holding.uploaddata(other));
            }
        }

        [Fact]
        public void ConfigSavesAnEditedHoldingparaRow()
        {
            using (frmHolding form = Open())
            {
                var dialogs = new Dialogs(f =>
                {
                    DataTable rows = (DataTable)Ui.Get<DataGridView>(f, "grid").DataSource;
                    rows.Select("STN_CODE='B'")[0]["LOGIN_ID"] = "L9";
                    Ui.Click(f, "btnSave");
                    f.Close();
                });
                using (dialogs)
                    Ui.Call(form, "btnConfig_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Saved" }, dialogs.Messages);
                Assert.Equal("L9", Env.Table("select login_id from holdingpara where stn_code='B'").Rows[0][0]);
                Assert.Equal("L1", Env.Table("select login_id from holdingpara where stn_code='N'").Rows[0][0]);
            }
        }
        static void RightClick(DataGridView grid, int column)
        {
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(column, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
        }

        static void MenuClick(DataGridView grid, string item) =>
            grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick();

        [Fact]
        public void ColumnMenuEditsConditionsCaptionsAndLayouts()
        {
            using (frmHolding form = LoggedIn())
            {
                Ui.Click(form, "btnShow");
                Ui.Click(form, "btnUpload");
                Ui.Click(form, "btnStatus");
                DataGridView grid = Grid(form);
                int ucc = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "UCC").Index;
                RightClick(grid, ucc);
                var dialogs = new Dialogs(
                    f =>
                    {
                        Ui.Click(f, "btnOk");
                        Ui.Get<TextBox>(f, "txtValue").Text = "C2";
                        Ui.Click(f, "btnOk");
                    },
                    f =>
                    {
                        Ui.Get<TextBox>(f, "txtExpression").Text = "[STATUS] = 'Rejected'";
                        Ui.Click(f, "btnOk");
                    });
                using (dialogs)
                {
                    MenuClick(grid, "Simple conditions editor (0)");
                    MenuClick(grid, "Expression conditions editor (0)");
                }
                Assert.Equal(new[] { "Enter a value" }, dialogs.Messages);
                RightClick(grid, ucc);
                string[] items = grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                Assert.Equal(new[] { "Simple conditions editor (1)", "Expression conditions editor (1)" }, items.Take(2));

                using (new Dialogs(Ui.Answer("Client code")))
                    MenuClick(grid, "Change Column Caption");
                Assert.Equal("Client code", grid.Columns[ucc].HeaderText);
                MenuClick(grid, "Set Defaul Layout");
                using (new Dialogs(Ui.Answer("Other")))
                    MenuClick(grid, "Change Column Caption");
                MenuClick(grid, "Restore Default");
                Assert.Equal("Client code", grid.Columns[ucc].HeaderText);

                using (new Dialogs(Ui.Answer("0.0")))
                    MenuClick(grid, "Change Display Format");
                using (new Dialogs(Ui.Answer("Extra")))
                    MenuClick(grid, "Add Custom Column");
                DataGridViewColumn total = grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == "TOTALQTY");
                Assert.Equal("10.0", grid.Rows[0].Cells[total.Index].FormattedValue);
                Assert.Equal("Extra", grid.Columns[grid.Columns.Count - 1].HeaderText);
            }
        }
    }
}
