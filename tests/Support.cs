using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ExchangeStub;
using Oracle.ManagedDataAccess.Client;
using Reports.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The test database (reports_test, made by .ci/setup) and one exchange stand-in for the run,
    /// started with member M1, login L1, password pw and key key1.
    /// </summary>
    static class Env
    {
        public const string Param = "reports_test^secret";
        public const string HoldingParam = Param + "^N^04-Mar-2024^09-Mar-2024";
        const int Port = 18700;
        static ExchangeServer exchange;

        public static void Start()
        {
            Variables.Database = "reports_test";
            Variables.Password = "secret";
            Variables.dbip = "127.0.0.1";
            Variables.port = "5432";
            if (exchange == null)
            {
                Dal.AddAppSettings("DBIP", "127.0.0.1");
                exchange = new ExchangeServer(Port, "M1", "L1", "pw", "key1");
                exchange.Start();
            }
        }

        public static string Url(string exch, string op) => "http://127.0.0.1:" + Port + "/" + exch + "/" + op;

        public static void Sql(params string[] statements)
        {
            Start();
            using (var con = new OracleConnection(Dal.GetConnectionSTR()))
            {
                con.Open();
                foreach (string sql in statements)
                    new OracleCommand(sql, con).ExecuteNonQuery();
            }
        }

        public static DataTable Table(string sql)
        {
            Start();
            using (var con = new OracleConnection(Dal.GetConnectionSTR()))
            {
                con.Open();
                var ds = new DataSet();
                new OracleDataAdapter(sql, con).Fill(ds, "table");
                return ds.Tables["table"];
            }
        }

        /// <summary>holdingpara rows for N, B and M pointing at the stand-in, batch size 2, and no holdings.</summary>
        public static void ResetHolding()
        {
            Sql("delete from holdingpara", "delete from sebi_benholding_API");
            foreach (string exch in new[] { "N", "B", "M" })
                Sql("insert into holdingpara(stn_code,stn_name,member_id,login_id,password,memberpan,login,holdingupload,nilupload,logout,version,batchsize,encryptkey) values ('"
                    + exch + "','" + exch + "SE','M1','L1','pw','AAAPA1234A','" + Url(exch, "login") + "','" + Url(exch, "holding") + "','"
                    + Url(exch, "nilholding") + "','" + Url(exch, "logout") + "','1.0',2,'key1')");
        }

        /// <summary>Three Annex-B rows of the week, the second with a PAN the exchange rejects, and one Annex-C row.</summary>
        public static void AddHoldings(string exch)
        {
            Sql("insert into sebi_benholding_API(recid,exch,rectype,holddate,dpcode,dpaccountno,actype,shortcode,clientcd,clientname,itaxno,isincode,sectype,pledgeqty,freeqty,totalqty,action) values "
                + "(1,'" + exch + "','1','04-Mar-2024','IN3000','1111','BEN','C1','C1','Client One','ABCDE1234F','INE002A01018','EQ',0,10,10,'A'),"
                + "(2,'" + exch + "','1','04-Mar-2024','IN3000','2222','BEN','C2','C2','Client Two','1234567890','INE002A01018','EQ',1.5,8.5,10,'A'),"
                + "(3,'" + exch + "','1','04-Mar-2024','IN3000','3333','BEN',null,'C3','Client Three','PQRSX6789K','INE009A01021','EQ',0,5,5,'A'),"
                + "(4,'" + exch + "','3','04-Mar-2024',null,null,null,'C4','C4','Nil','ZZZZZ9999Z',null,null,0,0,0,'A')");
        }
    }

    /// <summary>The private controls and methods of a form, as its own handlers use them.</summary>
    static class Ui
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object form, string field)
        {
            Type type = form.GetType();
            while (type.GetField(field, Private) == null)
                type = type.BaseType;
            return (T)type.GetField(field, Private).GetValue(form);
        }

        public static object Call(object form, string method, params object[] args)
        {
            try
            {
                return form.GetType().GetMethod(method, Private).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static void Click(object form, string button) => Get<Button>(form, button).PerformClick();

        public static string[] Lines(object form) => Get<ListBox>(form, "listBox1").Items.Cast<string>().ToArray();

        /// <summary>Runs the message list's DrawItem handler as Windows does for a list with no item (index -1).</summary>
        public static void DrawNoItem(Form form)
        {
            using (var bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
                Call(form, "listBox1_DrawItem", null, new DrawItemEventArgs(g, form.Font, new Rectangle(0, 0, 10, 10), -1, DrawItemState.None));
        }

        /// <summary>Types a file's name into an open-file dialog and presses Open.</summary>
        public static Action<Form> OpenFile(string file) => f =>
        {
            f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
        };

        /// <summary>Types into the first text box of an input box and presses OK.</summary>
        public static Action<Form> Answer(string text) => f =>
        {
            f.Controls.OfType<TextBox>().First().Text = text;
            f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
        };
    }

    /// <summary>
    /// Answers the modal dialogs a test opens, from a timer on the test's thread: message boxes are
    /// read and closed, other dialogs get the given answers in turn (closed when none is left).
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        readonly Queue<Action<Form>> answers;
        readonly HashSet<Form> seen = new HashSet<Form>();
        readonly List<Form> handled = new List<Form>();
        readonly Timer timer = new Timer { Interval = 100 };

        public Dialogs(params Action<Form>[] answers)
        {
            this.answers = new Queue<Action<Form>>(answers);
            timer.Tick += Tick;
            timer.Start();
        }

        void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                if (!seen.Add(f))
                    continue;
                // A dialog shown again (a reused editor) is answered again.
                f.VisibleChanged += (s, a) => seen.Remove(f);
                handled.Add(f);
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
                else if (answers.Count > 0)
                {
                    // Posted, so that a dialog the answer opens finds the timer free to tick.
                    Action<Form> answer = answers.Dequeue();
                    f.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            answer(f);
                        }
                        catch (Exception ex)
                        {
                            Messages.Add("answer failed: " + ex.Message);
                            f.Close();
                        }
                    }));
                }
                else
                    f.Close();
            }
        }

        /// <summary>
        /// Also disposes the dialogs it closed, while the forms that own them are alive: Mono
        /// finalizes a dialog by detaching it from its owner, which fails once the owner is gone.
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
            foreach (Form f in handled)
                f.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
