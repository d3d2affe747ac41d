// Stand-in for the DevExpress XtraGrid: a GridControl that hosts a DataGridView and shows its
// DataSource through the main view's columns (caption, order, visibility, display format, cell
// font, filter), raises the events Reports handles and runs the column menu. Format conditions
// colour the cells that meet them. Layouts are plain XML; exports write the rows shown. A banded
// view shows only the columns that belong to a band; bands, summaries and options are otherwise
// held as set and not drawn. Nothing here is DevExpress code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using OfficeOpenXml;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int AutoFilterRowHandle = -2147483646;
        internal readonly DataGridView Table = new DataGridView
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true,
            AllowUserToAddRows = false, AllowUserToDeleteRows = false
        };
        object dataSource;

        public GridControl() { Controls.Add(Table); }

        public BaseView MainView { get; set; }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; MainView?.Sync(); }
        }
        /// <summary>
        /// These three methods do nothing in this stub. In DevExpress, ForceInitialize finishes the
        /// grid's initialization at once, and EndInit completes a BeginInit batch.
        /// </summary>
        public void ForceInitialize() { }
        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Table.ContextMenuStrip?.Dispose();
            base.Dispose(disposing);
        }
    }

    public enum FormatConditionEnum { Equal, NotEqual, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    public class StyleFormatCondition
    {
        public FormatConditionEnum Condition { get; set; }
        public GridColumn Column { get; set; }
        public string Expression { get; set; }
        public object Value1 { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        DataTable filtered;
        HashSet<DataRow> passing;

        /// <summary>
        /// Whether the row meets the condition: the column's value compared with Value1, as numbers
        /// when both read as numbers, else as text; or the expression passing as a row filter.
        /// </summary>
        internal bool Meets(DataRow row)
        {
            if (Condition == FormatConditionEnum.Expression)
            {
                // Every table shown is a fresh one that nothing edits, so it is filtered once, not
                // once a painted cell.
                if (filtered != row.Table)
                {
                    filtered = row.Table;
                    // The expression runs as a DataTable.Select filter, so it uses ADO.NET
                    // expression syntax rather than the DevExpress criteria language. One that
                    // fails to parse colours no row.
                    try { passing = new HashSet<DataRow>(row.Table.Select(Expression)); }
                    catch (InvalidExpressionException) { passing = new HashSet<DataRow>(); }
                }
                return passing.Contains(row);
            }
            string value = row.Table.Columns.Contains(Column.FieldName) ? Convert.ToString(row[Column.FieldName]) : "";
            string other = Convert.ToString(Value1);
            int order = decimal.TryParse(value, out decimal a) && decimal.TryParse(other, out decimal b)
                ? a.CompareTo(b) : string.Compare(value, other, StringComparison.CurrentCulture);
            switch (Condition)
            {
                case FormatConditionEnum.Equal: return order == 0;
                case FormatConditionEnum.NotEqual: return order != 0;
                case FormatConditionEnum.Less: return order < 0;
                case FormatConditionEnum.Greater: return order > 0;
                case FormatConditionEnum.GreaterOrEqual: return order >= 0;
                default: return order <= 0;
            }
        }
    }

    /// <summary>A view's format conditions; adding one repaints the grid.</summary>
    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
        internal Action Changed;

        protected override void InsertItem(int index, StyleFormatCondition item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }
    }

    public class GridColumnSummaryItem
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
        public object Tag { get; set; }
    }

    public class GridGroupSummaryItem : GridColumnSummaryItem
    {
        public GridGroupSummaryItem(SummaryItemType summaryType, string fieldName, GridColumn showInColumn, string displayFormat, object tag)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            DisplayFormat = displayFormat;
            Tag = tag;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left }
    public enum FilterPopupMode { CheckedList }

    public class ColumnFilterInfo
    {
        public ColumnFilterInfo(string filterString) { FilterString = filterString; }
        public string FilterString { get; }
    }

    public class OptionsColumnFilter { public FilterPopupMode FilterPopupMode { get; set; } }
    public class OptionsColumn { public bool AllowEdit { get; set; } = true; public bool ReadOnly { get; set; } }

    public class GridColumn
    {
        internal DevExpress.XtraGrid.Views.Grid.GridView View;
        string caption;
        ColumnFilterInfo filterInfo;

        public GridColumn()
        {
            DisplayFormat.Changed = Changed;
            AppearanceCell.Changed = Changed;
        }

        void Changed() => View?.Sync();

        public string FieldName { get; set; }
        public string Caption { get => caption; set { caption = value; Changed(); } }
        /// <summary>
        /// Visible and VisibleIndex are independent here, and setting either one does not redraw
        /// until Sync runs. In DevExpress, a negative VisibleIndex hides the column, and either
        /// setting updates the grid at once.
        /// </summary>
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public ColumnFilterInfo FilterInfo { get => filterInfo; set { filterInfo = value; Changed(); } }
        public string UnboundExpression { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public bool ShowUnboundExpressionMenu { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
    }

    public class GridColumnCollection : List<GridColumn>
    {
        readonly DevExpress.XtraGrid.Views.Grid.GridView view;
        internal GridColumnCollection(DevExpress.XtraGrid.Views.Grid.GridView owner) { view = owner; }

        /// <summary>Null when the view has no column for that field.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public GridColumn AddVisible(string fieldName)
        {
            GridColumn column = view.NewColumn(fieldName);
            Add(column);
            view.Sync();
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public abstract GridControl GridControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        internal abstract void Sync();
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo { public GridColumn Column { get; set; } }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMenuType { Column }
    public enum ScrollStyleFlags { LiveHorzScroll }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public GridMenuType MenuType { get; set; }
        public GridHitInfo HitInfo { get; } = new GridHitInfo();
        public DXPopupMenu Menu { get; } = new DXPopupMenu();
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class RowClickEventArgs : EventArgs
    {
        public RowClickEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class RowCellClickEventArgs : RowClickEventArgs
    {
        public RowCellClickEventArgs(int rowHandle, GridColumn column) : base(rowHandle) { Column = column; }
        public GridColumn Column { get; }
    }
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

    public class OptionsLayoutColumn
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool RemoveOldColumns { get; set; }
        public bool AddNewColumns { get; set; }
    }
    public class OptionsLayoutGrid
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreVisualOptions { get; set; }
        public OptionsLayoutColumn Columns { get; } = new OptionsLayoutColumn();
    }
    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }
    public class GridOptionsSelection { public bool EnableAppearanceHideSelection { get; set; } }
    public class GridOptionsDetail { public bool AllowExpandEmptyDetails { get; set; } }
    public class GridOptionsPrint { public bool PrintDetails { get; set; } }
    public class GridOptionsView
    {
        public bool AllowHtmlDrawHeaders { get; set; }
        public bool ColumnAutoWidth { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowGroupPanel { get; set; }
    }
    public class GridViewAppearances { public AppearanceObject HeaderPanel { get; } = new AppearanceObject(); }

    public class GridView : BaseView
    {
        GridControl grid;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            FormatConditions.Changed = () => grid?.Table.Invalidate();
        }

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler StartSorting;
        public event RowClickEventHandler RowClick;
        public event RowCellClickEventHandler RowCellClick;

        public GridColumnCollection Columns { get; }
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public List<GridGroupSummaryItem> GroupSummary { get; } = new List<GridGroupSummaryItem>();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public ScrollStyleFlags ScrollStyle { get; set; }
        /// <summary>
        /// Only stored: setting it does not move the DataGridView's current row. In DevExpress,
        /// setting it focuses that row.
        /// </summary>
        public int FocusedRowHandle { get; set; }

        public override GridControl GridControl
        {
            get => grid;
            set
            {
                grid = value;
                grid.Table.CellClick += (s, e) =>
                {
                    if (e.RowIndex < 0) return;
                    GridColumn column = e.ColumnIndex < 0 ? null : (GridColumn)grid.Table.Columns[e.ColumnIndex].Tag;
                    RowCellClick?.Invoke(this, new RowCellClickEventArgs(e.RowIndex, column));
                    RowClick?.Invoke(this, new RowClickEventArgs(e.RowIndex));
                };
                grid.Table.ColumnHeaderMouseClick += (s, e) =>
                {
                    if (e.Button == MouseButtons.Left) StartSorting?.Invoke(this, EventArgs.Empty);
                    if (e.Button == MouseButtons.Right) ShowColumnMenu((GridColumn)grid.Table.Columns[e.ColumnIndex].Tag);
                };
                grid.Table.CellFormatting += (s, e) =>
                {
                    if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                    DataRow row = ((DataRowView)grid.Table.Rows[e.RowIndex].DataBoundItem).Row;
                    StyleFormatCondition met = FormatConditions.FirstOrDefault(c => c.Column == grid.Table.Columns[e.ColumnIndex].Tag && c.Meets(row));
                    if (met != null) e.CellStyle.BackColor = met.Appearance.BackColor;
                };
            }
        }

        /// <summary>
        /// Only a DataTable is shown. Any other DataSource, such as a DataView or a list, gives no
        /// columns from PopulateColumns and no rows in Sync. DevExpress binds those sources as
        /// well.
        /// </summary>
        DataTable Source => grid?.DataSource as DataTable;

        /// <summary>Lets the handlers fill the column menu, then shows it; a click runs the item's handler.</summary>
        void ShowColumnMenu(GridColumn column)
        {
            var e = new PopupMenuShowingEventArgs { MenuType = GridMenuType.Column };
            e.HitInfo.Column = column;
            PopupMenuShowing?.Invoke(this, e);
            var menu = new ContextMenuStrip();
            foreach (DXMenuItem item in e.Menu.Items)
            {
                DXMenuItem clicked = item;
                menu.Items.Add(item.Caption, null, (s, a) => clicked.Click?.Invoke(clicked, EventArgs.Empty));
            }
            grid.Table.ContextMenuStrip?.Dispose();
            grid.Table.ContextMenuStrip = menu;
            menu.Show(Cursor.Position);
        }

        public void PopulateColumns()
        {
            Columns.Clear();
            if (Source != null)
                foreach (DataColumn dc in Source.Columns)
                {
                    GridColumn column = NewColumn(dc.ColumnName);
                    if (dc.DataType.IsPrimitive || dc.DataType == typeof(decimal)) column.DisplayFormat.FormatType = FormatType.Numeric;
                    Columns.Add(column);
                }
            Populated();
            Sync();
        }

        internal GridColumn NewColumn(string fieldName)
        {
            GridColumn column = CreateColumn();
            column.FieldName = fieldName;
            column.Caption = fieldName;
            column.VisibleIndex = Columns.Count;
            column.View = this;
            return column;
        }

        internal virtual GridColumn CreateColumn() => new GridColumn();
        internal virtual void Populated() { }
        internal virtual bool Shows(GridColumn column) => column.Visible;

        public void RefreshData() => Sync();

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            // Any negative handle, AutoFilterRowHandle included, gives null here. In DevExpress,
            // that handle gives the value typed into the auto filter row.
            if (column == null || rowHandle < 0 || rowHandle >= grid.Table.Rows.Count) return null;
            var row = (DataRowView)grid.Table.Rows[rowHandle].DataBoundItem;
            return row.Row.Table.Columns.Contains(column.FieldName) ? row[column.FieldName] : null;
        }

        /// <summary>Shows the data source again through the visible columns, in their order, with the column filters.</summary>
        internal override void Sync()
        {
            if (grid == null) return;
            DataGridView table = grid.Table;
            table.DataSource = null;
            table.Columns.Clear();
            foreach (GridColumn c in Columns.Where(Shows).OrderBy(c => c.VisibleIndex))
            {
                var dc = new DataGridViewTextBoxColumn { DataPropertyName = c.FieldName, HeaderText = c.Caption, Tag = c };
                dc.DefaultCellStyle.Format = c.DisplayFormat.FormatString;
                if (c.AppearanceCell.Font != null) dc.DefaultCellStyle.Font = c.AppearanceCell.Font;
                table.Columns.Add(dc);
            }
            if (Source == null) return;
            // Each FilterString becomes part of a DataView.RowFilter, so it is read in ADO.NET
            // syntax rather than DevExpress criteria syntax. A filter that does not parse throws
            // out of Sync.
            string filter = string.Join(" AND ", Columns.Where(c => !string.IsNullOrEmpty(c.FilterInfo?.FilterString)).Select(c => "(" + c.FilterInfo.FilterString + ")"));
            table.DataSource = new DataView(Source) { RowFilter = filter };
        }

        public void SaveLayoutToXml(string file)
        {
            new XElement("Layout",
                Columns.Select(c => new XElement("Column", new XAttribute("FieldName", c.FieldName), new XAttribute("Caption", c.Caption ?? ""),
                    new XAttribute("Format", c.DisplayFormat.FormatString), new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex))),
                LayoutBands().Select(b => new XElement("Band", new XAttribute("Caption", b.Caption ?? ""), new XAttribute("Fixed", b.Fixed))))
                .Save(file);
        }

        /// <summary>Reads back a saved layout for the columns the view has; the bands are replaced by the saved ones.</summary>
        public void RestoreLayoutFromXml(string file)
        {
            // Only the Column and Band elements written by SaveLayoutToXml are read, not the
            // DevExpress layout format. Any other file leaves the columns unchanged and still
            // empties Bands.
            XElement layout = XElement.Load(file);
            foreach (XElement x in layout.Elements("Column"))
            {
                GridColumn c = Columns[(string)x.Attribute("FieldName")];
                if (c == null) continue;
                c.Visible = (bool)x.Attribute("Visible");
                c.VisibleIndex = (int)x.Attribute("VisibleIndex");
                c.DisplayFormat.FormatString = (string)x.Attribute("Format");
                c.Caption = (string)x.Attribute("Caption");
            }
            List<BandedGrid.GridBand> bands = LayoutBands();
            bands.Clear();
            foreach (XElement x in layout.Elements("Band"))
                bands.Add(new BandedGrid.GridBand { Caption = (string)x.Attribute("Caption"), Fixed = (FixedStyle)Enum.Parse(typeof(FixedStyle), (string)x.Attribute("Fixed")) });
            Sync();
        }

        internal virtual List<BandedGrid.GridBand> LayoutBands() => new List<BandedGrid.GridBand>();

        /// <summary>The rows shown, under the column captions.</summary>
        List<string[]> ShownRows()
        {
            DataGridView table = grid.Table;
            var rows = new List<string[]> { table.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray() };
            foreach (DataGridViewRow row in table.Rows)
                rows.Add(row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)).ToArray());
            return rows;
        }

        public void ExportToText(string file) => File.WriteAllLines(file, ShownRows().Select(r => string.Join("\t", r)));

        // No served package writes .xls or PDF: they get the plain text form.
        public void ExportToXls(string file) => ExportToText(file);
        public void ExportToPdf(string file) => ExportToText(file);

        public void ExportToHtml(string file)
        {
            File.WriteAllText(file, "<html><body><table border=\"1\">\r\n" + string.Concat(ShownRows().Select(r =>
                "<tr>" + string.Concat(r.Select(v => "<td>" + WebUtility.HtmlEncode(v) + "</td>")) + "</tr>\r\n")) + "</table></body></html>");
        }

        public void ExportToRtf(string file)
        {
            File.WriteAllText(file, @"{\rtf1\ansi " + string.Concat(ShownRows().Select(r =>
                string.Join(@"\tab ", r.Select(v => v.Replace(@"\", @"\\").Replace("{", @"\{").Replace("}", @"\}"))) + "\\par\r\n")) + "}");
        }

        /// <summary>
        /// Every cell, the header row and numbers included, is written as the formatted text shown.
        /// The DevExpress export writes typed values.
        /// </summary>
        public void ExportToXlsx(string file)
        {
            using (var package = new ExcelPackage())
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Sheet1");
                List<string[]> rows = ShownRows();
                for (int r = 0; r < rows.Count; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 1, c + 1].Value = rows[r][c];
                package.SaveAs(new FileInfo(file));
            }
        }

        /// <summary>A plain preview of the rows shown, one text line a row.</summary>
        public void ShowPrintPreview()
        {
            // All rows are drawn as one string on a single page, and HasMorePages is never set, so
            // rows past the first page are cut off. DevExpress pages its preview.
            var document = new PrintDocument();
            document.PrintPage += (s, e) =>
                e.Graphics.DrawString(string.Join("\r\n", ShownRows().Select(r => string.Join("    ", r))), grid.Font, Brushes.Black, e.MarginBounds.Location);
            using (var preview = new PrintPreviewDialog { Document = document })
                preview.ShowDialog();
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class OptionsBand { public bool AllowMove { get; set; } }

    public class GridBand
    {
        public string Caption { get; set; }
        public FixedStyle Fixed { get; set; }
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
    }

    public class BandedGridColumn : GridColumn
    {
        public GridBand OwnerBand { get; set; }
    }

    /// <summary>
    /// Its columns are banded columns, shown only in a band: PopulateColumns puts them in the first
    /// band (made when there is none); a column added later belongs to no band until it is given one.
    /// </summary>
    public class BandedGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        public List<GridBand> Bands { get; } = new List<GridBand>();
        internal override List<GridBand> LayoutBands() => Bands;

        internal override GridColumn CreateColumn() => new BandedGridColumn();

        internal override void Populated()
        {
            if (Bands.Count == 0) Bands.Add(new GridBand());
            foreach (BandedGridColumn column in Columns) column.OwnerBand = Bands[0];
        }

        internal override bool Shows(GridColumn column) => column.Visible && ((BandedGridColumn)column).OwnerBand != null;
    }
}
