/*
 * Two small dialogs that add a coloured format condition to a grid view column. On OK the base
 * form asks the subclass for a condition through ReadCondition. A null answer keeps the dialog
 * open. Otherwise the condition gets SourceGridColumn and the chosen back colour, is added to
 * SourceGridView's FormatConditions, and the dialog closes with OK. Both Source properties must be
 * set before OK is pressed, because both are used without a check. One subclass compares the
 * column with a typed value; the other takes a free expression.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Reports.Reports
{
    /// <summary>
    /// What the two condition editors share: the view and column they work on, a colour, and OK,
    /// which adds the condition the user set to the view.
    /// </summary>
    public abstract class ConditionEditor : Form
    {
        /// <summary>
        /// Starts as LightPink, so pressing OK without picking a colour still colours the cells
        /// with it.
        /// </summary>
        private Color color = Color.LightPink;
        private Button btnColor = new Button { Text = "Colour...", Left = 10, Top = 75, Width = 90 };
        private Button btnOk = new Button { Text = "OK", Left = 130, Top = 110 };
        /// <summary>
        /// Its DialogResult closes the modal dialog with nothing added. OK has no DialogResult of
        /// its own, so its handler sets one, and only once a condition has been added.
        /// </summary>
        private Button btnCancel = new Button { Text = "Cancel", Left = 215, Top = 110, DialogResult = DialogResult.Cancel };

        protected ConditionEditor(string title)
        {
            Text = title;
            ClientSize = new Size(300, 145);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            btnColor.BackColor = color;
            Controls.AddRange(new Control[] { btnColor, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            btnColor.Click += btnColor_Click;
            btnOk.Click += btnOk_Click;
        }

        public GridView SourceGridView { get; set; }
        public GridColumn SourceGridColumn { get; set; }

        /// <summary>The condition the user set, or null after saying what is missing.</summary>
        protected abstract StyleFormatCondition ReadCondition();

        private void btnColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog cd = new ColorDialog { Color = color })
            {
                if (cd.ShowDialog() == DialogResult.OK)
                    color = btnColor.BackColor = cd.Color;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            StyleFormatCondition condition = ReadCondition();
            if (condition == null)
                return;
            condition.Column = SourceGridColumn;
            condition.Appearance.BackColor = color;
            condition.Appearance.Options.UseBackColor = true;
            SourceGridView.FormatConditions.Add(condition);
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>A condition that compares the column's value with a value the user gives.</summary>
    public class SimpleCondition : ConditionEditor
    {
        private ComboBox cmbCondition = new ComboBox { Left = 10, Top = 12, Width = 280, DropDownStyle = ComboBoxStyle.DropDownList };
        private TextBox txtValue = new TextBox { Left = 10, Top = 45, Width = 280 };

        public SimpleCondition() : base("Simple condition")
        {
            // One value to compare with, so no Between or NotBetween.
            cmbCondition.Items.AddRange(new object[] { FormatConditionEnum.Equal, FormatConditionEnum.NotEqual, FormatConditionEnum.Less,
                FormatConditionEnum.Greater, FormatConditionEnum.GreaterOrEqual, FormatConditionEnum.LessOrEqual });
            // The list is a DropDownList with index 0 selected, so SelectedItem in ReadCondition
            // is always one of the six operators, Equal by default.
            cmbCondition.SelectedIndex = 0;
            Controls.AddRange(new Control[] { cmbCondition, txtValue });
        }

        protected override StyleFormatCondition ReadCondition()
        {
            // Text that is only whitespace counts as empty, so "   " shows the message and the
            // dialog stays open.
            if (txtValue.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Enter a value");
                return null;
            }
            // The value is stored as trimmed text, for example " 100 " becomes "100"; how it is
            // compared is left to the view.
            return new StyleFormatCondition { Condition = (FormatConditionEnum)cmbCondition.SelectedItem, Value1 = txtValue.Text.Trim() };
        }
    }

    /// <summary>A condition given as an expression over the row's fields.</summary>
    public class ExpressionContition : ConditionEditor
    {
        private TextBox txtExpression = new TextBox { Left = 10, Top = 12, Width = 280, Height = 55, Multiline = true };

        public ExpressionContition() : base("Expression condition")
        {
            Controls.Add(txtExpression);
        }

        protected override StyleFormatCondition ReadCondition()
        {
            if (txtExpression.Text.Trim() == string.Empty)
            {
                MessageBox.Show("Enter an expression");
                return null;
            }
            // The expression is passed on without being checked; whether it parses is decided by
            // the view that evaluates it.
            return new StyleFormatCondition { Condition = FormatConditionEnum.Expression, Expression = txtExpression.Text.Trim() };
        }
    }
}
