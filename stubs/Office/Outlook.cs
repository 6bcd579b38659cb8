// Stand-in for Microsoft.Office.Interop.Outlook (the Outlook host): only the members the add-in calls.
namespace Microsoft.Office.Interop.Outlook
{
    public interface _Application
    {
        string Name { get; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
        Application Application { get; }
        NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
    }
    public interface Application : _Application { }

    public interface _NameSpace
    {
        object GetItemFromID(string EntryIDItem, object EntryIDStore);
    }
    public interface NameSpace : _NameSpace { }

    public interface Explorer
    {
        Selection Selection { get; }
    }

    // Outlook collections are 1-based.
    public interface Selection
    {
        int Count { get; }
        object this[int Index] { get; }
    }

    // The item kinds an Outlook explorer selection can hold.
    public interface MailItem { string Subject { get; } }
    public interface AppointmentItem { string Subject { get; } }
    public interface ContactItem { string Subject { get; } }
    public interface JournalItem { string Subject { get; } }
    public interface NoteItem { string Subject { get; } }
    public interface PostItem { string Subject { get; } }
    public interface TaskItem { string Subject { get; } }
    public interface ReportItem { string Subject { get; } }
}
