/*
 * Writes status results back to matching rows of sebi_benholding_API in one Oracle array-bound
 * UPDATE. Each Statusupdate becomes one execution of the statement. Its key fields select the row
 * and its status fields are written. The connection comes from Dal.GetConnection and is closed
 * once the batch ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Reports.Logs;

namespace Reports.Data
{
    public partial class holding
    {
        public void uploaddatagile()
        {

        }
        /// <summary>
        /// Does nothing when the list is null or empty. The list itself is only read.
        /// </summary>
        public static void updateData(ref List<Statusupdate> lst)
        {
            if (lst != null && lst.Count() > 0)
            {
                OracleConnection con = Dal.GetConnection();
                // An unopened connection ends the call without writing or raising anything.
                if (con.State != ConnectionState.Open)
                {
                    con = null;
                    return;
                }
                OracleCommand cmd;
                cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                cmd.Connection = con;
                // Binding by name matters because the SQL uses the placeholders in a different
                // order than they are added below.
                cmd.BindByName = true;
                // Every parameter gets one array built from the list in list order, so element i
                // of each array comes from the same item; three items give three-value arrays.
                cmd.Parameters.Add("pStatus_code", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.STATUS_CODE).ToArray();
                cmd.Parameters.Add("pACKID", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.ACKID).ToArray();
                cmd.Parameters.Add("pHDRCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.HDRCODE).ToArray();
                cmd.Parameters.Add("pHDRSTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.HDRSTATUS).ToArray();
                cmd.Parameters.Add("pSTATUS", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.STATUS).ToArray();

                // These four arrays supply the WHERE keys; rect fills the rectype column.
                cmd.Parameters.Add("pRECT", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.rect).ToArray();
                cmd.Parameters.Add("pEXCH", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.EXCH).ToArray();
                cmd.Parameters.Add("pRECID", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.recid).ToArray();
                cmd.Parameters.Add("pHOLDDATE", OracleDbType.Varchar2, ParameterDirection.Input).Value = lst.Select(x => x.holddate).ToArray();


                cmd.CommandText = "update sebi_benholding_API set STATUS_CODE=:pStatus_code,ACKID=:pACKID,HDRCODE=:pHDRCODE,HDRSTATUS=:pHDRSTATUS,STATUS=:pSTATUS where  holddate=:pHOLDDATE and   exch=:pEXCH and rectype=:pRECT and  recid=:pRECID";
                // Runs the UPDATE once per array element in a single call, for example three items
                // give three keyed updates.
                cmd.ArrayBindCount = lst.Count();
                // A failed batch is logged and rethrown, so callers see that the statuses were not
                // saved; the connection is closed either way.
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch(Exception ex)
                {
                    LogWriter.Log(ex);
                    throw;
                }
                finally
                {
                    con.Close();
                }
               

            }
            
        }
    }
}
