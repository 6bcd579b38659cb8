// Stand-in for the add-in framework (ObroVik.MSO): command bars, main menus and the ribbon the add-in registers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    public enum ADXMsoButtonState { adxMsoButtonUp, adxMsoButtonDown }
    public enum ADXMsoButtonStyle { adxMsoButtonIcon, adxMsoButtonIconAndCaption }
    [Flags] public enum ADXRibbons { adxrbWord = 1, adxrbWorkbook = 2, adxrbPowerPoint = 4 }
    public enum ADXRibbonXControlSize { adxLarge = 1 }

    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public interface IRibbonControl { }

    public class ADXCommandBarControl : Component
    {
        internal event EventHandler Changed;
        public ADXCommandBarControl(IContainer container) { container.Add(this); }
        public string Caption { get; set; }
        public string ControlTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public List<ADXCommandBarControl> Controls { get; } = new List<ADXCommandBarControl>();
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ADXCommandBarPopup : ADXCommandBarControl
    {
        public ADXCommandBarPopup(IContainer container) : base(container) { }
        public int AfterID { get; set; }
    }

    public class ADXCommandBarButton : ADXCommandBarControl
    {
        private ADXMsoButtonState state;
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public string TooltipText { get; set; }
        public ADXMsoButtonState State { get { return state; } set { state = value; OnChanged(); } }
        public event ADXClick_EventHandler Click;
        internal void RaiseClick() { Click?.Invoke(this); }
    }

    public class ADXCommandBar : Component
    {
        public ADXCommandBar(IContainer container) { container.Add(this); }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public List<ADXCommandBarControl> Controls { get; } = new List<ADXCommandBarControl>();
        internal virtual bool IsMenu { get { return false; } }
        internal virtual bool For(ADXOfficeHostApp host) { return (SupportedApps & host) != 0; }
    }

    public class ADXMainMenu : ADXCommandBar
    {
        public ADXMainMenu(IContainer container) : base(container) { }
        public ADXOfficeHostApp SupportedApp { get; set; }
        internal override bool IsMenu { get { return true; } }
        internal override bool For(ADXOfficeHostApp host) { return SupportedApp == host; }
    }

    public class ADXOlExplorerCommandBar : ADXCommandBar
    {
        public ADXOlExplorerCommandBar(IContainer container) : base(container) { }
        public bool UseForRibbon { get; set; }
        internal override bool For(ADXOfficeHostApp host) { return host == ADXOfficeHostApp.ohaOutlook; }
    }

    public class ADXOlExplorerMainMenu : ADXOlExplorerCommandBar
    {
        public ADXOlExplorerMainMenu(IContainer container) : base(container) { }
        internal override bool IsMenu { get { return true; } }
    }

    public class ADXRibbonControl : Component, IRibbonControl
    {
        public ADXRibbonControl(IContainer container) { container.Add(this); }
        public string Caption { get; set; }
        public string Id { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        private bool pressed;
        internal event EventHandler Changed;
        public ADXRibbonButton(IContainer container) : base(container) { }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public string ScreenTip { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public bool ToggleButton { get; set; }
        public bool Pressed { get { return pressed; } set { pressed = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public event ADXRibbonOnAction_EventHandler OnClick;
        internal void RaiseClick()
        {
            if (ToggleButton) Pressed = !Pressed;
            OnClick?.Invoke(this, this, Pressed);
        }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public bool Shared { get; set; }

        internal static ADXRibbons RibbonOf(ADXOfficeHostApp host)
        {
            return host == ADXOfficeHostApp.ohaWord ? ADXRibbons.adxrbWord : host == ADXOfficeHostApp.ohaExcel ? ADXRibbons.adxrbWorkbook
                : host == ADXOfficeHostApp.ohaPowerPoint ? ADXRibbons.adxrbPowerPoint : 0;
        }

        // The customUI markup Office asks for: the tabs, groups and buttons registered for this host's ribbon.
        internal static string BuildXml(ADXAddinModule module, ADXOfficeHostApp host)
        {
            ADXRibbons r = RibbonOf(host);
            StringBuilder sb = new StringBuilder("<customUI xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\" xmlns:adx=\"")
                .Append(SecurityElement.Escape(module.Namespace)).Append("\"><ribbon><tabs>");
            foreach (object o in module.Components())
            {
                ADXRibbonTab tab = o as ADXRibbonTab;
                if (tab == null || (tab.Ribbons & r) == 0) continue;
                sb.Append("<tab ").Append(tab.Shared ? "idQ=\"adx:" : "id=\"").Append(tab.Id).Append("\" label=\"").Append(SecurityElement.Escape(tab.Caption)).Append("\">");
                foreach (ADXRibbonControl g in tab.Controls)
                {
                    if ((g.Ribbons & r) == 0) continue;
                    sb.Append("<group id=\"").Append(g.Id).Append("\" label=\"").Append(SecurityElement.Escape(g.Caption)).Append("\">");
                    // Buttons here get no onAction, and toggle buttons no getPressed, so Office
                    // itself would send no clicks or pressed state back from this markup. In this
                    // stub, clicks reach RaiseClick only through ADXHostWindow.
                    foreach (ADXRibbonButton b in g.Controls)
                        if ((b.Ribbons & r) != 0)
                            sb.Append(b.ToggleButton ? "<toggleButton" : "<button").Append(" id=\"").Append(b.Id).Append("\" label=\"").Append(SecurityElement.Escape(b.Caption))
                              .Append("\" size=\"").Append(b.Size == ADXRibbonXControlSize.adxLarge ? "large" : "normal").Append("\" screentip=\"").Append(SecurityElement.Escape(b.ScreenTip)).Append("\"/>");
                    sb.Append("</group>");
                }
                sb.Append("</tab>");
            }
            return sb.Append("</tabs></ribbon></customUI>").ToString();
        }
    }
}
