// Stand-in for DevExpress.Utils (appearances, enums, mouse args, super tooltips) built on plain WinForms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// DevExpress's DefaultBoolean also has a True member, which this stub lacks.
    /// </summary>
    public enum DefaultBoolean { Default, False }
    public enum EditorShowMode { Default, Click }
    public enum VertAlignment { Default, Center }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
    }

    public class AppearanceObject
    {
        Color backColor, foreColor;
        Font font;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        internal event EventHandler Changed;
        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = true; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; Options.UseForeColor = true; Changed?.Invoke(this, EventArgs.Empty); } }
        public Font Font { get => font; set { font = value; Options.UseFont = true; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
        public bool Handled { get; set; }
    }

    public class BaseToolTipItem
    {
        public string Text { get; set; }
    }
    public class ToolTipTitleItem : BaseToolTipItem { }
    public class ToolTipItem : BaseToolTipItem
    {
        public int LeftIndent { get; set; }
    }

    public class SuperToolTip
    {
        public List<BaseToolTipItem> Items { get; } = new List<BaseToolTipItem>();
        public override string ToString()
        {
            var lines = new List<string>();
            foreach (var i in Items) lines.Add((i is ToolTipItem t ? new string(' ', t.LeftIndent / 4) : "") + i.Text);
            return string.Join(Environment.NewLine, lines);
        }
    }
}
