using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ObroVik.AddIns.ofSimpleNotes
{
	public static partial class SimpleNotes
	{
		/// <summary>
		/// The subject of one item of the kinds the Outlook pane accepts; any other object gives
		/// an empty string.
		/// </summary>
		public static string GetOutlookItemString(object item)
		{
			if (item is Outlook.MailItem)
				return (item as Outlook.MailItem).Subject;
			if (item is Outlook.AppointmentItem)
				return (item as Outlook.AppointmentItem).Subject;
			if (item is Outlook.ContactItem)
				return (item as Outlook.ContactItem).Subject;
			if (item is Outlook.JournalItem)
				return (item as Outlook.JournalItem).Subject;
			if (item is Outlook.NoteItem)
				return (item as Outlook.NoteItem).Subject;
			if (item is Outlook.PostItem)
				return (item as Outlook.PostItem).Subject;
			if (item is Outlook.TaskItem)
				return (item as Outlook.TaskItem).Subject;
			if (item is Outlook.ReportItem)
				return (item as Outlook.ReportItem).Subject;
			return string.Empty;
		}

		/// <summary>
		/// Releases a COM reference. A plain object (no COM, as off Windows) is left alone, since
		/// Marshal.ReleaseComObject throws on it.
		/// </summary>
		internal static void ReleaseComObject(object o)
		{
			if (Marshal.IsComObject(o))
				Marshal.ReleaseComObject(o);
		}
	}
}
