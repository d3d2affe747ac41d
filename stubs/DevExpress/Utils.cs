// Stand-in for DevExpress.Utils, DevExpress.Data and DevExpress.XtraEditors: plain holders of the
// values Reports sets, and a menu item list. Nothing here is DevExpress code.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True }
    public enum HorzAlignment { Center }
    public enum VertAlignment { Center }
    public enum WordWrap { Wrap }
    public enum FormatType { None, Numeric }
    public enum EditorShowMode { MouseUp }

    public class FormatInfo
    {
        internal Action Changed;
        string formatString = "";
        public FormatType FormatType { get; set; }
        public string FormatString { get => formatString; set { formatString = value ?? ""; Changed?.Invoke(); } }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceObject
    {
        internal Action Changed;
        Font font;
        public Font Font { get => font; set { font = value; Changed?.Invoke(); } }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Click = click;
        }
        public string Caption { get; set; }
        public object Tag { get; set; }
        public EventHandler Click { get; }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        /// <summary>
        /// The image is ignored and the handler is stored as Click, so a click runs it without
        /// toggling Checked. In DevExpress, a click flips Checked and raises CheckedChanged.
        /// </summary>
        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption, checkedChanged)
        {
            Checked = check;
        }
        public bool Checked { get; set; }
    }

    public class DXPopupMenu
    {
        public List<DXMenuItem> Items { get; } = new List<DXMenuItem>();
    }
}

namespace DevExpress.Data
{
    public enum UnboundColumnType { Decimal, String }
    public enum SummaryItemType { None, Sum }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : System.Windows.Forms.Form { }
}
