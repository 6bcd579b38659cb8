// Stand-in for DevExpress.XtraEditors.Repository and .Controls (editor settings objects) on plain WinForms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder }
    public enum CheckStyles { Standard, UserDefined }
    public enum StyleIndeterminate { Grayed }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public RepositoryItem() { Appearance.Changed += (s, e) => OnChanged(); }
        public string Name { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        internal event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() => OnChanged();
        // Makes the editor control that edits a value with these settings (null: the item has no editor control).
        public virtual BaseEdit CreateEditor() => null;
    }

    /// <summary>
    /// Only RepositoryItemMemoEdit creates an editor in this stub; text, picture and check items
    /// give null, so the grid opens no in-place editor for them, while DevExpress creates the
    /// matching editor.
    /// </summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        BorderStyles borderStyle;
        string nullValuePrompt;
        int maxLength;
        public BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; OnChanged(); } }
        public string NullValuePrompt { get => nullValuePrompt; set { nullValuePrompt = value; OnChanged(); } }
        public int MaxLength { get => maxLength; set { maxLength = value; OnChanged(); } }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        bool acceptsReturn = true;
        ScrollBars scrollBars = ScrollBars.Vertical;
        public bool AcceptsReturn { get => acceptsReturn; set { acceptsReturn = value; OnChanged(); } }
        public ScrollBars ScrollBars { get => scrollBars; set { scrollBars = value; OnChanged(); } }
        public override BaseEdit CreateEditor()
        {
            var m = new MemoEdit { Name = Name };
            var p = m.Properties;
            p.AcceptsReturn = AcceptsReturn; p.ScrollBars = ScrollBars; p.MaxLength = MaxLength;
            p.BorderStyle = BorderStyle; p.NullValuePrompt = NullValuePrompt;
            if (Appearance.Options.UseFont) p.Appearance.Font = Appearance.Font;
            if (Appearance.Options.UseForeColor) p.Appearance.ForeColor = Appearance.ForeColor;
            if (Appearance.Options.UseBackColor) p.Appearance.BackColor = Appearance.BackColor;
            return m;
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        BorderStyles borderStyle;
        public bool AllowFocused { get; set; } = true;
        public string NullText { get; set; }
        public bool ShowMenu { get; set; } = true;
        public bool UseParentBackground { get; set; }
        public BorderStyles BorderStyle { get => borderStyle; set { borderStyle = value; OnChanged(); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        Image pictureChecked, pictureUnchecked;
        bool autoWidth;
        string caption = "";
        public Image PictureChecked { get => pictureChecked; set { pictureChecked = value; OnChanged(); } }
        public Image PictureUnchecked { get => pictureUnchecked; set { pictureUnchecked = value; OnChanged(); } }
        public bool AutoWidth { get => autoWidth; set { autoWidth = value; OnChanged(); } }
        public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
        public CheckStyles CheckStyle { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
    }
}
