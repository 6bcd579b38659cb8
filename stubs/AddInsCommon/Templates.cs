// Stand-in for the maker's shared library (ObroVik.AddIns.Templates): the product details and the About dialog.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using ObroVik.AddIns.Common.XL;

namespace ObroVik.AddIns.Templates
{
    public class RegistratorInfo
    {
        public RegistratorInfo(string name, string supportMail, string homePage, string buyPage, string version, string helpFile)
        {
            ProductName = name; SupportMailAddress = supportMail; HomePage = homePage; BuyPage = buyPage; Version = version; HelpFile = helpFile;
        }
        public string ProductName { get; }
        public string SupportMailAddress { get; }
        public string HomePage { get; }
        public string BuyPage { get; }
        public string Version { get; }
        public string HelpFile { get; }
    }

    public class aboutForm : Form
    {
        private readonly RegistratorInfo info;
        public Panel CenterPanel = new Panel { Dock = DockStyle.Top, Height = 140, BackgroundImageLayout = ImageLayout.Stretch };
        public BarButtonItem btnSupport = new BarButtonItem { Caption = "Support" };

        public aboutForm(RegistratorInfo info)
        {
            this.info = info;
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(440, 270);
            CenterPanel.Controls.Add(new Label { Text = info.ProductName + Environment.NewLine + "Version " + info.Version, BackColor = Color.Transparent,
                Font = new Font(Font.FontFamily, 11f, FontStyle.Bold), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });

            FlowLayoutPanel links = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(12, 8, 12, 0) };
            AddLink(links, "Home page: ", info.HomePage, () => adxHtmlHelp.Open(info.HomePage));
            AddLink(links, "Buy: ", info.BuyPage, () => adxHtmlHelp.Open(info.BuyPage));
            AddLink(links, "Help: ", Path.GetFileName(info.HelpFile ?? ""), () => adxHtmlHelp.ShowHelp(info.HelpFile));

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 38 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button support = new Button { Text = btnSupport.Caption };
            support.Click += (s, e) => btnSupport.PerformClick();
            buttons.Controls.Add(ok);
            buttons.Controls.Add(support);
            AcceptButton = CancelButton = ok;

            Controls.Add(links);
            Controls.Add(buttons);
            Controls.Add(CenterPanel);
            btnSupport.ItemClick += btnSupport_ItemClick;
        }

        // Default Support action: closes the dialog and opens the support mail link.
        public void btnSupport_ItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
            adxHtmlHelp.Open(info.SupportMailAddress);
        }

        private static void AddLink(Control parent, string caption, string text, Action open)
        {
            text = text ?? "";
            LinkLabel link = new LinkLabel { Text = caption + text, AutoSize = true, LinkArea = new LinkArea(caption.Length, text.Length) };
            link.LinkClicked += (s, e) => open();
            parent.Controls.Add(link);
        }
    }
}
