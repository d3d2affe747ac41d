/*
 * Runs SQL against an Oracle database through ODP.NET, and also handles settings in the
 * executable's config file and a form-encoded HTTP POST whose answer is read from the status line.
 * Each query helper asks GetConnection() for a fresh connection built from the static settings in
 * Variables, runs one command on it and closes it again. GetReader is the exception: it hands the
 * open connection to the caller through the reader. The connection fields are static and shared by
 * all callers, so each call overwrites them. Failures are written through LogWriter; some helpers
 * rethrow them, while others swallow them and return a default.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Reports.Logs;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using System.Configuration;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;


namespace Reports.Data
{
    public class sqlrecord
    {
        public string rectype { get; set; }
        public string vsql { get; set; }
    }

    public class Dal
    {
        /// <summary>
        /// Holds the connection opened by the most recent GetConnection() call; each call replaces
        /// it, so the helpers close their own command's Connection rather than this field.
        /// </summary>
        private static OracleConnection conn = null;
        /// <summary>
        /// SqlDatabase, SqlUser, SqlPassword, dbip and port are copied from Variables on every
        /// connection call, so they reflect the last call.
        /// </summary>
        public static string SqlDatabase;
        public static string SqlUser;
        public static string SqlPassword;
        public static string dbip;
        public static string port;
        public static string[] acid = { "7814", "0779" };

        public static bool APPTYPE = false;
        private static object ob;
        public static string[] para = new string[14];
        public Dal()
        {
            ob = "RMS.DataAccess.OracleDataAccess";
        }
        /// <summary>
        /// This overload opens into the caller's variable: the ref parameter hides the static conn
        /// field, so the field is left as it was. It returns true when Open succeeds; otherwise it
        /// logs the message, shows a modal message box and returns false.
        /// </summary>
        public static bool GetConnection(ref OracleConnection conn)
        {
            SqlDatabase = Variables.Database;
            SqlUser = Variables.Userid;
            SqlPassword = Variables.Password;
            port = Variables.port;
            dbip = Variables.dbip;


            // Easy Connect form host:port/service, e.g. dbip "dbhost", port "1521" and Database
            // "svc" give "Data Source=dbhost:1521/svc;User Id=...;Password=...".
            string cs = @"Data Source=" + dbip + ":" + port + "/" + SqlDatabase + ";User Id=" + SqlUser + ";Password=" + SqlPassword;
           try
            {
                conn = new OracleConnection(cs);
                conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex.Message);
                MessageBox.Show("connectivity issue with database, Please Check Database");
                return false;
            }
        }

        public static void Excutecomd(string cm)
        {
            // Removes every ';' because ODP.NET rejects a single statement that ends in one, e.g.
            // "DELETE FROM t;" runs as "DELETE FROM t".
            cm = cm.Replace(";", "");
            // Each call opens a new connection through GetConnection(); it is closed here whether
            // or not ExecuteNonQuery succeeds, and a failure is logged and passed on to the caller.
            OracleCommand sqlcm = new OracleCommand(cm, GetConnection());
            try
            {
                sqlcm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                throw;
            }
            finally
            {
                sqlcm.Connection.Close();
            }

        }


        /// <summary>
        /// Same as Excutecomd, but the text is sent unchanged, so semicolons stay in place, as a
        /// PL/SQL block such as "BEGIN ... END;" needs them.
        /// </summary>
        public static void Excuteddl(string cm)
        {

            OracleCommand sqlcm = new OracleCommand(cm, GetConnection());
            try
            {
                sqlcm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                throw;
            }
            finally
            {
                sqlcm.Connection.Close();
            }
        }

        public static bool Exist(string cm)
        {
            OracleCommand sqlcm = new OracleCommand(cm, GetConnection());
            bool exist = false;
            try
            {
                // HasRows is true when the query yields at least one row; the reader is opened
                // without CloseConnection, so the connection is closed by the next line instead.
                if (sqlcm.ExecuteReader().HasRows)
                {
                    exist = true;
                }
                sqlcm.Connection.Close();
            }
            catch (Exception ex)
            {
                // Nothing is logged here, unlike Excutecomd; the exception goes straight to the
                // caller.
                throw ex;
            }
            return exist;

        }


        /// <summary>
        /// The caller owns the returned reader; closing it closes its connection too.
        /// </summary>
        public static OracleDataReader GetReader(string cm)
        {
            // Strips semicolons as Excutecomd does.
            cm = cm.Replace(";", "");
            OracleCommand sqlcm = new OracleCommand(cm, GetConnection());

            return sqlcm.ExecuteReader(CommandBehavior.CloseConnection);

        }

        /// <summary>
        /// Builds the connection string from Variables, opens a new connection, stores it in the
        /// shared conn field and returns it. A state other than Open after Open() gives null. An
        /// exception is logged, not thrown, and the field's current value is returned, so callers
        /// must cope with a connection that is null or not open.
        /// </summary>
        public static OracleConnection GetConnection()
        {
            SqlDatabase = Variables.Database;
            SqlUser = Variables.Userid;
            SqlPassword = Variables.Password;
            port = Variables.port;
            dbip = Variables.dbip;
            string cs = @"Data Source=" + dbip + ":" + port + "/" + SqlDatabase + ";User Id=" + SqlUser + ";Password=" + SqlPassword;

            try
            {
                
                conn = new OracleConnection(cs);
                conn.Open();
                if (conn.State != ConnectionState.Open)
                {
                    conn = null;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            return conn;
        }

        /// <summary>
        /// Returns the same connection string GetConnection() uses, without opening anything.
        /// </summary>
        public static string GetConnectionSTR()
        {
            SqlDatabase = Variables.Database;
            SqlUser = Variables.Userid;
            SqlPassword = Variables.Password;
            port = Variables.port;
            dbip = Variables.dbip;
            string cs = @"Data Source=" + dbip + ":" + port + "/" + SqlDatabase + ";User Id=" + SqlUser + ";Password=" + SqlPassword;

            return cs;
        }

        public static void dbmaint()
        {

        }

        /// <summary>
        /// Fills one DataTable named "table" with the query result and returns it. A failing query
        /// is logged with its SQL text and not rethrown; if Fill created no table, the lookup by
        /// name returns null.
        /// </summary>
        public static DataTable getTable(string cm)
        {
            cm = cm.Replace(";", "");
            DataSet ds = new DataSet();
            OracleDataAdapter sqlcm = new OracleDataAdapter(cm, GetConnection());
            try
            {
                sqlcm.Fill(ds, "table");
            }
            catch (Exception ex)
            {

                LogWriter.WriteLog(sqlcm.SelectCommand.CommandText);
                LogWriter.WriteLog(ex);
            }
            finally
            {
                // Fill leaves open a connection that was open before it, as this one is.
                sqlcm.SelectCommand.Connection.Close();
            }

            return ds.Tables["table"];
        }

        /// <summary>
        /// Sets key to value in the appSettings of the executable's own config file, adding the key
        /// if absent or overwriting it otherwise. It then saves the modified entries and drops
        /// cached copies so the next read sees the new value. Only ConfigurationErrorsException is
        /// caught, and it is reported on the console alone.
        /// </summary>
        public static void AddAppSettings(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                configFile.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
                DropCachedConfig();
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }
        }


        /// <summary>
        /// Adds the key only when it is missing; an existing value is kept, e.g. calling with
        /// ("k","2") after ("k","1") leaves "1".
        /// </summary>
        public static void AddAppSettingsadd(string key, string value)
        {
            try
            {
                var configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                    // Saved only when added: Mono writes an empty file for a save with nothing modified.
                    configFile.Save(ConfigurationSaveMode.Modified);
                }
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
                DropCachedConfig();
            }
            catch (ConfigurationErrorsException)
            {
                Console.WriteLine("Error writing app settings");
            }
        }

        /// <summary>
        /// Mono's RefreshSection does nothing, and its configuration system keeps the file it read
        /// first; dropping that copy makes the next AppSettings read load the saved file, as
        /// RefreshSection does on .NET. Where no such copy is held, nothing happens.
        /// </summary>
        private static void DropCachedConfig()
        {
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
        }

        /// <summary>
        /// Posts ReqString as an ASCII form body and returns the part of the response's status
        /// description between the first and second "&amp;&amp;&amp;", e.g.
        /// "OK&amp;&amp;&amp;42&amp;&amp;&amp;x" gives "42". Any error, including a description
        /// without "&amp;&amp;&amp;", is logged and the empty string is returned.
        /// </summary>
        public static string SendRequest(string ReqString)
        {
            string res = string.Empty;

            try
            {

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://reports-service.example:8089");
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.Accept = "Accept=text/html,application/xhtml+xml,application/xml;q=0.9,*/*;q=0.8";

                // Disposing the writer closes the request stream, and GetResponse comes only after
                // that, so the whole body is sent first.
                using (StreamWriter sw = new StreamWriter(httpWebRequest.GetRequestStream(), System.Text.Encoding.ASCII))
                {
                    sw.Write(ReqString);
                }

                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
                res = response.StatusDescription.Split(new string[] { "&&&" }, StringSplitOptions.None)[1];
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }

            return res;
        }
    }
}
