using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Reports.Data;
using Reports.Reports;
using Xunit;

namespace Tests
{
    /// <summary>Upload Data (frmUploadFiles): weekly files converted and sent to the exchange stand-in.</summary>
    public class UploadFilesTests
    {
        /// <summary>
        /// Folder beside the Reports.Data assembly where the form writes converted files and the
        /// reply files; Convert and Upload read from here.
        /// </summary>
        static readonly string Output = Path.Combine(Path.GetDirectoryName(typeof(Dal).Assembly.Location), "output");
        /// <summary>
        /// Created once when the type initialises; CreateDirectory returns the existing folder if
        /// it is already there, so later runs reuse it.
        /// </summary>
        static readonly string Files = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "weekly")).FullName;

        static frmUploadFiles Open()
        {
            // Dropping weeklypara makes the form's load recreate and seed it, which the first test
            // checks; stnmast gets three stations, all with member M1.
            Env.Sql("drop table if exists weeklypara", "delete from stnmast",
                "insert into stnmast(stn_code, stn_name, memberid) values ('N','NSE','M1'),('B','BSE','M1'),('M','MCX','M1')");
            var form = new frmUploadFiles(Env.Param);
            form.Show();
            return form;
        }

        /// <summary>What Config fills for each station, with the addresses pointing at the stand-in.</summary>
        static frmUploadFiles LoggedIn(string exch)
        {
            // The form is opened first because weeklypara only exists after its load has run.
            frmUploadFiles form = Open();
            foreach (string s in new[] { "N", "B", "M" })
                Env.Sql("update weeklypara set login_id='L1', password='pw', memberpan='AAAPA1234A', encryptkey='key1', batchsize=0, version='1.0', login='"
                    + Env.Url(s, "login") + "', holdingupload='" + Env.Url(s, "holding/") + "', cashupload='" + Env.Url(s, "cash/")
                    + "', eodbankbal='" + Env.Url(s, "bank/") + "', logout='" + Env.Url(s, "logout") + "' where stn_code='" + s + "'");
            // The station must be chosen before button2 is clicked so that the login is made for
            // it; the empty Dialogs closes any message box it raises.
            Ui.Get<ComboBox>(form, "cmbexch").SelectedValue = exch;
            using (new Dialogs())
                Ui.Click(form, "button2");
            return form;
        }

        static string Write(string name, params string[] lines)
        {
            // Files are written into the shared temp folder, and WriteAllLines replaces any
            // earlier file of the same name.
            string file = Path.Combine(Files, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        const string HoldingHeader = "Member PAN,Week Day,Demat,Account Type,UCC,Client Name,PAN,ISIN,Security Type,Commodity,Unit Type,Pledged,Free,Total";

        /// <summary>
        /// The file name carries the member PAN and the week's last date, which reappear in the
        /// output name and JSON. The second row's PAN ends in a digit where the others end in a
        /// letter, and the upload test expects that record's code to differ from the other two.
        /// </summary>
        static string HoldingCsv() => Write("AAAPA1234A_HS_09032024.csv", HoldingHeader,
            "AAAPA1234A,04-03-2024,IN30001111,BEN,C1,Client One,ABCDE1234F,INE002A01018,EQ,,Shares,0,10,10",
            "AAAPA1234A,04-03-2024,IN30002222,BEN,C2,Client Two,ABCDE12345,INE002A01018,EQ,,Shares,1.5,8.5,10",
            "AAAPA1234A,04-03-2024,IN30003333,BEN,C3,Client Three,PQRSX6789K,INE009A01021,EQ,,Shares,0,5,5");

        /// <summary>
        /// The second row leaves Remarks empty, which the NSE conversion turns into an empty quoted
        /// string.
        /// </summary>
        static string BankCsv() => Write("AAAPA1234A_BB_09032024.csv", "Sr.No.,Bank Name,Account No,Account Type,Balance,Date,IFSC,Branch,Remarks",
            "1,HDFC,50100,Current,1000.50,08-03-2024,HDFC0000001,Fort,ok",
            "2,SBI,30200,Current,2500,08-03-2024,SBIN0000002,Andheri,");

        static string Gunzip(string file)
        {
            // The GZipStream owns the file stream opened here and closes it when it is disposed.
            using (var gz = new GZipStream(File.OpenRead(file), CompressionMode.Decompress))
            using (var reader = new StreamReader(gz))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// The second row has only two of the three fields, and the cash upload test expects a
        /// different code for it.
        /// </summary>
        static string CashTxt() => Write("AAAPA1234A_CC_09032024.txt", "Sr.No.,Particulars,Amount", "1,Cash in hand,500", "2,Fixed deposit");

        /// <summary>Picks the file type, clicks the button and answers its open-file dialog with the file; the messages shown.</summary>
        static string[] Pick(frmUploadFiles form, string button, string type, string file)
        {
            // Picks the first file type whose text starts with the given prefix, such as "1".
            ComboBox types = Ui.Get<ComboBox>(form, "cmbfiletype");
            types.SelectedItem = types.Items.Cast<string>().First(t => t.StartsWith(type));
            // Dialogs is created before the click so that its timer is running when the modal
            // open-file dialog appears; its Messages list stays readable after Dispose.
            var dialogs = new Dialogs(Ui.OpenFile(file));
            using (dialogs)
                Ui.Click(form, button);
            return dialogs.Messages.ToArray();
        }

        /// <summary>Select File of the type given; the output file named, unzipped.</summary>
        static string Convert(frmUploadFiles form, string type, string file, string output)
        {
            // Deleting first means a file left by an earlier run cannot pass for new output; if
            // nothing is written, Gunzip throws.
            File.Delete(Path.Combine(Output, output));
            Pick(form, "button4", type, file);
            return Gunzip(Path.Combine(Output, output));
        }

        /// <summary>Upload of an output file with the type given; the codes of the reply it kept.</summary>
        static string[] Upload(frmUploadFiles form, string type, string file, string records)
        {
            // Only ".gz" is stripped, so "AAAPA1234A_HS_09032024_01.txt.gz" gives
            // "AAAPA1234A_HS_09032024_01.txt_res.txt".
            string res = Path.Combine(Output, Path.GetFileNameWithoutExtension(file) + "_res.txt");
            File.Delete(res);
            Pick(form, "button3", type, Path.Combine(Output, file));
            // Takes the first entry of each record's "code" array, in record order.
            return JObject.Parse(File.ReadAllText(res))[records].Select(r => (string)r["code"][0]).ToArray();
        }

        [Fact]
        public void LoadCreatesAndSeedsWeeklyparaAndListsItsStations()
        {
            using (frmUploadFiles form = Open())
            {
                // Station N is seeded with the member from stnmast and a live login address, while
                // B is left without one.
                DataRow n = Env.Table("select * from weeklypara where stn_code='N'").Rows[0];
                Assert.Equal("M1", n["MEMBER_ID"]);
                Assert.Equal("https://www.devconnect2nse.com/inspectionapi/login", n["LOGIN"]);
                Assert.Equal(DBNull.Value, Env.Table("select login from weeklypara where stn_code='B'").Rows[0][0]);
                ComboBox stations = Ui.Get<ComboBox>(form, "cmbexch");
                Assert.Equal(3, stations.Items.Count);
                Assert.Equal("N", stations.SelectedValue);
                stations.SelectedValue = "B";
                // Select File is hidden once B is selected.
                Assert.False(Ui.Get<Button>(form, "button4").Visible);
            }
        }

        [Fact]
        public void CloudStartLooksUpTheLicenceAndIsRefused()
        {
            Env.Start();
            // An empty licence number with a "^CLOUD" parameter makes the constructor prompt;
            // Cancel is pressed and the constructor is expected to throw.
            Dal.AddAppSettings("LICNO", "");
            using (new Dialogs(f => f.Controls.OfType<Button>().First(b => b.Text == "Cancel").PerformClick()))
                Assert.Throws<IndexOutOfRangeException>(() => new frmUploadFiles("x^CLOUD"));
        }

        [Fact]
        public void ConfigSavesTheWeeklySettings()
        {
            using (frmUploadFiles form = Open())
            {
                // Edits N's row in the config dialog's grid table, saves it and closes the dialog;
                // the only message expected is "Saved".
                var dialogs = new Dialogs(f =>
                {
                    DataRow n = ((DataTable)Ui.Get<DataGridView>(f, "grid").DataSource).Select("STN_CODE='N'")[0];
                    n["LOGIN_ID"] = "L1";
                    n["LOGIN"] = Env.Url("N", "login");
                    Ui.Click(f, "btnSave");
                    f.Close();
                });
                using (dialogs)
                    Ui.Click(form, "button1");
                Assert.Equal(new[] { "Saved" }, dialogs.Messages);
                DataRow saved = Env.Table("select * from weeklypara where stn_code='N'").Rows[0];
                Assert.Equal(new object[] { "L1", Env.Url("N", "login") }, new[] { saved["LOGIN_ID"], saved["LOGIN"] });
            }
        }

        [Fact]
        public void LoginLocksTheExchangeAndAWrongPasswordIsRefused()
        {
            using (frmUploadFiles form = LoggedIn("N"))
            {
                Assert.True(Ui.Get<Button>(form, "button3").Enabled);
                Assert.False(Ui.Get<Button>(form, "button2").Enabled);
                Assert.False(Ui.Get<ComboBox>(form, "cmbexch").Enabled);
            }
            // Every station gets the wrong password, and a fresh form is used so that login is not
            // already locked.
            Env.Sql("update weeklypara set password='wrong'");
            using (frmUploadFiles form = new frmUploadFiles(Env.Param))
            {
                form.Show();
                using (new Dialogs())
                    Ui.Click(form, "button2");
                Assert.False(Ui.Get<Button>(form, "button3").Enabled);
                Assert.Contains(Ui.Lines(form), l => l.StartsWith("Error No. : 602"));
            }
        }

        [Fact]
        public void SelectFileConvertsEachFileTypeForNseAndMcx()
        {
            using (frmUploadFiles form = Open())
            {
                // lastWeekDay comes from the file name's 09032024 and weekDay from the rows'
                // 04-03-2024.
                JObject n = JObject.Parse(Convert(form, "1", HoldingCsv(), "AAAPA1234A_HS_09032024_01.txt.gz"));
                Assert.Equal(new[] { "AAAPA1234A", "09-03-2024", "04-03-2024" }, new[] { "memberPan", "lastWeekDay", "weekDay" }.Select(k => (string)n[k]));
                Assert.Equal(new[] { "1", "2", "3" }, n["holdingData"].Select(r => (string)r["recId"]));
                Assert.Equal("8.5", (string)n["holdingData"][1]["freeBalQty"]);
                // Cash files are only gzipped, so the unzipped output equals the input text.
                Assert.Equal(File.ReadAllText(CashTxt()), Convert(form, "2", CashTxt(), "AAAPA1234A_CC_09032024.gz"));
                Assert.Equal("{BankBalanceData:[{SrNo:1,Bank Name:HDFC,Account No:50100,Account Type:\"Current\",Balance:\"1000.50\",Date:\"08-03-2024\",IFSC:\"HDFC0000001\",Branch:\"Fort\",Remarks:\"ok\"},"
                    + "{SrNo:2,Bank Name:SBI,Account No:30200,Account Type:\"Current\",Balance:\"2500\",Date:\"08-03-2024\",IFSC:\"SBIN0000002\",Branch:\"Andheri\",Remarks:\"\"}]}",
                    Convert(form, "3", BankCsv(), "AAAPA1234A_BB_09032024.txt.gz"));
                // Converted before logging in: nothing to upload with yet.
                Assert.False(Ui.Get<Button>(form, "button3").Enabled);
                // A file not read whole is not converted.
                Assert.Equal(new[] { "File is not in proper format" },
                    Pick(form, "button4", "1", Write("AAAPA1234A_HS_10032024.csv", HoldingHeader, "AAAPA1234A,04-03-2024,IN30001111,BEN")));
                // A name without the PAN and date parts must not produce the converted message.
                Assert.DoesNotContain(Pick(form, "button4", "1", Write("HS.csv", HoldingHeader, "AAAPA1234A,04-03-2024,IN30001111,BEN,C1,Client One,ABCDE1234F,INE002A01018,EQ,,Shares,0,10,10")),
                    message => message.StartsWith("files converted"));
                Assert.Equal(new[] { "File is not in proper format" },
                    Pick(form, "button4", "3", Write("AAAPA1234A_BB_10032024.csv", "Sr.No.,Bank Name,Account No,Account Type,Balance,Date,IFSC,Branch,Remarks", "1,HDFC")));
                // The empty message list is drawn with index -1.
                Ui.DrawNoItem(form);

                // For MCX the bank output name has no ".txt", and the same JSON is also written to
                // a .json file.
                Ui.Get<ComboBox>(form, "cmbexch").SelectedValue = "M";
                JObject m = JObject.Parse(Convert(form, "1", HoldingCsv(), "AAAPA1234A_HS_09032024_01.txt.gz"));
                Assert.Equal("A", (string)m["holdingData"][0]["action"]);
                Assert.NotNull(m["holdingData"][0]["nameOfSecOrCommodity"]);
                Assert.Equal(File.ReadAllText(CashTxt()), Convert(form, "2", CashTxt(), "AAAPA1234A_CC_09032024.gz"));
                string json = Convert(form, "3", BankCsv(), "AAAPA1234A_BB_09032024.gz");
                Assert.StartsWith("{BankBalanceData:[{SrNo:1,Bank Name:HDFC,Account No:50100,Account Type:Current,", json);
                Assert.Equal(json, File.ReadAllText(Path.Combine(Output, "AAAPA1234A_BB_09032024.json")));
            }
        }

        /// <summary>
        /// Produces the output files that Upload later sends, for the station currently selected.
        /// </summary>
        static void SelectFiles(frmUploadFiles form)
        {
            Pick(form, "button4", "1", HoldingCsv());
            Pick(form, "button4", "2", CashTxt());
            Pick(form, "button4", "3", BankCsv());
        }

        [Fact]
        public void UploadSendsEachFileTypeAndKeepsTheReplies()
        {
            using (frmUploadFiles form = LoggedIn("N"))
            {
                SelectFiles(form);
                // The codes follow the record order of the files converted above.
                Assert.Equal(new[] { "701", "702", "701" }, Upload(form, "1", "AAAPA1234A_HS_09032024_01.txt.gz", "holdingData"));
                Assert.Equal(new[] { "701", "706" }, Upload(form, "2", "AAAPA1234A_CC_09032024.gz", "records"));
                Assert.Equal(new[] { "701", "707" }, Upload(form, "3", "AAAPA1234A_BB_09032024.txt.gz", "records"));
            }
            using (frmUploadFiles form = LoggedIn("B"))
            {
                // Sends N's converted holding file under a B session; the reply's hdrCode is read
                // from the message list rather than from a _res.txt file.
                Pick(form, "button3", "1", Path.Combine(Output, "AAAPA1234A_HS_09032024_01.txt.gz"));
                Assert.Equal("603", (string)JObject.Parse(Ui.Lines(form).Last(l => l.Contains("hdrCode")))["hdrCode"]);
            }
            using (frmUploadFiles form = LoggedIn("M"))
            {
                // M converts again because its bank output has a different name from N's.
                SelectFiles(form);
                Assert.Equal(new[] { "701", "702", "701" }, Upload(form, "1", "AAAPA1234A_HS_09032024_01.txt.gz", "holdingData"));
                Assert.Equal(new[] { "701", "706" }, Upload(form, "2", "AAAPA1234A_CC_09032024.gz", "records"));
                Assert.Equal(new[] { "701", "707" }, Upload(form, "3", "AAAPA1234A_BB_09032024.gz", "records"));
            }
        }

        [Fact]
        public void AFailedUploadIsReportedAndTheInputsStayEnabled()
        {
            using (frmUploadFiles form = LoggedIn("N"))
            {
                Pick(form, "button4", "1", HoldingCsv());
                // B's replies are not gzip, as N's must be.
                Env.Sql("update weeklypara set holdingupload='" + Env.Url("B", "holding/") + "' where stn_code='N'");
                // Logs out and back in after the row is changed, so that the new session runs with
                // the changed upload address.
                Ui.Click(form, "button6");
                using (new Dialogs())
                    Ui.Click(form, "button2");
                string[] messages = Pick(form, "button3", "1", Path.Combine(Output, "AAAPA1234A_HS_09032024_01.txt.gz"));
                // The failed upload gives exactly one message, and it is not the success message.
                Assert.DoesNotContain(messages, m => m.StartsWith("files Uploded"));
                Assert.Single(messages);
                // Both buttons stay usable after the failure, so the upload can be tried again.
                Assert.True(Ui.Get<Button>(form, "button3").Enabled);
                Assert.True(Ui.Get<Button>(form, "button4").Enabled);
            }
        }

        [Fact]
        public void LogoutEndsTheSessionAndUnlocksLogin()
        {
            using (frmUploadFiles form = LoggedIn("N"))
            {
                Ui.Click(form, "button6");
                Assert.Contains("Logout 601 Status : = Success Description : Success", Ui.Lines(form));
                Assert.True(Ui.Get<Button>(form, "button2").Enabled);
                Assert.True(Ui.Get<ComboBox>(form, "cmbexch").Enabled);
                Assert.False(Ui.Get<Button>(form, "button3").Enabled);
            }
        }
    }
}
