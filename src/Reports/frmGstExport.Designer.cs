namespace Reports.Reports
{
    partial class frmGstExport
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cmbDate = new System.Windows.Forms.ComboBox();
            this.cmbDateTo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.cmbregno = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbDate
            // 
            this.cmbDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDate.FormattingEnabled = true;
            this.cmbDate.Location = new System.Drawing.Point(240, 95);
            this.cmbDate.Margin = new System.Windows.Forms.Padding(4);
            this.cmbDate.Name = "cmbDate";
            this.cmbDate.Size = new System.Drawing.Size(160, 24);
            this.cmbDate.TabIndex = 3;
            // 
            // cmbDateTo
            // 
            this.cmbDateTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDateTo.FormattingEnabled = true;
            this.cmbDateTo.Location = new System.Drawing.Point(539, 95);
            this.cmbDateTo.Margin = new System.Windows.Forms.Padding(4);
            this.cmbDateTo.Name = "cmbDateTo";
            this.cmbDateTo.Size = new System.Drawing.Size(160, 24);
            this.cmbDateTo.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(96, 98);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 17);
            this.label2.TabIndex = 5;
            this.label2.Text = "Year/Month From";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(415, 98);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 17);
            this.label3.TabIndex = 6;
            this.label3.Text = "Year/Month To";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(671, 212);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(153, 41);
            this.button1.TabIndex = 9;
            this.button1.Text = "Export";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cmbregno
            // 
            this.cmbregno.FormattingEnabled = true;
            this.cmbregno.Location = new System.Drawing.Point(240, 37);
            this.cmbregno.Name = "cmbregno";
            this.cmbregno.Size = new System.Drawing.Size(353, 24);
            this.cmbregno.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(81, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 17);
            this.label1.TabIndex = 11;
            this.label1.Text = "Gst Registration No";
            // 
            // frmGstExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(857, 282);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbregno);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbDateTo);
            this.Controls.Add(this.cmbDate);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmGstExport";
            this.Text = "Export for GST";
            this.Load += new System.EventHandler(this.frmGstExport_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cmbDate;
        private System.Windows.Forms.ComboBox cmbDateTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox cmbregno;
        private System.Windows.Forms.Label label1;
    }
}
