/*
 * Adds a customisation layer to a DevExpress BandedGridView: the (view, Layout) constructor styles
 * the view, sets layout-storage options, prepares the existing columns and attaches the view's
 * popup-menu and sorting handlers. When a column header menu opens, gridView_PopupMenuShowing adds
 * items for condition designers, a client-code filter, unbound columns, bands, layout files,
 * exports, print preview, fonts, band freezing, display formats and captions, then stores the
 * clicked column in gridColumn. The item handlers run later, on click, and most of them act on
 * that stored column or on the whole view. Layout files live in a Default folder beside the
 * executing assembly and are named from DefLayout plus an optional suffix and ".Xml". Most
 * handlers catch exceptions and pass them to LogWriter.WriteLog instead of letting them reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using System.IO;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Data;
using Microsoft.VisualBasic;


namespace Reports.Reports
{
    public class ViewFormatDesignerband
    {
        #region base class level variables
        /// <summary>
        /// Only the (view, Layout) constructor assigns this; after either of the other constructors
        /// it stays null, and every method below that touches it needs it set.
        /// </summary>
        protected BandedGridView gridView;
        /// <summary>
        /// The column whose header menu was opened most recently; null until the first column menu
        /// opens, then read by the menu-item handlers, which run only after that menu has set it.
        /// </summary>
        protected GridColumn gridColumn;

        /// <summary>
        /// Each designer is created on first use and reused afterwards, with its source view and
        /// column set again before every showing.
        /// </summary>
        protected SimpleCondition simpleConditionDesigner;
        protected ExpressionContition expressionConditionDesigner;
        /// <summary>
        /// One instance of each dialog is shared by all handlers, so settings such as DefaultExt
        /// and FileName carry over from one use to the next.
        /// </summary>
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;

        /// <summary>
        /// Recomputed on every read of Path, so it holds no state of its own between calls.
        /// </summary>
        private string _Path;
        /// <summary>
        /// Base name for layout files; Loadlayout and Savedefaultlayout append a suffix to it,
        /// while SetDefaultLayout and RestoreLayoutDefault use it bare.
        /// </summary>
        private string DefLayout;

        public string Path
        {
            get
            {
                // GetDirectoryName is given the assembly's CodeBase URI, and the two Replace calls
                // strip the file: scheme left in front of the folder, so for example
                // "file:\C:\App" becomes "C:\App".
                _Path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).Replace(@"file:\", "").Replace("file:", "");
                _Path += @"\Default";
                // Every read of Path creates the folder if it is missing, so the later save calls
                // can write into it.
                if (!Directory.Exists(_Path))
                {
                    Directory.CreateDirectory(_Path);
                }
                return _Path;
            }
        }
        #endregion

        /// <summary>
        /// Neither this nor the next constructor stores a view or attaches handlers; only the
        /// (view, Layout) constructor leaves the object ready for use.
        /// </summary>
        public ViewFormatDesignerband()
        {
        }
        public ViewFormatDesignerband(BandedGridView view)
        {

        }

        public ViewFormatDesignerband(BandedGridView view,string Layout)
        {
            gridView = view;
            DefLayout = Layout;
            // These subscriptions are what give the view its extra column menu and the sorting
            // behaviour below; no code here detaches them.
            gridView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(gridView_PopupMenuShowing);
            gridView.StartSorting += new EventHandler(gridView_StartSorting);
            saveFileDialog1 = new SaveFileDialog();
            openFileDialog1 = new OpenFileDialog();

            // Storing all options and appearance makes SaveLayoutToXml write them and
            // RestoreLayoutFromXml apply them.
            gridView.OptionsLayout.StoreAllOptions = true;
            gridView.OptionsLayout.StoreAppearance = true;

            gridView.OptionsLayout.Columns.StoreAllOptions = true;
            gridView.OptionsLayout.Columns.StoreAppearance = true;
            // With both flags false, restoring a layout neither removes view columns missing from
            // the file nor adds columns that exist only in the file.
            gridView.OptionsLayout.Columns.RemoveOldColumns = false;
            gridView.OptionsLayout.Columns.AddNewColumns = false;



            // The Use flags are set so that the header font, colours and alignment assigned below
            // are applied instead of the defaults.
            gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            gridView.Appearance.HeaderPanel.Options.UseBackColor = true;
            gridView.Appearance.HeaderPanel.Options.UseFont = true;
            gridView.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            gridView.Appearance.HeaderPanel.BackColor = System.Drawing.Color.AliceBlue;
            gridView.Appearance.HeaderPanel.BackColor2 = System.Drawing.Color.Cyan;
            gridView.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            gridView.Appearance.HeaderPanel.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            gridView.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;





            gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            gridView.OptionsLayout.Columns.RemoveOldColumns = false;
            gridView.OptionsSelection.EnableAppearanceHideSelection = false;
            gridView.OptionsView.AllowHtmlDrawHeaders = true;
            // Columns keep their own widths instead of being squeezed to fit, and LiveHorzScroll
            // redraws while scrolling sideways.
            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsView.ShowAutoFilterRow = true;
            // The footer is where the Sum summaries set up by filtermode and AddCustomColumn are
            // displayed.
            gridView.OptionsView.ShowFooter = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveHorzScroll;

            // Runs once, over the columns and bands present now; columns added later from the menu
            // are not passed through it.
            filtermode();
        }

        /// <summary>
        /// Each time a sort starts, focus moves to the auto filter row turned on in the
        /// constructor.
        /// </summary>
        void gridView_StartSorting(object sender, EventArgs e)
        {
            gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.AutoFilterRowHandle;
        }


        /// <summary>
        /// The item starts unchecked, and its Tag carries "Simple" or "Expression", which
        /// OnFilterPanelItemClick switches on to pick a designer.
        /// </summary>
        DevExpress.Utils.Menu.DXMenuCheckItem CreateFilterMenuItem(string caption, string stringForTag)
        {
            DevExpress.Utils.Menu.DXMenuCheckItem item = new DevExpress.Utils.Menu.DXMenuCheckItem(caption, false, null,
                 new EventHandler(OnFilterPanelItemClick));
            item.Tag = stringForTag;
            return item;
        }

        /// <summary>
        /// Does nothing until a column has been recorded; a tag other than the two handled cases is
        /// ignored.
        /// </summary>
        void OnFilterPanelItemClick(object sender, EventArgs e)
        {
            if (gridView != null && gridColumn != null)
            {
                string tagString = (string)(sender as DevExpress.Utils.Menu.DXMenuCheckItem).Tag;
                switch (tagString)
                {
                    case "Simple":
                        ShowSimpleConditionDesigner();
                        break;
                    case "Expression":
                        ShowExpressionConditionDesigner();
                        break;
                }
            }
        }


    	/// <summary>
    	/// Reads Path\ + DefLayout + st + ".Xml" with no separator, so DefLayout "R" and st "A"
    	/// give Default\RA.Xml, and st "" reads the same file as SetDefaultLayout writes. A missing
    	/// file leaves the layout unchanged.
    	/// </summary>
    	public void Loadlayout(string st)
		{

            try
            {
                if (File.Exists(Path + @"\" + DefLayout +  st + ".Xml"))
                {
                    // The store flags are set again before restoring so that options and
                    // appearance held in the file are applied.
                    gridView.OptionsLayout.StoreAllOptions = true;
                    gridView.OptionsLayout.StoreAppearance = true;
                    gridView.OptionsLayout.StoreVisualOptions = true;

                    gridView.OptionsLayout.Columns.StoreAllOptions = true;
                    gridView.OptionsLayout.Columns.StoreAppearance = true;
                    gridView.RestoreLayoutFromXml(Path + @"\" + DefLayout + st + ".Xml");

                }
            }
            catch(Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
		}

		/// <summary>
		/// Writes to the same name Loadlayout reads for the same suffix, overwriting any earlier
		/// file without asking.
		/// </summary>
		public void Savedefaultlayout(string st)
		{
            try
            {
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;
                gridView.SaveLayoutToXml(Path + @"\" + DefLayout + st + ".Xml");
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this, ex);
            }

		}

        /// <summary>
        /// Rebuilds the extra items each time a column header menu opens; the order of the Add
        /// calls below is the order the items appear in the menu.
        /// </summary>
        void gridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            try
            {
                // Row, footer and group-panel menus are left unchanged.
                if (e.MenuType != DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
                    return;

                // Column is null when the menu opens over the header panel but not over a column,
                // and then nothing is added or recorded.
                if (e.HitInfo.Column != null)
                {
                    // The captions are rebuilt on each opening, so the condition counts reflect
                    // any conditions added in the designers since the last time.
                    e.Menu.Items.Add(CreateFilterMenuItem(CreateCaptionForCondition(e.HitInfo.Column, true), "Simple"));
                    e.Menu.Items.Add(CreateFilterMenuItem(CreateCaptionForCondition(e.HitInfo.Column, false), "Expression"));


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Custom filter", new EventHandler(Customfilter))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Custom filter", new EventHandler(Customfilter))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Add Custom Column", new EventHandler(AddCustomColumn))))
                    {  e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Add Custom Column", new EventHandler(AddCustomColumn))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Add Custom String Column", new EventHandler(AddCustomColumnString))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Add Custom String Column", new EventHandler(AddCustomColumnString))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Save Layout", new EventHandler(SaveLayout))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Save Layout", new EventHandler(SaveLayout))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Set Defaul Layout", new EventHandler(SetDefaultLayout))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Set Defaul Layout", new EventHandler(SetDefaultLayout))); }


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Restore Default", new EventHandler(RestoreLayoutDefault))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Restore Default", new EventHandler(RestoreLayoutDefault))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Restore Layout", new EventHandler(RestoreLayout))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Restore Layout", new EventHandler(RestoreLayout))); }


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Export to xls", new EventHandler(ExportToExcel))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to xls", new EventHandler(ExportToExcel))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Export to xlsx", new EventHandler(ExportToExcel7))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to xlsx", new EventHandler(ExportToExcel7))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Export to pdf", new EventHandler(ExportToPDF))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to pdf", new EventHandler(ExportToPDF))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Export to Rtf", new EventHandler(ExportToRtf))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to Rtf", new EventHandler(ExportToRtf))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Export to Html", new EventHandler(ExportToHtml))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to Html", new EventHandler(ExportToHtml))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Export to Text", new EventHandler(ExportToText))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Export to Text", new EventHandler(ExportToText))); }


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Print PreView", new EventHandler(PrintPreview))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Print PreView", new EventHandler(PrintPreview))); }


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Change Font", new EventHandler(SetGridFont))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Change Font", new EventHandler(SetGridFont))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Freeze Columns", new EventHandler(FreezeColumns))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Freeze Columns", new EventHandler(FreezeColumns))); }


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Change Display Format", new EventHandler(ChangeDisplayFormat))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Change Display Format", new EventHandler(ChangeDisplayFormat))); }


                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Change Column Caption", new EventHandler(ChangeCaption))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Change Column Caption", new EventHandler(ChangeCaption))); }

                    if (!e.Menu.Items.Contains(new DevExpress.Utils.Menu.DXMenuItem("Create Band", new EventHandler(Createband))))
                    { e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem("Create Band", new EventHandler(Createband))); }


                    // The column is recorded only after every item is built; the item handlers
                    // read it once they are clicked.
                    gridColumn = e.HitInfo.Column;
                }
            }
            catch (Exception ex)
            { 
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

     
        void SendReport()
        {
        }

        /// <summary>
        /// The view and column are passed on every call because the clicked column can differ
        /// between showings; ShowDialog blocks until the designer closes.
        /// </summary>
        void ShowSimpleConditionDesigner()
        {
            try
            {
                if (simpleConditionDesigner == null)
                    simpleConditionDesigner = new SimpleCondition();

                simpleConditionDesigner.SourceGridView = gridView;
                simpleConditionDesigner.SourceGridColumn = gridColumn;

                simpleConditionDesigner.ShowDialog();
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Same pattern as the simple designer, reusing one ExpressionContition instance.
        /// </summary>
        void ShowExpressionConditionDesigner()
        {
            try
            {

                if (expressionConditionDesigner == null)
                    expressionConditionDesigner = new ExpressionContition();
                expressionConditionDesigner.SourceGridView = gridView;
                expressionConditionDesigner.SourceGridColumn = gridColumn;
                expressionConditionDesigner.ShowDialog();
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Counts the view's format conditions on this column, splitting them by whether their
        /// Condition is Expression. For a column with two Equal conditions and one Expression
        /// condition it returns "Simple conditions editor (2)" or "Expression conditions editor
        /// (1)".
        /// </summary>
        string CreateCaptionForCondition(GridColumn column, bool IsSimple)
        {
            int count = 0;
            foreach (StyleFormatCondition item in gridView.FormatConditions)
            {

                if (item.Column == column)
                {
                    if (item.Condition == FormatConditionEnum.Expression && !IsSimple)
                        count++;
                    if (item.Condition != FormatConditionEnum.Expression && IsSimple)
                        count++;
                }
            }
            return string.Format("{0} conditions editor ({1})", IsSimple ? "Simple" : "Expression", count);
        }

        /// <summary>
        /// DefaultExt is set before the dialog opens, so a name typed without an extension gets
        /// "xls"; Cancel returns without writing anything.
        /// </summary>
        void ExportToExcel(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.DefaultExt = "xls";
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                // The fallback name "def.xls" has no folder, so it resolves against the process's
                // current directory.
                if (string.IsNullOrEmpty(saveFileDialog1.FileName))
                {
                    saveFileDialog1.FileName = "def.xls";
                }
                // PrintDetails is turned on before exporting so that detail views are included in
                // the output.
                gridView.OptionsPrint.PrintDetails = true;
                gridView.ExportToXls(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Same steps as ExportToExcel, writing xlsx with "def.xlsx" as the fallback name.
        /// </summary>
        void ExportToExcel7(object sender, EventArgs e)
        {
            try { 
            saveFileDialog1.DefaultExt = "xlsx";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            if (string.IsNullOrEmpty(saveFileDialog1.FileName))
            {
                saveFileDialog1.FileName = "def.xlsx";
            }
            gridView.OptionsPrint.PrintDetails = true;
            gridView.ExportToXlsx(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Same pattern for PDF, without changing PrintDetails.
        /// </summary>
        void ExportToPDF(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.DefaultExt = "PDF";
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                if (string.IsNullOrEmpty(saveFileDialog1.FileName))
                {
                    saveFileDialog1.FileName = "def.PDF";
                }
                gridView.ExportToPdf(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }



        /// <summary>
        /// Opens the view's own print preview; nothing is written to disk here.
        /// </summary>
        void PrintPreview(object sender, EventArgs e)
        {
            try
            {
                gridView.ShowPrintPreview();
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Same save-dialog pattern, writing RTF.
        /// </summary>
        void ExportToRtf(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.DefaultExt = "rtf";
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                if (string.IsNullOrEmpty(saveFileDialog1.FileName))
                {
                    saveFileDialog1.FileName = "def.rtf";
                }
                gridView.ExportToRtf(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Same save-dialog pattern, writing HTML with the "htm" extension.
        /// </summary>
        void ExportToHtml(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.DefaultExt = "htm";
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                if (string.IsNullOrEmpty(saveFileDialog1.FileName))
                {
                    saveFileDialog1.FileName = "def.htm";
                }
                gridView.ExportToHtml(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }

        }
        /// <summary>
        /// Same save-dialog pattern, writing plain text.
        /// </summary>
        void ExportToText(object sender, EventArgs e)
        {
            try
            {
                saveFileDialog1.DefaultExt = "txt";
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                if (string.IsNullOrEmpty(saveFileDialog1.FileName))
                {
                    saveFileDialog1.FileName = "def.txt";
                }
                gridView.ExportToText(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }



        /// <summary>
        /// Saves the layout to a file the user picks, with the same store flags as the default
        /// layout, so RestoreLayout can read it back later.
        /// </summary>
        void SaveLayout(object sender, EventArgs e)
        {
            try
            {
                if (saveFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                saveFileDialog1.AddExtension = true;
                saveFileDialog1.DefaultExt = ".Xml";
                if (saveFileDialog1.FileName == "")
                {
                    saveFileDialog1.FileName = "DEF.xml";
                }
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;

                gridView.SaveLayoutToXml(saveFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }

        }

        /// <summary>
        /// Writes the default layout straight away without a dialog, overwriting the previous one;
        /// it is also the file Loadlayout("") and Savedefaultlayout("") use.
        /// </summary>
        void SetDefaultLayout(object sender, EventArgs e)
        {
            try
            {
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;
                // The default layout has no suffix. RestoreLayoutDefault reads this same file.
                gridView.SaveLayoutToXml(Path + @"\" + DefLayout + ".Xml");
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Applies a layout file the user picks; Cancel leaves the view as it is.
        /// </summary>
        void RestoreLayout(object sender, EventArgs e)
        {
            try
            {
                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                    return;
                openFileDialog1.AddExtension = true;
                openFileDialog1.DefaultExt = ".Xml";
                gridView.OptionsLayout.StoreAllOptions = true;
                gridView.OptionsLayout.StoreAppearance = true;
                gridView.OptionsLayout.StoreVisualOptions = true;
                gridView.RestoreLayoutFromXml(openFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }
        /// <summary>
        /// If no default has been saved yet, the file check fails and nothing happens.
        /// </summary>
        void RestoreLayoutDefault(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(Path + @"\" + DefLayout + ".Xml"))
                {
                    gridView.OptionsLayout.StoreAllOptions = true;
                    gridView.OptionsLayout.StoreAppearance = true;
                    gridView.OptionsLayout.StoreVisualOptions = true;
                    gridView.RestoreLayoutFromXml(Path + @"\" + DefLayout + ".Xml");
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }

        }

        /// <summary>
        /// The VB InputBox returns "" on Cancel as well as on a blank entry, so both skip adding a
        /// column.
        /// </summary>
        void AddCustomColumn(object sender, EventArgs e)
        {
            try
            {
                string Result = Microsoft.VisualBasic.Interaction.InputBox("Enter Column  Name", "Custom Column", "", 100, 100);
                if (Result != "")
                {
                    // The entered text becomes the new column's field name; because this is a
                    // banded view's column collection, the cast below to BandedGridColumn holds.
                    DevExpress.XtraGrid.Columns.GridColumn gridColumn1 = gridView.Columns.AddVisible(Result);
                    // A banded view shows a column only in a band: the new one joins the clicked
                    // column's band.
                    ((BandedGridColumn)gridColumn1).OwnerBand = ((BandedGridColumn)gridColumn).OwnerBand;
                    // The expression starts empty and ShowUnboundExpressionMenu lets the user
                    // enter one later from the column's menu.
                    gridColumn1.UnboundExpression = "";
                    gridColumn1.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
                    // The format "0.00" shows 3.456 as 3.46, and the Sum summary totals the column
                    // in the footer.
                    gridColumn1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
                    gridColumn1.DisplayFormat.FormatString = "0.00";
                    gridColumn1.ShowUnboundExpressionMenu = true;
                    gridColumn1.SummaryItem.FieldName = Result;
                    gridColumn1.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Adds a new, movable band with a bold centred header; AddRange appends it after the
        /// existing bands.
        /// </summary>
        void Createband(object sender, EventArgs e)
        {
            try
            {
                string Result = Microsoft.VisualBasic.Interaction.InputBox("Enter Column  Name", "Custom Column", "", 100, 100);
                if (Result != "")
                {
                    GridBand band = new GridBand();
                    band.Caption = Result;
                    band.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                    band.AppearanceHeader.Options.UseFont = true;
                    band.AppearanceHeader.Options.UseTextOptions = true;
                    band.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
                    band.OptionsBand.AllowMove = true;
                    gridView.Bands.AddRange(new GridBand[] { band });
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Only the visible caption changes; FieldName stays the same, so filters, summaries and
        /// saved layouts still match the column.
        /// </summary>
        void ChangeCaption(object sender, EventArgs e)
        {
            try
            {
                string Result = Microsoft.VisualBasic.Interaction.InputBox("Enter Caption", "Caption for Column", "", 100, 100);

                if (Result != "")
                {
                    gridColumn.Caption = Result;
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }


        }


        /// <summary>
        /// Turns a comma-separated list into an OR filter on CLIENTCD. For "A1,B'2" it builds
        /// CLIENTCD = 'A1' OR CLIENTCD = 'B''2'. Entries are not trimmed, so a space after a comma
        /// stays inside the quotes.
        /// </summary>
        void Customfilter(object sender, EventArgs e)
        {
            try
            {
                string Result = Microsoft.VisualBasic.Interaction.InputBox("Enter clientcodes comma seprated", "Client codes", "", 300, 300);

                if (Result != "")
                {
                    string[] codes = Result.Split(',');
                    string filter = string.Empty;
                    foreach (string item in codes)
                    {
                        // Each single quote is doubled so that it stays inside the string literal
                        // of the filter expression.
                        string code = item.Replace("'", "''");
                        if (filter == string.Empty)
                        {
                            filter = "CLIENTCD = '" + code + "'";
                        }
                        else
                        {
                            filter = filter + " OR CLIENTCD = '" + code + "'";
                        }
                    }
                    // The filter is attached to the clicked column, but its text always compares
                    // the CLIENTCD field, whichever column was clicked.
                    gridColumn.FilterInfo = new ColumnFilterInfo(filter);
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }


        }




        /// <summary>
        /// Like AddCustomColumn, but the unbound type is String, with no display format and no
        /// summary type set, so the footer shows no total for it.
        /// </summary>
        void AddCustomColumnString(object sender, EventArgs e)
        {
            try
            {
                string Result = Microsoft.VisualBasic.Interaction.InputBox("Enter Column  Name", "Custom Column", "", 100, 100);
                if (Result != "")
                {
                    DevExpress.XtraGrid.Columns.GridColumn gridColumn1 = gridView.Columns.AddVisible(Result);
                    ((BandedGridColumn)gridColumn1).OwnerBand = ((BandedGridColumn)gridColumn).OwnerBand;
                    gridColumn1.UnboundExpression = "";
                    gridColumn1.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    gridColumn1.ShowUnboundExpressionMenu = true;
                    gridColumn1.SummaryItem.FieldName = Result;
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }

        /// <summary>
        /// Prepares each column present at construction: checked-list filter popups, no editing, a
        /// group-row Sum for columns whose footer summary is a Sum, a "#0.00" summary format for
        /// numeric columns, and captions with underscores replaced by spaces, so "A_B" becomes "A
        /// B".
        /// </summary>
        void filtermode()
        {
            foreach (GridColumn item in gridView.Columns)
            {
                item.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
                item.OptionsColumn.AllowEdit = false;
                item.OptionsColumn.ReadOnly = true;
                if (item.SummaryItem != null && item.SummaryItem.SummaryType == DevExpress.Data.SummaryItemType.Sum)
                {
                    gridView.GroupSummary.Add(new GridGroupSummaryItem(item.SummaryItem.SummaryType, item.FieldName, item, item.SummaryItem.DisplayFormat, item.SummaryItem.Tag));
                }
                if (item.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
                {
                    item.SummaryItem.DisplayFormat = "#0.00";
                }

                item.Caption = item.Caption.Replace('_', ' ');
            }

            // Every band is made movable and its header text wraps.
            foreach (GridBand item in gridView.Bands)
            {
                item.OptionsBand.AllowMove = true;
                item.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            }
        }


        /// <summary>
        /// Applies the chosen font to cell text of every column, leaving headers unchanged, and
        /// repeats the underscore-to-space caption change; the using block disposes the dialog.
        /// </summary>
        void SetGridFont(object sender, EventArgs e)
        {

            using (FontDialog font = new FontDialog())
            {
                try
                {
                    if (font.ShowDialog() == DialogResult.OK)
                    {
                        foreach (GridColumn item in gridView.Columns)
                        {
                            item.Caption = item.Caption.Replace('_', ' ');
                            item.AppearanceCell.Font = font.Font;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the other handlers, only the exception message is logged here.
                    global::Reports.Logs.LogWriter.WriteLog(ex.Message);
                }
            }

        }





        void FreezeColumns(object sender, EventArgs e)
        {
            try
            {
                // int.TryParse accepts negative numbers, and any text that is not a number goes to
                // the message in the else branch.
                string Result = Microsoft.VisualBasic.Interaction.InputBox("Enter no of band  from left to freeze", "No of band to Freeze from left", "", 100, 100);
                int clmno = 0;
                if (int.TryParse(Result, out clmno))
                {
                    // Checked once the number is read, against the bands that are fixed below.
                    if (gridView.Bands.Count<clmno)
                    {
                        MessageBox.Show("Please Enter no less than no of column in grid view");
                        return;
                    }
                    // Every band is unfixed first, so bands that were frozen earlier but lie
                    // beyond the new count are released. With five bands, entering 2 fixes bands 0
                    // and 1 and leaves 2 to 4 unfixed.
                    foreach (var item in gridView.Bands)
                    {
                        (item as GridBand).Fixed = DevExpress.XtraGrid.Columns.FixedStyle.None;
                    }

                    // Zero therefore leaves every band unfixed; a negative number does the same,
                    // since the loop below never runs for it.
                    if (clmno == 0)
                    {
                        return;
                    }
                    // The first clmno bands from the left are fixed.
                    for (int clml = 0; clml < clmno; clml++)
                    {
                        gridView.Bands[clml].Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
                    }
                }
                else
                {
                    MessageBox.Show("Please Enter no less than no of column in grid view");
                }
            }
            catch (Exception ex)
            {
                global::Reports.Logs.LogWriter.WriteLog(this,ex);
            }
        }




        /// <summary>
        /// Applies the entered format string to every numeric column, not just the clicked one;
        /// this handler has no try/catch, unlike the others.
        /// </summary>
        void ChangeDisplayFormat(object sender, EventArgs e)
        {
            string Result = Microsoft.VisualBasic.Interaction.InputBox("Display Format", "Display Format", "", 50, 50);
            // A cancelled or blank box changes nothing, as in the other handlers.
            if (Result == "")
                return;
            foreach (GridColumn item in gridView.Columns)
            {
                if (item.DisplayFormat.FormatType == DevExpress.Utils.FormatType.Numeric)
                {
                    item.DisplayFormat.FormatString= Result;
                }
                // "{0}" shows each summary value in its default text form, replacing formats such
                // as the "#0.00" set in filtermode.
                if (item.SummaryItem != null)
                {
                    item.SummaryItem.DisplayFormat = "{0}";
                }
            }
        }
    }
}
