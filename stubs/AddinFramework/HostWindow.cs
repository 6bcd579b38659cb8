// Stand-in for the add-in framework (ObroVik.MSO), host side: an Office window as the add-in sees it, with the
// add-in's ribbon tab (from the ribbon XML), command bars and menu buttons for the running host, and its panes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace ObroVik.MSO
{
    public class ADXHostWindow : Form
    {
        private readonly ADXAddinModule module;
        private readonly List<ADXPane> panes = new List<ADXPane>();
        private readonly MenuStrip menu = new MenuStrip();
        private readonly ToolStrip ribbon = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Visible = false };
        private readonly ToolStrip bars = new ToolStrip { Visible = false };
        private readonly ToolStripMenuItem themes = new ToolStripMenuItem("Office &Theme");
        internal readonly Panel WorkArea = new Panel { Dock = DockStyle.Fill };

        public ADXHostWindow(ADXAddinModule module, string title, Control document)
        {
            this.module = module;
            Text = title;
            Size = new Size(1000, 700);
            document.Dock = DockStyle.Fill;
            WorkArea.Controls.Add(document);
            Controls.Add(WorkArea);
            Controls.Add(bars);
            Controls.Add(ribbon);
            Controls.Add(menu);
            MainMenuStrip = menu;
            foreach (OfficeColorScheme s in Enum.GetValues(typeof(OfficeColorScheme)))
            { OfficeColorScheme to = s; themes.DropDownItems.Add(s.ToString(), null, (o, e) => module.ChangeColorScheme(to)); }
            menu.Items.Add(new ToolStripMenuItem("&File", null, new ToolStripMenuItem("&Close", null, (o, e) => Close())));
            menu.Items.Add(new ToolStripMenuItem("&View", null, themes));
            BuildRibbon();
            foreach (object o in module.Components())
            {
                ADXCommandBar bar = o as ADXCommandBar;
                if (bar == null || !bar.For(module.Host)) continue;
                foreach (ADXCommandBarControl c in bar.Controls)
                    if (bar.IsMenu && c is ADXCommandBarPopup)
                    {
                        ToolStripMenuItem popup = new ToolStripMenuItem(c.Caption);
                        foreach (ADXCommandBarControl b in c.Controls) if (b is ADXCommandBarButton) popup.DropDownItems.Add(Button((ADXCommandBarButton)b, true));
                        menu.Items.Add(popup);
                    }
                    else if (c is ADXCommandBarButton) { bars.Items.Add(Button((ADXCommandBarButton)c, false)); bars.Visible = true; }
            }
            foreach (ADXPaneManager m in module.Managers)
                if (m.Host == module.Host) foreach (ADXPaneItem item in m.PaneItems) panes.Add(item.CreatePane(this));
            module.Windows.Add(this);
            ApplyScheme();
        }


        private ToolStripItem Button(ADXCommandBarButton b, bool inMenu)
        {
            ToolStripItem it = inMenu ? (ToolStripItem)new ToolStripMenuItem(b.Caption) : new ToolStripButton(b.Caption);
            it.ToolTipText = b.TooltipText;
            if (b.ImageList != null && b.Image >= 0 && b.Image < b.ImageList.Images.Count) it.Image = b.ImageList.Images[b.Image];
            it.DisplayStyle = b.Style == ADXMsoButtonStyle.adxMsoButtonIcon && it.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            it.Click += (s, e) => b.RaiseClick();
            EventHandler sync = (s, e) =>
            {
                bool down = b.State == ADXMsoButtonState.adxMsoButtonDown;
                if (it is ToolStripButton) ((ToolStripButton)it).Checked = down; else ((ToolStripMenuItem)it).Checked = down;
            };
            b.Changed += sync;
            Disposed += (s, e) => b.Changed -= sync;
            sync(null, null);
            return it;
        }

        // The ribbon is built from the XML the add-in handed back in OnRibbonBeforeLoad.
        private void BuildRibbon()
        {
            if (string.IsNullOrEmpty(module.RibbonXml)) return;
            Dictionary<string, ADXRibbonButton> byId = new Dictionary<string, ADXRibbonButton>();
            foreach (object o in module.Components()) if (o is ADXRibbonButton) byId[((ADXRibbonButton)o).Id] = (ADXRibbonButton)o;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(module.RibbonXml);
            foreach (XmlElement tab in doc.GetElementsByTagName("tab"))
            {
                ribbon.Items.Add(new ToolStripLabel(tab.GetAttribute("label")) { Font = new Font(Font, FontStyle.Bold) });
                foreach (XmlElement g in tab.ChildNodes)
                {
                    ribbon.Items.Add(new ToolStripSeparator());
                    foreach (XmlElement x in g.ChildNodes)
                    {
                        ADXRibbonButton b;
                        if (!byId.TryGetValue(x.GetAttribute("id"), out b)) continue;
                        ToolStripButton it = new ToolStripButton(x.GetAttribute("label")) { ToolTipText = x.GetAttribute("screentip").Replace("&&", "&") };
                        if (b.ImageList != null && b.Image >= 0 && b.Image < b.ImageList.Images.Count) it.Image = b.ImageList.Images[b.Image];
                        if (x.GetAttribute("size") == "large") it.TextImageRelation = TextImageRelation.ImageAboveText;
                        it.Click += (s, e) => b.RaiseClick();
                        EventHandler sync = (s, e) => it.Checked = b.Pressed;
                        b.Changed += sync;
                        Disposed += (s, e) => b.Changed -= sync;
                        sync(null, null);
                        ribbon.Items.Add(it);
                    }
                    ribbon.Items.Add(new ToolStripLabel(g.GetAttribute("label")) { ForeColor = Color.Gray });
                }
                ribbon.Visible = true;
            }
        }

        internal void ApplyScheme()
        {
            OfficeColorScheme s = module.OfficeColorScheme;
            Color back = s == OfficeColorScheme.Blue ? Color.FromArgb(213, 228, 242) : s == OfficeColorScheme.Silver ? Color.FromArgb(233, 235, 238) : Color.FromArgb(83, 83, 83);
            Color fore = s == OfficeColorScheme.Black ? Color.White : Color.Black;
            foreach (ToolStrip t in new[] { menu, ribbon, bars }) { t.RenderMode = ToolStripRenderMode.System; t.BackColor = back; t.ForeColor = fore; }
            foreach (ToolStripMenuItem i in themes.DropDownItems) i.Checked = i.Text == s.ToString();
        }

        protected override void OnShown(EventArgs e)
        {
            foreach (ADXPane p in panes) p.ShowCycle();
            base.OnShown(e);
        }

        // Excel's pane follows the active window: going to another Excel window docks its panes where the item is and runs their show cycle again.
        private static ADXHostWindow lastActive;
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (module.Host == ADXOfficeHostApp.ohaExcel && lastActive != null && lastActive != this) foreach (ADXPane p in panes) { p.Redock(); p.ShowCycle(); }
            lastActive = this;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return module.KeyDown(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }

        // Closing the last window: the panes are hidden, then the host begins shutdown and disconnects the add-in.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            foreach (ADXPane p in panes) { p.Hide(); p.PaneItem.Panes.Remove(p); }
            module.Windows.Remove(this);
            if (module.Windows.Count == 0)
            {
                module.BeginShutdown();
                module.Disconnect();
                Application.ExitThread();
            }
            base.OnFormClosed(e);
        }
    }
}
