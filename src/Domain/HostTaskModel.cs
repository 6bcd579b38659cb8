/*
 * Stores a list of Task objects as XML in a file under the user's Personal folder.
 * ConfigureManager creates the shared Manager instance from a file name. LoadHostReferencedTasks
 * must run before SaveHostReferencedTasks or GetHostReferencedTasksPresenter, because both use the
 * list and binding wrapper that loading creates. The BindingList wraps the same List rather than a
 * copy, so edits made through the presenter change the list that saving writes. Saving drops tasks
 * with empty text and deletes the file when none remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ObroVik.AddIns.ofSimpleNotes.Domain
{
	public class HostTaskModel
	{
		/// <summary>
		/// Built once in the static constructor with a fixed root element and namespace; reading,
		/// writing and SerializeTasksToXml all share it, so they agree on the XML shape.
		/// </summary>
		private static readonly XmlSerializer SerializationEngine;
		private static readonly XmlRootAttribute TaskCollectionRootElement;

		private List<Task> _hostReferencedTasks;
		private BindingList<Task> _hostReferencedTasksBindingSource;

		static HostTaskModel()
		{
			string xmlNetworkNamespace = @"http://schemas.vendor.example/excel/customui";
			TaskCollectionRootElement = new XmlRootAttribute("ADXTasks")
			{
				Namespace = xmlNetworkNamespace
			};

			SerializationEngine = new XmlSerializer(
				typeof (List<Task>),
				TaskCollectionRootElement);
		}

		protected HostTaskModel(string hostReferencedTasksFileName)
		{
			HostReferencedTasksPresonalFileName = hostReferencedTasksFileName;
		}

		public static HostTaskModel Manager
		{
			get;
			private set;
		}

		public static string UserDirectoryName
		{
			get
			{
				string rootDir = Environment.GetFolderPath(
					Environment.SpecialFolder.Personal);

				return Path.Combine(
					rootDir,
					"Note and Do for Microsoft Office".Replace("®", ""));
			}
		}

		public static void ConfigureManager(string taskFileName)
		{
			Manager = new HostTaskModel(taskFileName);
		}

		/// <summary>
		/// Every "\n" becomes Environment.NewLine, so on Windows "a\nb" becomes "a\r\nb". A null
		/// Text comes back as "", because StringBuilder treats a null string as empty.
		/// </summary>
		private static void NormalizeTaskTextCarriageReturnCharacters(IEnumerable<Task> tasks)
		{
			if (tasks == null)
			{
				return;
			}

			foreach (Task task in tasks)
			{
				StringBuilder sb = new StringBuilder(task.Text);
				sb.Replace("\n", Environment.NewLine);
				task.Text = sb.ToString();
			}
		}

		/// <summary>
		/// Returns null when the file does not exist, or when the root does not deserialize to a
		/// List&lt;Task&gt;. Errors from reading or parsing are passed on to the caller.
		/// </summary>
		protected static List<Task> ReadTasksFrom(string fileName)
		{
			if (File.Exists(fileName))
			{
                using (TextReader reader = new StreamReader(fileName))
                {
                    return SerializationEngine.Deserialize(reader) as List<Task>;
                }
			}

			return null;
		}

		private static string SerializeTasksToXml(List<Task> taskCollection)
		{
			using (StringWriter writer = new StringWriter())
			{
				SerializationEngine.Serialize(
					writer, taskCollection);
				return writer.GetStringBuilder().ToString();
			}
		}

		/// <summary>
		/// A null or empty name writes nothing. An empty list deletes the file instead of writing
		/// an empty root. Otherwise the file is overwritten, since StreamWriter is opened with
		/// append set to false.
		/// </summary>
		protected static void WriteTasksTo(string fileName, List<Task> taskCollection)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}

			if (taskCollection.Count > 0)
			{
                using (TextWriter writer = new StreamWriter(fileName, false))
                {
                    SerializationEngine.Serialize(writer, taskCollection );
                }
			}
			else
			{
				if (File.Exists(fileName))
				{
					File.Delete(fileName);
				}
			}
		}

		/// <summary>
		/// Gets the binding list that LoadHostReferencedTasks created, so it is null until loading
		/// has run.
		/// </summary>
		public TaskCollectionPresenter GetHostReferencedTasksPresenter()
		{
			return new TaskCollectionPresenter(
						_hostReferencedTasksBindingSource);
		}

		public string HostReferencedTasksFileName
		{
			get
			{
				return Path.Combine(
					UserDirectoryName,
					HostReferencedTasksPresonalFileName);
			}
		}

		protected string HostReferencedTasksPresonalFileName
		{
			get;
			private set;
		}

		/// <summary>
		/// A missing or unreadable-as-list file gives an empty list, so after this call both fields
		/// are non-null.
		/// </summary>
		public void LoadHostReferencedTasks()
		{
			if (string.IsNullOrEmpty(HostReferencedTasksFileName))
			{
				return;
			}

			_hostReferencedTasks = ReadTasksFrom(
				HostReferencedTasksFileName);

			if (_hostReferencedTasks == null)
			{
				_hostReferencedTasks = new List<Task>();
			}

			NormalizeTaskTextCarriageReturnCharacters(_hostReferencedTasks);

			_hostReferencedTasksBindingSource =
				new BindingList<Task>(_hostReferencedTasks);
		}

		/// <summary>
		/// Empty tasks are collected first and removed afterwards, because removing from a List
		/// while a foreach walks it throws InvalidOperationException.
		/// </summary>
		public void SaveHostReferencedTasks()
		{
			List<Task> remove = new List<Task>();
			foreach (Task t in _hostReferencedTasks)
			{
				if (string.IsNullOrEmpty(t.Text))
					remove.Add(t);
			}

			if (remove.Count > 0)
			{
				foreach (Task t in remove)
				{
					_hostReferencedTasks.Remove(t);
				}
			}
			
			WriteTasksTo(HostReferencedTasksFileName, _hostReferencedTasks);
		}
	}
}
