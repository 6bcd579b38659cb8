// Stand-in for the Office hosts themselves (Excel, Word, PowerPoint, Outlook), which cannot run here:
// plain application objects with real values, for the program that plays the host to hand to the add-in.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace OfficeHosts
{
    public class HostLanguageSettings : LanguageSettings
    {
        private readonly int ui, install;
        public HostLanguageSettings(int ui, int install) { this.ui = ui; this.install = install; }
        public int get_LanguageID(MsoAppLanguageID Id) { return Id == MsoAppLanguageID.msoLanguageIDUI ? ui : install; }
    }

    public abstract class HostApplication
    {
        // Office 2016 in English, started by the user.
        protected HostApplication(string name) { Name = name; }
        public string Name { get; }
        public string Version { get; } = "16.0";
        public bool UserControl { get; } = true;
        public LanguageSettings LanguageSettings { get; } = new HostLanguageSettings(1033, 1033);
    }

    public class ExcelApplication : HostApplication, Microsoft.Office.Interop.Excel._Application
    {
        public ExcelApplication() : base("Microsoft Excel") { }
    }

    public class WordApplication : HostApplication, Microsoft.Office.Interop.Word._Application
    {
        public WordApplication() : base("Microsoft Word") { }
    }

    public class PowerPointApplication : HostApplication, Microsoft.Office.Interop.PowerPoint._Application
    {
        public PowerPointApplication() : base("Microsoft PowerPoint") { }
    }

    public class OutlookApplication : HostApplication, Outlook.Application
    {
        public List<OutlookItem> Items { get; } = new List<OutlookItem>();
        public OutlookExplorer Explorer { get; } = new OutlookExplorer();

        // A small mail store; every item is selected in the explorer.
        public OutlookApplication() : base("Outlook")
        {
            Items.Add(new OutlookMailItem("00000000A1B2C3D40001", "Quarterly report", "Hi,\r\nthe figures for the quarter are attached.\r\nAnn"));
            Items.Add(new OutlookAppointmentItem("00000000A1B2C3D40002", "Team meeting", "Room 4, Monday 10:00."));
            Items.Add(new OutlookTaskItem("00000000A1B2C3D40003", "Order toner", "Two cartridges for the second floor printer."));
            Items.Add(new OutlookNoteItem("00000000A1B2C3D40004", "Parking", "Level 2, bay 17."));
            Explorer.Selection.AddRange(Items);
        }
        public Outlook.Application Application { get { return this; } }
        public Outlook.NameSpace GetNamespace(string Type) { return new OutlookNameSpace(Items); }
        public Outlook.Explorer ActiveExplorer() { return Explorer; }
    }

    public class OutlookNameSpace : Outlook.NameSpace
    {
        private readonly List<OutlookItem> items;
        public OutlookNameSpace(List<OutlookItem> items) { this.items = items; }
        public object GetItemFromID(string EntryIDItem, object EntryIDStore) { return items.Find(i => i.EntryID == EntryIDItem); }
    }

    public class OutlookExplorer : Outlook.Explorer
    {
        public OutlookSelection Selection { get; } = new OutlookSelection();
        Outlook.Selection Outlook.Explorer.Selection { get { return Selection; } }
    }

    public class OutlookSelection : List<OutlookItem>, Outlook.Selection
    {
        object Outlook.Selection.this[int Index] { get { return this[Index - 1]; } }
    }

    public abstract class OutlookItem
    {
        protected OutlookItem(string entryID, string subject, string body) { EntryID = entryID; Subject = subject; Body = body; }
        public string EntryID { get; }
        public string Subject { get; }
        public string Body { get; }

        // Opens the item in a small window of its own; modal when Modal is true.
        public void Display(object Modal)
        {
            Form form = new Form { Text = Subject, Width = 420, Height = 300, StartPosition = FormStartPosition.CenterScreen };
            form.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical,
                Text = Subject + Environment.NewLine + Environment.NewLine + Body });
            if (Modal is bool && (bool)Modal) { form.ShowDialog(); form.Dispose(); }
            else form.Show();
        }
    }

    public class OutlookMailItem : OutlookItem, Outlook.MailItem
    { public OutlookMailItem(string entryID, string subject, string body) : base(entryID, subject, body) { } }
    public class OutlookAppointmentItem : OutlookItem, Outlook.AppointmentItem
    { public OutlookAppointmentItem(string entryID, string subject, string body) : base(entryID, subject, body) { } }
    public class OutlookTaskItem : OutlookItem, Outlook.TaskItem
    { public OutlookTaskItem(string entryID, string subject, string body) : base(entryID, subject, body) { } }
    public class OutlookNoteItem : OutlookItem, Outlook.NoteItem
    { public OutlookNoteItem(string entryID, string subject, string body) : base(entryID, subject, body) { } }
}
