// Stand-in for the add-in framework (ObroVik.MSO): what the pane managers of all hosts share. A manager creates one
// pane per host window by reflection and docks it in that window; the pane runs the show / hide cycle the host drives.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    public abstract class ADXPaneManager : Component
    {
        internal readonly ADXOfficeHostApp Host;
        protected ADXPaneManager(IContainer container, ADXOfficeHostApp host) { container.Add(this); Host = host; }
        public void SetOwner(ADXAddinModule owner) { owner.Managers.Add(this); }
        internal abstract void RaiseInitialize();
        internal abstract IEnumerable<ADXPaneItem> PaneItems { get; }
    }

    public abstract class ADXPaneItem : Component
    {
        internal static readonly DockStyle[] Sides = { DockStyle.None, DockStyle.Left, DockStyle.Top, DockStyle.Right, DockStyle.Bottom };
        internal readonly List<ADXPane> Panes = new List<ADXPane>();
        internal ADXPane Current;
        protected ADXPaneItem(IContainer container) { container.Add(this); }
        public bool AlwaysShowHeader { get; set; }
        public bool CloseButton { get; set; }
        public bool IsDragDropAllowed { get; set; }
        internal abstract string ClassName { get; }
        internal abstract DockStyle Dock { get; set; }
        internal abstract int DropFlags { get; }
        internal abstract bool Border { get; }
        // The position moved: the pane being shown or moved follows it.
        protected void PositionChanged() { if (Current != null) Current.Redock(); }

        // Drop flags share one layout in every host: Top 1, Bottom 2, Left 4, Right 8 (Outlook's subpanes 16..128).
        internal List<DockStyle> AllowedDocks()
        {
            DockStyle[] bits = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
            List<DockStyle> r = new List<DockStyle>();
            for (int i = 0; i < 4; i++) if ((DropFlags & (0x11 << i)) != 0) r.Add(bits[i]);
            return r;
        }

        internal ADXPane CreatePane(ADXHostWindow window)
        {
            Type t = null;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) if ((t = a.GetType(ClassName)) != null) break;
            if (t == null) throw new TypeLoadException("Pane class not found: " + ClassName);
            ADXPane p = (ADXPane)Activator.CreateInstance(t);
            p.Attach(this, window);
            Panes.Add(p);
            return p;
        }
    }

    public abstract class ADXPane : Form
    {
        internal ADXPaneItem PaneItem;
        internal Panel Region;
        private Splitter splitter;
        private Panel header;
        private Button restore;
        private Size size, before;
        private bool inBeforeShow, wanted, shown, minimized;

        protected ADXPane() { TopLevel = false; FormBorderStyle = FormBorderStyle.None; }

        internal abstract void RaiseBeforeShow();
        internal abstract void RaiseAfterShow();
        internal abstract void RaiseAfterHide();
        internal abstract void RaiseLeave();
        internal abstract void RaiseCloseButtonClick();
        internal abstract bool RaiseSplitterMove(Size newRegionSize);
        internal abstract bool RaiseDragOverMinimized(IDataObject data);

        internal void Attach(ADXPaneItem item, ADXHostWindow window)
        {
            PaneItem = item;
            size = Size;
            Region = new Panel { Visible = false, BorderStyle = item.Border ? BorderStyle.FixedSingle : BorderStyle.None };
            header = new Panel { Dock = DockStyle.Top, Height = 22, Visible = item.AlwaysShowHeader || item.CloseButton, AllowDrop = true };
            header.Controls.Add(new Label { Text = Text, UseMnemonic = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            ContextMenuStrip moves = new ContextMenuStrip();
            foreach (DockStyle d in item.AllowedDocks()) { DockStyle to = d; moves.Items.Add("Move to " + d, null, (s, e) => MoveTo(to)); }
            if (item.IsDragDropAllowed) HeaderButton("\u25BE", (s, e) => moves.Show(header, new Point(header.Width - 66, header.Height)));
            restore = HeaderButton("\u2013", (s, e) => Minimize(!minimized));
            if (item.CloseButton) HeaderButton("\u00D7", (s, e) => { RaiseCloseButtonClick(); Hide(); });
            header.DragEnter += (s, e) => { if (minimized && RaiseDragOverMinimized(e.Data)) Minimize(false); };
            Region.Controls.Add(this);
            // Mono raises no Leave on a form that is not top-level, so the pane's leave follows its region's.
            Region.Leave += (s, e) => { if (shown) RaiseLeave(); };
            Region.Layout += (s, e) => { int top = PaneItem.AlwaysShowHeader || PaneItem.CloseButton ? header.Height : 0; SetBounds(0, top, Region.ClientSize.Width, Math.Max(0, Region.ClientSize.Height - top)); };
            Region.Controls.Add(header);
            splitter = new Splitter { Visible = false, MinSize = 20 };
            splitter.MouseDown += (s, e) => before = Region.Size;
            splitter.SplitterMoved += (s, e) => SplitterMoved();
            window.WorkArea.Controls.Add(splitter);
            window.WorkArea.Controls.Add(Region);
            Redock();
        }

        private Button HeaderButton(string text, EventHandler click)
        {
            Button b = new Button { Text = text, Dock = DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat, TabStop = false };
            b.FlatAppearance.BorderSize = 0;
            b.Click += click;
            header.Controls.Add(b);
            return b;
        }

        private bool Vertical { get { return Region.Dock == DockStyle.Left || Region.Dock == DockStyle.Right; } }

        internal void Redock()
        {
            Region.Dock = splitter.Dock = PaneItem.Dock;
            Minimize(minimized);
            splitter.SendToBack();
            Region.SendToBack();
        }

        private void Minimize(bool on)
        {
            minimized = on;
            // A side pane shrinks to one button's width: the "\u2013" that restores it is the one kept in sight.
            restore.Dock = on && Vertical ? DockStyle.Left : DockStyle.Right;
            if (Vertical) Region.Width = on ? header.Height : size.Width; else Region.Height = on ? header.Height : size.Height + header.Height;
            splitter.Enabled = !on;
        }

        // The new size is offered to the pane while it still has the old one; a cancelled move is undone.
        private void SplitterMoved()
        {
            Size now = Region.Size;
            Region.Size = before;
            if (RaiseSplitterMove(now)) return;
            Region.Size = now;
            if (Vertical) size.Width = now.Width; else size.Height = now.Height - header.Height;
        }

        // Host side: the user drags the pane to another side of the window.
        internal void MoveTo(DockStyle dock)
        {
            PaneItem.Current = this;
            PaneItem.Dock = dock;
            Redock();
            ShowCycle();
        }

        // Before-show (the pane may set Visible = false there), then the pane is shown and after-show raised.
        internal void ShowCycle()
        {
            PaneItem.Current = this;
            inBeforeShow = true;
            wanted = true;
            try { RaiseBeforeShow(); } finally { inBeforeShow = false; }
            if (wanted)
            {
                shown = true;
                Region.Visible = splitter.Visible = true;
                base.SetVisibleCore(true);
                RaiseAfterShow();
            }
            else Region.Visible = splitter.Visible = shown = false;
            PaneItem.Current = null;
        }

        // Mono's Control.Visible skips SetVisibleCore when the value is unchanged, so a pane that its before-show
        // handler hides before it was ever shown would go unnoticed; this setter always reaches it.
        public new bool Visible { get { return base.Visible; } set { SetVisibleCore(value); } }

        protected override void SetVisibleCore(bool value)
        {
            if (inBeforeShow) { wanted = value; return; }
            if (Region == null || IsDisposed) { base.SetVisibleCore(value); return; }
            if (value) { if (!shown) ShowCycle(); return; }
            bool was = shown;
            shown = false;
            Minimize(false);
            Region.Visible = splitter.Visible = false;
            base.SetVisibleCore(false);
            if (was) RaiseAfterHide();
        }
    }
}
