// Stand-in for DevExpress.XtraBars (popup menus of bar items) on plain WinForms: a PopupMenu is shown as a ContextMenuStrip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never }

    public class ItemClickEventArgs : EventArgs { }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        /// <summary>
        /// Item and BeginGroup are internal here and can only be set through the constructor;
        /// DevExpress exposes them as public properties.
        /// </summary>
        internal BarItem Item { get; }
        internal bool BeginGroup { get; }
    }

    public class BarItem : Component
    {
        string caption;
        bool enabled = true;
        BarItemVisibility visibility;
        int imageIndex = -1;
        Image glyph;
        internal ToolStripMenuItem MenuItem; // the menu entry currently showing this item
        internal ImageList Images;

        public BarItem() { Appearance.Changed += (s, e) => Sync(); }
        public string Caption { get => caption; set { caption = value; Sync(); } }
        public bool Enabled { get => enabled; set { enabled = value; Sync(); } }
        public BarItemVisibility Visibility { get => visibility; set { visibility = value; Sync(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; Sync(); } }
        public Image Glyph { get => glyph; set { glyph = value; Sync(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortcutKeyDisplayString { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public event ItemClickEventHandler ItemClick;

        // Does what a click on the item does (used by the menus and by dialogs that show the item as a button).
        public virtual void PerformClick() => ItemClick?.Invoke(this, new ItemClickEventArgs());

        internal virtual void Sync()
        {
            var m = MenuItem;
            if (m == null) return;
            m.Text = caption;
            m.Enabled = enabled;
            m.Visible = visibility != BarItemVisibility.Never;
            m.Image = glyph ?? (Images != null && imageIndex >= 0 && imageIndex < Images.Images.Count ? Images.Images[imageIndex] : null);
            m.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
            if (Appearance.Options.UseForeColor) m.ForeColor = Appearance.ForeColor;
        }
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarItem
    {
        bool isChecked;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; Sync(); CheckedChanged?.Invoke(this, new ItemClickEventArgs()); }
        }
        public bool CloseSubMenuOnClick { get; set; } = true;
        public event ItemClickEventHandler CheckedChanged;
        public override void PerformClick() { Checked = !Checked; base.PerformClick(); }
        internal override void Sync() { base.Sync(); if (MenuItem != null) MenuItem.Checked = isChecked; }
    }

    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
    }

    // No bars are docked in this stand-in, so the dock areas stay hidden (an empty window would upset X11).
    public class BarDockControl : Control { public BarDockControl() { Visible = false; } }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container?.Add(this); }
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public ImageList Images { get; set; }
        public int MaxItemId { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class MenuAppearance
    {
        public AppearanceObject Menu { get; } = new AppearanceObject();
    }

    public class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip strip;
        public PopupMenu(IContainer container) { container?.Add(this); }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }
        public MenuAppearance MenuAppearance { get; } = new MenuAppearance();
        public string Name { get; set; }
        public event EventHandler CloseUp;
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public void ShowPopup(Point screenPoint)
        {
            strip?.Dispose();
            strip = new ContextMenuStrip();
            if (MenuAppearance.Menu.Options.UseFont && MenuAppearance.Menu.Font != null) strip.Font = MenuAppearance.Menu.Font;
            Fill(strip, LinksPersistInfo);
            strip.Closed += (s, e) =>
            {
                // A check item with CloseSubMenuOnClick = false leaves the menu open: it is shown again where it was.
                // Mono closes the menu before the item's Click, so the close-up is posted to come after the click.
                if (keepOpen) { keepOpen = false; strip.BeginInvoke((Action)(() => strip.Show(screenPoint))); }
                else strip.BeginInvoke((Action)(() => { if (s == strip) CloseUp?.Invoke(this, EventArgs.Empty); }));
            };
            strip.Show(screenPoint);
        }

        bool keepOpen;

        void Fill(ToolStripDropDown menu, List<LinkPersistInfo> links)
        {
            menu.ItemClicked += (s, e) => keepOpen = e.ClickedItem.Tag is BarCheckItem c && !c.CloseSubMenuOnClick;
            foreach (var link in links)
            {
                var item = link.Item;
                if (link.BeginGroup && menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                var m = new ToolStripMenuItem { Tag = item };
                item.MenuItem = m;
                item.Images = Manager?.Images;
                item.Sync();
                menu.Items.Add(m);
                if (item is BarSubItem sub) { m.DropDown.Font = menu.Font; Fill(m.DropDown, sub.LinksPersistInfo); }
                else m.Click += (s, e) => item.PerformClick();
            }
        }
    }
}
