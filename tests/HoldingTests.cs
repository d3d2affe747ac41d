using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Reports.Data;
using Reports.Reports;
using Xunit;

namespace Tests
{
    /// <summary>Holding Upload Api (frmHolding) against the database and the exchange stand-in.</summary>
    public class HoldingTests
    {
        /// <summary>
        /// The week runs from Monday 04-Mar-2024 to Saturday 09-Mar-2024, the only pair the login
        /// accepts without a date message.
        /// </summary>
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

        /// <summary>
        /// The Dialogs scope takes the message box the login shows, so the test goes on without
        /// anyone clicking it.
        /// </summary>
        static frmHolding LoggedIn(string exch = "N")
        {
            frmHolding form = Open(exch);
            using (new Dialogs())
                Ui.Click(form, "btnLogin");
            return form;
        }

        /// <summary>
        /// gridControl1 is only a container, and the grid the tests read is its first child
        /// control.
        /// </summary>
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

        /// <summary>
        /// Three holdingpara rows give three stations, and N is selected because Open passed N.
        /// </summary>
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
                    Ui.Click(form, "btnLogin");
                Assert.False(Ui.Get<Button>(form, "btnShow").Enabled);
                Assert.Contains(Ui.Lines(form), l => l.StartsWith("Error No. : 602"));
            }
        }

        /// <summary>
        /// The second holding borrows the first one's login through nLogin, so it has a token. Its
        /// upload address is port 1, where nothing listens, so Uploadrecords is expected to return
        /// "Error" rather than throw.
        /// </summary>
        [Fact]
        public void HoldingLogsInAndReportsAFailedUploadWithoutAMessageHandler()
        {
            Env.ResetHolding();
            var quiet = new holding("N");
            using (new Dialogs())
                quiet.GetLogin();
            Assert.True(quiet.IsLogin);
            Env.Sql("update holdingpara set holdingupload='http://127.0.0.1:1/N/holding'");
            Assert.Equal("Error", new holding("N") { nLogin = quiet.nLogin }.Uploadrecords("HOLD", "{}"));
        }

        static int Sessions() => Convert.ToInt32(Env.Table("select count(*) from pg_stat_activity where datname='reports_test'").Rows[0][0]);

        /// <summary>
        /// Makes calls that open connections, two of which fail on purpose. It then waits up to 3
        /// seconds (30 × 100 ms) for the session count to fall back to where it started. The last
        /// check shows that updateData really wrote recid 1's status.
        /// </summary>
        [Fact]
        public void DatabaseCallsCloseTheirConnectionsAndPassOnFailures()
        {
            Env.ResetHolding();
            Env.AddHoldings("N");
            int before = Sessions();
            new holding("N");
            Dal.getTable("select stn_code from holdingpara");
            var statuses = new List<Statusupdate> { new Statusupdate { STATUS = "Success", rect = "1", EXCH = "N", recid = "1", holddate = "04-Mar-2024" } };
            holding.updateData(ref statuses);
            Assert.ThrowsAny<Exception>(() => Dal.Excutecomd("update no_such_table set x = 1"));
            Assert.ThrowsAny<Exception>(() => Dal.Excuteddl("create table holdingpara (x int)"));
            // A closed connection's server session ends a moment later.
            for (int i = 0; i < 30 && Sessions() > before; i++)
                Thread.Sleep(100);
            Assert.InRange(Sessions(), 0, before);
            Assert.Equal("Success", Row(1)["STATUS"]);
        }

        /// <summary>
        /// The week's three rows are shown and split into batches of 2 and 1, kept in hs1 under the
        /// week date 04-03-2024.
        /// </summary>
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

                // A week with no rows leaves nothing to upload.
                Ui.Get<DateTimePicker>(form, "dtWeekday").Value = new DateTime(2024, 3, 11);
                Ui.Get<DateTimePicker>(form, "dtLastweekDate").Value = new DateTime(2024, 3, 16);
                var dialogs = new Dialogs();
                using (dialogs)
                {
                    Ui.Click(form, "btnShow");
                    Ui.Click(form, "btnUpload");
                }
                Assert.Equal(new[] { "Record not Exists" }, dialogs.Messages);
                Assert.DoesNotContain(Ui.Lines(form), l => l.StartsWith("Upload Message"));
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

        /// <summary>
        /// Annex C takes the nil-holding rows. One record lands in batch 1, recid 4 is uploaded,
        /// and holding row 1 keeps a null status.
        /// </summary>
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
                // With an ISIN of BAD, recid 2 fails the ISIN check (703) as well as the PAN check
                // (702). The row click therefore lists both descriptions, run together, under the
                // 603 header text.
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
        public void UploadResponseAppliesEveryReplyOfASavedFile()
        {
            using (frmHolding form = LoggedIn())
            {
                Ui.Click(form, "btnShow");
                // Both batches go out early in one second, so one file keeps both replies.
                Thread.Sleep(1000 - DateTime.Now.Millisecond);
                DateTime started = DateTime.Now;
                Ui.Click(form, "btnUpload");
                // Single fails unless exactly one .rsp file under a HOLD_N_ folder was written
                // since the upload began. The status columns are then cleared so that only the
                // saved file can fill them again.
                string saved = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(Dal).Assembly.Location), "Response"), "*.rsp", SearchOption.AllDirectories)
                    .Single(f => Path.GetFileName(Path.GetDirectoryName(f)).StartsWith("HOLD_N_") && File.GetLastWriteTime(f) >= started);
                object[] ackids = new[] { 1, 2, 3 }.Select(r => Row(r)["ACKID"]).ToArray();
                Env.Sql("update sebi_benholding_API set status=null, status_code=null, hdrcode=null, hdrstatus=null, ackid=null");

                // The file dialog is answered with the saved file. Loading it must restore the
                // same ackIds and statuses the live upload wrote.
                using (new Dialogs(Ui.OpenFile(saved)))
                    Ui.Click(form, "button2");
                Assert.Equal(ackids, new[] { 1, 2, 3 }.Select(r => Row(r)["ACKID"]));
                Assert.Equal(new[] { "Success", "Rejected", "Success" }, new[] { 1, 2, 3 }.Select(r => Row(r)["STATUS"]));
            }
        }

        [Fact]
        public void LoginSaysWhichWeekDatesAreWrong()
        {
            using (frmHolding form = Open())
            {
                // The empty message list is drawn with index -1.
                Ui.DrawNoItem(form);
                // Sets both pickers, presses Login and returns the messages it shows.
                string[] Messages(string weekDay, string lastWeekDay)
                {
                    Ui.Get<DateTimePicker>(form, "dtWeekday").Value = DateTime.Parse(weekDay);
                    Ui.Get<DateTimePicker>(form, "dtLastweekDate").Value = DateTime.Parse(lastWeekDay);
                    var dialogs = new Dialogs();
                    using (dialogs)
                        Ui.Click(form, "btnLogin");
                    return dialogs.Messages.ToArray();
                }
                // 12-Mar-2024 is a Tuesday and 08-Mar-2024 a Friday, so all three date messages
                // appear.
                Assert.Contains(" Last week Date  should be Saturday\r\n weekDate should be Monday\r\n Week Date is  Greater Than Last week Date \r\n",
                    Messages("12-Mar-2024", "08-Mar-2024"));
                // 11-Mar-2024 is a Monday and 09-Mar-2024 a Saturday, so only the order is wrong.
                // No login is attempted, so the message list stays empty.
                Assert.Contains(" Week Date is  Greater Than Last week Date \r\n", Messages("11-Mar-2024", "09-Mar-2024"));
                Assert.Empty(Ui.Lines(form));
                Assert.DoesNotContain(Messages("04-Mar-2024", "09-Mar-2024"), m => m.Contains("Week Date") || m.Contains("weekDate"));
            }
        }

        [Fact]
        public void ConfigSavesAnEditedHoldingparaRow()
        {
            // The Config dialog's grid is bound to a DataTable. Editing B's LOGIN_ID there and
            // pressing Save must change only B's row, while N keeps L1.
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
        /// <summary>
        /// Raises the protected header-click handler through reflection with the right button and
        /// row -1, the header row. Callers then read grid.ContextMenuStrip for that column.
        /// </summary>
        static void RightClick(DataGridView grid, int column)
        {
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(column, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
        }

        /// <summary>
        /// Clicks the first menu item whose text matches exactly. First throws when no item
        /// matches.
        /// </summary>
        static void MenuClick(DataGridView grid, string item) =>
            grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == item).PerformClick();

        /// <summary>The colour the grid paints a cell with, scrolled to its column.</summary>
        static int Painted(DataGridView grid, int row, int column)
        {
            // GetCellDisplayRectangle gives an empty rectangle for a cell that is scrolled out of
            // view, so the column is brought in view first.
            grid.FirstDisplayedScrollingColumnIndex = column;
            Rectangle cell = grid.GetCellDisplayRectangle(column, row, false);
            using (var bitmap = new Bitmap(grid.Width, grid.Height))
            {
                grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size));
                // The pixel 2 px inside the top-left corner avoids the grid lines.
                return bitmap.GetPixel(cell.Left + 2, cell.Top + 2).ToArgb();
            }
        }

        [Fact]
        public void ColumnMenuEditsConditionsCaptionsAndLayouts()
        {
            using (frmHolding form = LoggedIn())
            {
                Ui.Click(form, "btnShow");
                Ui.Click(form, "btnUpload");
                Ui.Click(form, "btnStatus");
                DataGridView grid = Grid(form);
                int Column(string caption) => grid.Columns.Cast<DataGridViewColumn>().First(c => c.HeaderText == caption).Index;
                int pan = Column("PAN"), total = Column("TOTALQTY"), ucc = Column("UCC");
                // The three handlers answer the three dialogs in order. The first presses OK with
                // no value (giving "Enter a value") and then sets a PAN. The second cancels the
                // next simple editor, and the third sets an expression on TOTALQTY.
                var dialogs = new Dialogs(
                    f =>
                    {
                        Ui.Click(f, "btnOk");
                        Ui.Get<TextBox>(f, "txtValue").Text = "PQRSX6789K";
                        Ui.Click(f, "btnOk");
                    },
                    f => Ui.Click(f, "btnCancel"),
                    f =>
                    {
                        Ui.Get<TextBox>(f, "txtExpression").Text = "[TOTALQTY] > 5";
                        Ui.Click(f, "btnOk");
                    });
                using (dialogs)
                {
                    RightClick(grid, pan);
                    MenuClick(grid, "Simple conditions editor (0)");
                    RightClick(grid, pan);
                    MenuClick(grid, "Simple conditions editor (1)");
                    RightClick(grid, total);
                    MenuClick(grid, "Expression conditions editor (0)");
                }
                Assert.Equal(new[] { "Enter a value" }, dialogs.Messages);
                RightClick(grid, pan);
                string[] items = grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                // The counts in the menu texts belong to the clicked column. PAN now has one
                // simple condition, and its expression count stays 0 because the expression went
                // on TOTALQTY.
                Assert.Equal(new[] { "Simple conditions editor (1)", "Expression conditions editor (0)" }, items.Take(2));
                int pink = Color.LightPink.ToArgb();
                // Rows matching a condition are painted light pink: PAN's condition marks row 2,
                // and TOTALQTY > 5 marks row 1.
                Assert.Equal(new[] { false, true }, new[] { 1, 2 }.Select(r => Painted(grid, r, pan) == pink));
                Assert.Equal(new[] { true, false }, new[] { 1, 2 }.Select(r => Painted(grid, r, total) == pink));

                RightClick(grid, ucc);
                using (new Dialogs(Ui.Answer("Client code")))
                    MenuClick(grid, "Change Column Caption");
                Assert.Equal("Client code", grid.Columns[ucc].HeaderText);
                // The layout saved here holds the "Client code" caption, so renaming the column to
                // "Other" and then restoring the default brings "Client code" back.
                MenuClick(grid, "Set Defaul Layout");
                using (new Dialogs(Ui.Answer("Other")))
                    MenuClick(grid, "Change Column Caption");
                MenuClick(grid, "Restore Default");
                Assert.Equal("Client code", grid.Columns[ucc].HeaderText);

                using (new Dialogs(Ui.Answer("0.0")))
                    MenuClick(grid, "Change Display Format");
                using (new Dialogs(Ui.Answer("Extra")))
                    MenuClick(grid, "Add Custom Column");
                Assert.Equal("10.0", grid.Rows[0].Cells[Column("TOTALQTY")].FormattedValue);
                // Add Custom Column appends the new column last, with the answered caption.
                Assert.Equal("Extra", grid.Columns[grid.Columns.Count - 1].HeaderText);
            }
        }
    }
}
