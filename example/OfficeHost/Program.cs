// The start: one short program that plays an Office host (Word, Excel, PowerPoint or Outlook) for the add-in,
// through the stand-ins. Usage: OfficeHost <Word|Excel|PowerPoint|Outlook> [windows]
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using ObroVik.AddIns.ofSimpleNotes;
using ObroVik.MSO;
using OfficeHosts;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        ADXOfficeHostApp host;
        int windows = 1;
        if (args.Length == 0 || int.TryParse(args[0], out _) || !Enum.TryParse("oha" + args[0], true, out host) || (args.Length > 1 && !int.TryParse(args[1], out windows)))
        {
            Console.Error.WriteLine("usage: OfficeHost <Word|Excel|PowerPoint|Outlook> [windows]");
            return 2;
        }
        Application.EnableVisualStyles();

        // The installer: the add-in's [ComRegisterFunction], and the product's own key that marks the first start.
        AddinModule.AddinRegister(typeof(AddinModule));
        using (RegistryKey k = Registry.CurrentUser.CreateSubKey(RegistryHelper.CommonAddinRegistryKey))
            if (k.GetValue(RegistryHelper.FirstStartValueName) == null) k.SetValue(RegistryHelper.FirstStartValueName, 1, RegistryValueKind.DWord);

        object app = host == ADXOfficeHostApp.ohaWord ? new WordApplication() : host == ADXOfficeHostApp.ohaExcel ? new ExcelApplication()
            : host == ADXOfficeHostApp.ohaPowerPoint ? (object)new PowerPointApplication() : new OutlookApplication();
        AddinModule module = new AddinModule();
        module.Connect(app, host);

        string name = host.ToString().Substring(3);
        for (int i = 1; i <= windows; i++)
        {
            ADXHostWindow w = new ADXHostWindow(module, (host == ADXOfficeHostApp.ohaOutlook ? "Inbox" : "Document" + i) + " - " + name, Document(host, app, i));
            if (i == 1) w.Shown += (s, e) => module.StartupComplete();
            w.Show();
        }
        Application.Run();
        return 0;
    }

    static Control Document(ADXOfficeHostApp host, object app, int n)
    {
        if (host == ADXOfficeHostApp.ohaExcel)
        {
            DataGridView grid = new DataGridView { ColumnCount = 8, RowCount = 30 };
            for (int c = 0; c < 8; c++) grid.Columns[c].HeaderText = ((char)('A' + c)).ToString();
            return grid;
        }
        if (host == ADXOfficeHostApp.ohaPowerPoint)
            // A read-only text box, not a label: a click on the slide takes the focus from the pane, as in PowerPoint.
            return new TextBox { Text = "Slide 1 of presentation " + n, Multiline = true, ReadOnly = true, TextAlign = HorizontalAlignment.Center, BackColor = System.Drawing.Color.White, Font = new System.Drawing.Font("Arial", 24) };
        if (host == ADXOfficeHostApp.ohaWord)
            return new WordDocument { Text = "Document " + n + "\n\nSelect text here and drag it into the pane to make a note or a task." };

        // Outlook's explorer: its items can be dragged into the pane as Outlook items.
        OutlookApplication ol = (OutlookApplication)app;
        ListView list = new ListView { View = View.Details, FullRowSelect = true };
        list.Columns.Add("Subject", 250);
        list.Columns.Add("Type", 120);
        foreach (OutlookItem it in ol.Items) list.Items.Add(new ListViewItem(new[] { it.Subject, it.GetType().Name.Replace("Outlook", "") }) { Tag = it });
        list.ItemDrag += (s, e) =>
        {
            OutlookItem[] items = list.SelectedItems.Cast<ListViewItem>().Select(li => (OutlookItem)li.Tag).ToArray();
            ol.Explorer.Selection.Clear();
            ol.Explorer.Selection.AddRange(items);
            string text = string.Join(Environment.NewLine, items.Select(it => it.Subject));
            DataObject data = new DataObject(DataFormats.StringFormat, text);
            data.SetData(DataFormats.UnicodeText, text);
            data.SetData("Object Descriptor", new MemoryStream(Encoding.Unicode.GetBytes("Microsoft Outlook item")));
            list.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
        };
        return list;
    }
}

// Word's document. Mono's RichTextBox neither drags its selected text nor takes drops: here a press inside the
// selection and a move past the drag size drags the text, and dropped text is inserted where it is dropped.
class WordDocument : RichTextBox
{
    Point? press;
    public WordDocument() { AllowDrop = true; }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        int i = GetCharIndexFromPosition(e.Location);
        press = e.Button == MouseButtons.Left && SelectionLength > 0 && i >= SelectionStart && i < SelectionStart + SelectionLength ? e.Location : (Point?)null;
        if (press == null) base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (press == null) { base.OnMouseMove(e); return; }
        Size d = SystemInformation.DragSize;
        if (Math.Abs(e.X - press.Value.X) <= d.Width && Math.Abs(e.Y - press.Value.Y) <= d.Height) return;
        press = null;
        DoDragDrop(SelectedText, DragDropEffects.Copy);
    }

    // A press inside the selection that does not drag is a click: it puts the caret there.
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (press != null) Select(GetCharIndexFromPosition(e.Location), 0);
        press = null;
        base.OnMouseUp(e);
    }

    protected override void OnDragOver(DragEventArgs e) { e.Effect = e.Data.GetDataPresent(DataFormats.UnicodeText) ? e.AllowedEffect & (DragDropEffects.Copy | DragDropEffects.Move) : DragDropEffects.None; base.OnDragOver(e); }

    protected override void OnDragDrop(DragEventArgs e)
    {
        Select(GetCharIndexFromPosition(PointToClient(new Point(e.X, e.Y))), 0);
        SelectedText = (string)e.Data.GetData(DataFormats.UnicodeText);
        base.OnDragDrop(e);
    }
}
