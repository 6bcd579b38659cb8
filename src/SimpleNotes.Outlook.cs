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
			switch (item)
			{
				case Outlook.MailItem mail: return mail.Subject;
				case Outlook.AppointmentItem appointment: return appointment.Subject;
				case Outlook.ContactItem contact: return contact.Subject;
				case Outlook.JournalItem journal: return journal.Subject;
				case Outlook.NoteItem note: return note.Subject;
				case Outlook.PostItem post: return post.Subject;
				case Outlook.TaskItem task: return task.Subject;
				case Outlook.ReportItem report: return report.Subject;
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Releases a COM reference. A plain object (no COM, as off Windows) is left alone, since
		/// Marshal.ReleaseComObject throws on it.
		/// </summary>
		internal static void ReleaseComObject(object o)
		{
			if (Marshal.IsComObject(o)) Marshal.ReleaseComObject(o);
		}
	}
}
