/*
 * Grid editor for a settings table with one row per stn_code. The table name comes from the
 * constructor used (holdingpara by default, weeklypara in the subclass). The whole table is loaded
 * into a DataTable bound to the grid. Save sends one UPDATE for each row whose state is Modified,
 * keyed by the STN_CODE loaded, which the grid cannot change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using Reports.Data;

namespace Reports.Reports
{
    /// <summary>
    /// Edits the exchange settings of holdingpara, one row a station; Save writes each changed
    /// row back by stn_code.
    /// </summary>
    public class frmConfig : Form
    {
        private readonly string table;
        private DataTable dt;
        private DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private Button btnSave = new Button { Text = "Save", Dock = DockStyle.Bottom };

        public frmConfig() : this("holdingpara")
        {
        }

        protected frmConfig(string tableName)
        {
            table = tableName;
            Text = "Config";
            ClientSize = new Size(1000, 300);
            Controls.Add(grid);
            Controls.Add(btnSave);
            btnSave.Click += btnSave_Click;
            dt = Dal.getTable("select * from " + table + " order by stn_code");
            dt.Columns["STN_CODE"].ReadOnly = true;
            grid.DataSource = dt;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited, so its value reaches the DataTable and the row
            // counts as Modified before the loop checks RowState.
            grid.EndEdit();
            OracleConnection con = Dal.GetConnection();
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    if (row.RowState != DataRowState.Modified)
                        continue;
                    OracleCommand cmd = new OracleCommand();
                    cmd.Connection = con;
                    cmd.BindByName = true;
                    List<string> sets = new List<string>();
                    foreach (DataColumn column in dt.Columns)
                    {
                        // Every column is bound as p plus its name, the key included, and
                        // BindByName matches :pSTN_CODE in the WHERE clause by name. For columns A
                        // and STN_CODE the text becomes "update weeklypara set A=:pA where
                        // stn_code=:pSTN_CODE".
                        cmd.Parameters.Add("p" + column.ColumnName, row[column]);
                        if (column.ColumnName != "STN_CODE")
                            sets.Add(column.ColumnName + "=:p" + column.ColumnName);
                    }
                    cmd.CommandText = "update " + table + " set " + string.Join(",", sets) + " where stn_code=:pSTN_CODE";
                    cmd.ExecuteNonQuery();
                }
                // Resets every row to Unchanged, so a second Save sends nothing. After an error
                // this step is skipped, so the rows stay Modified and a later Save sends them
                // again, including the ones already updated.
                dt.AcceptChanges();
                MessageBox.Show("Saved");
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.Log(ex);
                MessageBox.Show(ex.Message);
            }
            finally
            {
                con.Close();
            }
        }
    }

    /// <summary>The same settings form over weeklypara, for frmUploadFiles.</summary>
    public class frmuploadConfig : frmConfig
    {
        public frmuploadConfig() : base("weeklypara")
        {
        }
    }
}
