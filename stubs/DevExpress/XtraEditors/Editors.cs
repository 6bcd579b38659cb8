// Stand-in for DevExpress.XtraEditors controls (text/memo/picture/check editors, panel) on plain WinForms.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    // Editors that edit text; a plain WinForms TextBox underneath.
    public class BaseEdit : TextBox
    {
        /// <summary>
        /// EditValue goes through Text here, so it always reads back a string and null reads back
        /// as an empty string; a DevExpress editor keeps the object that was set.
        /// </summary>
        public object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
    }

    public class TextEdit : BaseEdit
    {
        readonly RepositoryItemTextEdit properties;
        public TextEdit() : this(new RepositoryItemTextEdit()) { }
        protected TextEdit(RepositoryItemTextEdit properties)
        {
            this.properties = properties;
            properties.Changed += (s, e) => ApplyProperties();
        }
        public RepositoryItemTextEdit Properties => properties;

        void ApplyProperties()
        {
            var a = properties.Appearance;
            if (a.Options.UseFont && a.Font != null) Font = a.Font;
            if (a.Options.UseForeColor) ForeColor = a.ForeColor;
            if (a.Options.UseBackColor) BackColor = a.BackColor;
            BorderStyle = properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            // A MaxLength of 0 means no limit in DevExpress; here it becomes 32767, the TextBox
            // default, so longer text is cut off.
            MaxLength = properties.MaxLength > 0 ? properties.MaxLength : 32767;
            if (properties is RepositoryItemMemoEdit m) { AcceptsReturn = m.AcceptsReturn; ScrollBars = m.ScrollBars; }
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        // Paints the NullValuePrompt over the empty box when it has no focus.
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != 0x000F || Text.Length > 0 || Focused || string.IsNullOrEmpty(properties.NullValuePrompt)) return;
            using (var g = CreateGraphics())
                TextRenderer.DrawText(g, properties.NullValuePrompt, Font, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height),
                    SystemColors.GrayText, BackColor, TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.EndEllipsis);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new RepositoryItemMemoEdit()) { Multiline = true; AcceptsReturn = true; ScrollBars = ScrollBars.Vertical; WordWrap = true; }
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
    }

    public class PictureEdit : PictureBox
    {
        ToolTip toolTip;
        SuperToolTip superTip;
        public PictureEdit()
        {
            Properties.Changed += (s, e) =>
            {
                if (Properties.Appearance.Options.UseBackColor) BackColor = Properties.Appearance.BackColor;
                BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            };
        }
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
        /// <summary>
        /// A value that is not an Image, such as a byte array, clears the picture here; a
        /// DevExpress PictureEdit also loads images from bytes.
        /// </summary>
        public object EditValue { get => Image; set => Image = value as Image; }
        public SuperToolTip SuperTip
        {
            get => superTip;
            set { superTip = value; (toolTip ?? (toolTip = new ToolTip { ShowAlways = true })).SetToolTip(this, value?.ToString()); }
        }
        protected override void Dispose(bool disposing) { if (disposing) toolTip?.Dispose(); base.Dispose(disposing); }
    }

    // A check box drawn with the user pictures for the checked and unchecked states, then the caption.
    public class CheckEdit : Control
    {
        bool isChecked;
        public CheckEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            Properties = new RepositoryItemCheckEdit();
            Properties.Changed += (s, e) => ApplyProperties();
        }
        public RepositoryItemCheckEdit Properties { get; }
        public event EventHandler CheckedChanged;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; Invalidate(); CheckedChanged?.Invoke(this, EventArgs.Empty); }
        }
        public override string Text { get => Properties?.Caption ?? ""; set { if (Properties != null) Properties.Caption = value; } }

        Image Picture => isChecked ? Properties.PictureChecked : Properties.PictureUnchecked;
        int BoxWidth => Picture?.Width ?? 13;

        void ApplyProperties()
        {
            var a = Properties.Appearance;
            if (a.Options.UseBackColor) BackColor = a.BackColor;
            if (a.Options.UseFont && a.Font != null) Font = a.Font;
            if (a.Options.UseForeColor) ForeColor = a.ForeColor;
            if (Properties.AutoWidth) Width = BoxWidth + 4 + TextRenderer.MeasureText(Text, Font).Width;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = (Height - (Picture?.Height ?? 13)) / 2;
            if (Picture != null) e.Graphics.DrawImage(Picture, 0, y, Picture.Width, Picture.Height);
            else ControlPaint.DrawCheckBox(e.Graphics, 0, y, 13, 13, isChecked ? ButtonState.Checked : ButtonState.Normal);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(BoxWidth + 2, 0, Width - BoxWidth - 2, Height), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
        }

        protected override void OnClick(EventArgs e) { Checked = !Checked; base.OnClick(e); }
    }

    public class XtraPanel : Panel
    {
        public XtraPanel() { Appearance.Changed += (s, e) => { if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor; }; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public VScrollProperties VScrollBar => VerticalScroll;
    }
}
