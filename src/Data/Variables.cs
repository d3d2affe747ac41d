/*
 * Static settings that Dal copies into its Oracle connection string on every connection call.
 */
namespace Reports.Data
{
   public class Variables
    {
        public static string Database;
        public static string Userid = "SYSADM";
        public static string Password;
        public static string dbip;
        public static string port;

       public Variables()
       {
       }
    }
}
