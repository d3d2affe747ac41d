/*
 * Dialog that asks for the database server's address and port and stores them with
 * Dal.AddAppSettings. Save is the only path that writes the settings, sets Valid and closes the
 * form. Closing the form any other way leaves Valid false and nothing written.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Reports.Data;

namespace Reports.Reports
{
    /// <summary>
    /// DB settings dialog: the database server's IP and port, saved to the config file as DBIP and
    /// PORT. Valid tells whether a valid IP was saved.
    /// </summary>
    public class Formconfig : Form
    {
        private TextBox txtIp = new TextBox { Left = 90, Top = 15, Width = 150 };
        /// <summary>
        /// The port defaults to 5432 and is saved as typed, with no check that it is a number.
        /// </summary>
        private TextBox txtPort = new TextBox { Left = 90, Top = 45, Width = 60, Text = "5432" };
        private Button btnSave = new Button { Left = 90, Top = 80, Text = "Save" };

        public bool Valid { get; private set; }

        public Formconfig()
        {
            Text = "Database Settings";
            ClientSize = new Size(260, 115);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(new Label { Text = "Database IP", Left = 10, Top = 18, Width = 80 });
            Controls.Add(new Label { Text = "Port", Left = 10, Top = 48, Width = 80 });
            Controls.AddRange(new Control[] { txtIp, txtPort, btnSave });
            AcceptButton = btnSave;
            btnSave.Click += btnSave_Click;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string ip = txtIp.Text.Trim();
            IPAddress address;
            if (!IPAddress.TryParse(ip, out address) || ip.Split('.').Length != 4)
            {
                MessageBox.Show("Enter a valid IP address");
                return;
            }
            Dal.AddAppSettings("DBIP", ip);
            Dal.AddAppSettings("PORT", txtPort.Text.Trim());
            Valid = true;
            Close();
        }
    }
}
