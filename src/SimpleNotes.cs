/*
 * Holds process-wide state for the add-in. The host application objects come from
 * AddinModule.CurrentInstance, and each is null when that host is not loaded. The skin, font,
 * registry helper and settings objects are created by Initialize, which the static constructor
 * runs on first use of the class. There are also helpers that turn an Outlook selection into text
 * and search a stream for a string.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Text;

using Outlook = Microsoft.Office.Interop.Outlook;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Windows.Forms;
using ObroVik.AddIns.ofSimpleNotes.Skins;
using System.Runtime.InteropServices;

namespace ObroVik.AddIns.ofSimpleNotes
{
	public static partial class SimpleNotes
	{
		/// <summary>
		/// AddinModule.CurrentInstance must already be set when the class is first touched. If it
		/// is not, the exception here becomes a TypeInitializationException, and the class cannot
		/// be used for the rest of the process.
		/// </summary>
		static SimpleNotes()
		{
			Initialize();
		}

		public static PowerPoint._Application PowerPointApplication
		{
			get {  return AddinModule.CurrentInstance.PowerPointApp; }
		}
		public static bool PowerPointNotStarted
		{
			get { return (!PowerPointStarted); }
		}
		public static bool PowerPointStarted
		{
            get { return (PowerPointApplication != null); }
		}
		/// <summary>
		/// The non-short-circuit &amp; evaluates all four getters. It returns true only when no
		/// host application object is present.
		/// </summary>
		public static bool SupportedAppsIsNull
		{
			get { return 
				(OutlookApplication == null) &
				(WordApplication == null ) &
				(ExcelApplication == null ) &
				(PowerPointApplication == null);
			}
		}

		public static Excel._Application ExcelApplication
		{
			get { return AddinModule.CurrentInstance.ExcelApp; }
		}
		public static bool ExcelNotStarted
		{
			get { return !ExcelStarted; }
		}
		public static bool ExcelStarted
		{
			get { return (ExcelApplication != null); }
		}

		/// <summary>
		/// Gives false when Excel is absent. Otherwise it gives the inverse of UserControl, so it
		/// is true only while Excel is not under user control.
		/// </summary>
		public static bool ExcelStartedInAutomationMode
		{
			get {
				if (ExcelApplication == null)
				{ return false; }

				return !ExcelApplication.UserControl;
			}
		}

		public static Outlook._Application OutlookApplication
		{
			get { return AddinModule.CurrentInstance.OutlookApp; }
		}

		public static bool OutlookNotStarted
		{
			get { return !OutlookStarted; }
		}

		public static bool OutlookStarted
		{
			get { return (OutlookApplication != null); }
		}

		public static Word._Application WordApplication
		{
			get { return AddinModule.CurrentInstance.WordApp; }
		}

		public static bool WordStarted
		{
			get { return (WordApplication != null); }
		}

		public static bool WordNotStarted
		{
			get { return !WordStarted; }
		}

		public static bool WordStartedInAutomationMode
		{
			get { return (WordStarted && !WordApplication.UserControl); }
		}


		public static Font CommonFont
		{
			get;
			private set;
		}

		public static FilterBoxSettings FilterBoxSettings
		{
			get;
			private set;
		}

		public static MainControlSettings MainControlSettings
		{
			get;
			private set;
		}

		public static TaskGridControlSettings TaskGridControlSettings
		{
			get;
			private set;
		}

		public static RegistryHelper RegistryHelper
		{
			get;
			private set;
		}

        public static SkinSingleton Skin
		{
			get;
			private set;
		}

		public static TaskSettings TaskSettings
		{
			get;
			private set;
		}

		public static ToDoListViewerSettings ToDoViewerSettings
		{
			get;
			private set;
		}

		/// <summary>
		/// Gives one line per selected item, joined by newlines with the final newline trimmed. For
		/// example, two items give "A" + NewLine + "B". It returns "" when there is no Outlook, no
		/// active explorer or no selection. The COM objects are released in the finally block, in
		/// reverse order of acquisition.
		/// </summary>
		public static string GetActiveOutlookExplorerSelectionText()
		{
			Outlook.Application app = null;
			Outlook.Explorer explorer = null;
			Outlook.Selection selection = null;
			StringBuilder sb = new StringBuilder();

			try
			{
				app = GetOutlookApplication();
				if (app == null)
				{ return sb.ToString(); }

				explorer = app.ActiveExplorer();
				if (explorer == null)
				{ return sb.ToString(); }

				selection = explorer.Selection;
				if (selection == null)
				{ return sb.ToString(); }


				int count = selection.Count;
				// Outlook collections are one-based, so the index runs from 1 to Count inclusive.
				for (int i=1; i <=count; i++)
				{
					object item = selection[i];

					if (item != null)
					{
						sb.AppendFormat("{0}{1}", GetOutlookItemString(item), System.Environment.NewLine);
						ReleaseComObject(item);
						item = null;
					}
				}

				if (sb.Length >= System.Environment.NewLine.Length)
				{
					sb.Remove((sb.Length - System.Environment.NewLine.Length), System.Environment.NewLine.Length);
				}
			}
			finally
			{
				if (selection != null)
				{
					ReleaseComObject(selection);
					selection = null;
				}
				if (explorer != null)
				{
					ReleaseComObject(explorer);
					explorer = null;
				}
				if (app != null)
				{
					ReleaseComObject(app);
					app = null;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// When Outlook is a loaded host, this gives that host's Application property. The caller
		/// releases whatever is returned, as GetActiveOutlookExplorerSelectionText does.
		/// </summary>
		public static Outlook.Application GetOutlookApplication()
		{
			if (OutlookStarted)
			{ return OutlookApplication.Application; }

			// Falls back to a running Outlook instance. GetActiveObject throws a COMException when
			// none is running (Mono, which has no COM, throws NotImplementedException); then there is
			// no Outlook, and null is returned.
			try { return Marshal.GetActiveObject("Outlook.Application") as Outlook.Application; }
			catch (COMException) { return null; }
			catch (NotImplementedException) { return null; }
		}


		/// <summary>
		/// Each call replaces every property with a new instance, and the objects made earlier are
		/// dropped.
		/// </summary>
		public static void Initialize()
		{
			RegistryHelper = new RegistryHelper(AddinModule.CurrentInstance.RegistryKey);
            CommonFont = new Font("Tahoma", 8.25F, FontStyle.Regular);
            Skin = new SkinSingleton(SkinStyle.Default);
			FilterBoxSettings = new FilterBoxSettings();
			MainControlSettings = new MainControlSettings();
			TaskSettings = new TaskSettings();
			TaskGridControlSettings = new TaskGridControlSettings();
			ToDoViewerSettings = new ToDoListViewerSettings();
		}

		/// <summary>
		/// Decodes as UTF-16 from the stream's current position, which is not reset first, and
		/// leaves the position at the end. Returns false when the stream is null or the search
		/// string is null or empty.
		/// </summary>
		public static bool MemoryStreamContainsString(MemoryStream stream, string str)
		{
			if ((stream == null) || string.IsNullOrEmpty(str))
			{ return false; }

			StreamReader reader = new StreamReader(stream, Encoding.Unicode);
			string content = reader.ReadToEnd();
			// Both the stream text and str are lowercased, so the search ignores case.
			return (content.ToLower().Contains(str.ToLower()));
		}

		/// <summary>
		/// Forwards the pressed state to the add-in module instance.
		/// </summary>
		public static void SetCommandBarAndRibbonButtonsPressedState(bool pressed)
		{
			AddinModule.CurrentInstance.SetCommandBarAndRibbonButtonsPressedState(pressed);
		}

    }
}
