/*
 * Keeps an in-memory list of notes in step with one XML file under the user's Personal folder, and
 * tells other running hosts to refresh or drop a note. Load reads every child of the root, keeps
 * notes with text and at least one application flag, and deletes the rest from the file.
 * SaveOneNote and RemoveOneNote each reload the file, replace or remove one element matched by its
 * id attribute, save the whole document, and update Items. The Save and Remove overloads wrap them
 * and then send a window message through the current add-in module. Items is null until Load runs,
 * so the methods that scan it need Load first.
 */
using System;
using System.Collections.Generic;

using ObroVik.OL;
using ObroVik.WD;
using ObroVik.PP;
using ObroVik.XL;

using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// Represents a set of notes
    /// </summary>
    static class Notes
    {

        /// <summary>
        /// The directory in which the notes are saved
        /// </summary>
        internal static string DirectoryName
        {
            get
            {
                // Joins the user's Personal folder with a fixed subfolder name, after Replace
                // strips any "®" character from that name.
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "Note and Do for Microsoft Office".Replace("®", ""));

            }
        }

        /// <summary>
        /// The name of the notes file
        /// </summary>
        internal static string FileName
        {
            get
            {
                // Every read and write of notes in this class goes through this one path.
                return Path.Combine(DirectoryName, "notes.xml");
            }
        }

        

        /// <summary>
        /// Creates the notes directory and an empty notes file if they do not exist
        /// </summary>
        /// <returns>True if the file has been created (or exists)</returns>
        internal static bool CheckFile()
        {
            // Any exception from creating the folder or writing the file is caught and reported as
            // false, so callers skip their file work instead of failing.
            try
            {
                
                
                if (!Directory.Exists(DirectoryName))
                {
                    Directory.CreateDirectory(DirectoryName);
                }

                // An existing file is left untouched even if it is empty or malformed; only a
                // missing file gets the skeleton below.
                if (!File.Exists(FileName))
                {
                    XmlDocument xmldoc = new XmlDocument();
                    XmlDeclaration xmldecl;
                    // The skeleton is an XML declaration plus an empty notes root, which Load,
                    // SaveOneNote and RemoveOneNote later walk as DocumentElement.
                    xmldecl = xmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);

                    XmlElement xmlelem = xmldoc.CreateElement("notes");
                    xmldoc.AppendChild(xmlelem);
                    // The declaration is inserted before the root so it becomes the first node of
                    // the document.
                    xmldoc.InsertBefore(xmldecl, xmlelem);
                    xmldoc.Save(FileName);

                    // The file is checked again after saving, so a save that raised no exception
                    // but left no file still returns false.
                    if (!File.Exists(FileName))
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shared list of loaded notes, searched linearly by ID. Load replaces it with a new list
        /// each time, and SaveOneNote and RemoveOneNote add or drop entries so it matches the file.
        /// </summary>
        internal static List<Note> Items;

        /// <summary>
        /// Load notes
        /// </summary>
        internal static void Load()
        {
            
            try
            {
                // A fresh list is assigned on every load, so any reference to the previous list
                // held elsewhere stops seeing changes made here.
                Items = new List<Note>();

                Items.Clear();

                // When CheckFile fails, Items stays an empty list and nothing is logged.
                if (CheckFile())
                {
                    XmlDocument xmldoc = new XmlDocument();

                    if (xmldoc != null)
                    {
                        // Nodes to delete are only collected during the loop and removed
                        // afterwards, because removing children while enumerating the same parent
                        // would disturb the foreach.
                        List<XmlNode> removeList = new List<XmlNode>();

                        xmldoc.Load(FileName);

                        XmlNode xmlnode = xmldoc.DocumentElement;

                        // Every child of the root is read as a note; its element name is not
                        // checked.
                        foreach (XmlNode xmlNote in xmlnode)
                        {
                            // A child with empty text is queued for removal, so a note saved with
                            // cleared text disappears from the file on the next load.
                            if (xmlNote.InnerText != null && xmlNote.InnerText != string.Empty)
                            {
                                Note newNote = new Note();

                                if (xmlNote.Attributes["id"] != null)
                                {
                                    // A missing attribute leaves the Note default; a non-numeric
                                    // value throws into the catch below, leaving Items with only
                                    // the notes read so far and the file unsaved.
                                    newNote.ID = Convert.ToInt32(xmlNote.Attributes["id"].Value);
                                }

                                if (xmlNote.Attributes["created"] != null)
                                {
                                    // The value is a DateTime.ToBinary number, as SaveOneNote
                                    // writes it, so the kind of the time round-trips with it.
                                    newNote.Created = DateTime.FromBinary(Convert.ToInt64(xmlNote.Attributes["created"].Value));
                                }

                                // Missing coordinates or sizes default to 0; a note with only
                                // x="40" loads at (40, 0) with size 0×0.
                                int noteX = 0;
                                int noteY = 0;
                                int noteW = 0;
                                int noteH = 0;

                                if (xmlNote.Attributes["x"] != null)
                                {
                                    noteX = Convert.ToInt32(xmlNote.Attributes["x"].Value);
                                }

                                if (xmlNote.Attributes["y"] != null)
                                {
                                    noteY = Convert.ToInt32(xmlNote.Attributes["y"].Value);
                                }

                                newNote.Location = new Point(noteX, noteY);

                                if (xmlNote.Attributes["w"] != null)
                                {
                                    noteW = Convert.ToInt32(xmlNote.Attributes["w"].Value);
                                }

                                if (xmlNote.Attributes["h"] != null)
                                {
                                    noteH = Convert.ToInt32(xmlNote.Attributes["h"].Value);
                                }

                                newNote.NoteSize = new Size(noteW, noteH);

                                if (xmlNote.Attributes["position"] != null)
                                {
                                    newNote.Position = Convert.ToInt32(xmlNote.Attributes["position"].Value);
                                }

                                if (xmlNote.Attributes["applications"] != null)
                                {
                                    // The flags are stored as their unsigned integer value and
                                    // cast straight back, so unknown bits are kept.
                                    newNote.Applications = (OfficeApplications)(Convert.ToUInt32(xmlNote.Attributes["applications"].Value));
                                }

                                if (xmlNote.Attributes["link"] != null)
                                {
                                    newNote.Link = (LinkType)Convert.ToInt32(xmlNote.Attributes["link"].Value);
                                }

                                if (xmlNote.Attributes["linktext"] != null)
                                {
                                    newNote.LinkText = xmlNote.Attributes["linktext"].Value;
                                }

                                if (xmlNote.Attributes["skin"] != null)
                                {
                                    newNote.Skin = (NoteSkinType)Convert.ToInt32(xmlNote.Attributes["skin"].Value);
                                }

                                //If the application has not been chosen, the note will be removed.
                                if (newNote.Applications == OfficeApplications.None)
                                {
                                    removeList.Add(xmlNote);

                                    newNote = null;
                                }
                                else
                                {
                                    // Text is copied only for notes that survive the application
                                    // check.
                                    newNote.Text = xmlNote.InnerText;

                                    Items.Add(newNote);

                                    newNote = null;
                                }
                            }
                            else
                            {
                                removeList.Add(xmlNote);
                            }

                        }

                        //List notes are deleted
                        foreach (XmlNode xmlNote in removeList)
                        {
                            xmlnode.RemoveChild(xmlNote);
                        }

                        // The file is rewritten only when something was pruned, so an ordinary
                        // load leaves it unchanged.
                        if (removeList.Count > 0)
                        {
                            xmldoc.Save(FileName);
                        }

                        xmlnode = null;
                        xmldoc = null;
                    }
                }
            }
            catch (Exception exp)
            {
                // Only the exception message is logged; the caller gets no signal that loading
                // failed.
                Log.AddException(" #### Load notes", exp.Message);
            }
            

            
        }

        /// <summary>
        /// Checks if the note exists
        /// </summary>
        /// <param name="NoteToExists">Note</param>
        /// <returns>True if exists</returns>
        internal static bool NoteExists(Note NoteToExists)
        {
            // Compares by ID against Items as it stands, without reloading; the int overload below
            // reloads first.
            foreach (Note n in Items)
            {
                if (n.ID == NoteToExists.ID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get note by id
        /// </summary>
        /// <param name="NoteID">Note id</param>
        /// <returns>Returns a note</returns>
        internal static Note GetNoteByID(int NoteID)
        {
            // Returns the first entry with that ID, or null, and it is the live object held in
            // Items.
            foreach (Note n in Items)
            {
                if (n.ID == NoteID)
                {
                    return n;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if the note exists
        /// </summary>
        /// <param name="NoteID">Note ID</param>
        /// <returns>True if exists</returns>
        internal static bool NoteExists(int NoteID)
        {
            // Reloads from disk first so notes saved by other instances count, which also replaces
            // Items and may rewrite the file if Load prunes anything.
            Load();

            foreach (Note n in Items)
            {
                if (n.ID == NoteID)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Remove note from the list
        /// </summary>
        /// <param name="NoteToRemove">Note</param>
        internal static void RemoveNoteFromList(Note NoteToRemove)
        {
            int index = -1;
            // Matches by ID, not by reference, and removes only the first match.
            foreach (Note n in Items)
            {
                if (n.ID == NoteToRemove.ID)
                {
                    index = Items.IndexOf(n);
                    break;
                }
            }

            if (index != -1)
            {
                Items.RemoveAt(index);
            }

        }

        /// <summary>
        /// Returns the new ID for the note
        /// </summary>
        /// <returns>A new ID</returns>
        internal static int CreateNewID()
        {
            int result;

            // Next(1, Int32.MaxValue) excludes the upper bound, so IDs fall in 1 to Int32.MaxValue
            // − 1 and never equal −1, the mark NoteFromNoteControl uses for a control without an
            // ID.
            Random MyRandom = new Random();
            do
            {
                result = MyRandom.Next(1, Int32.MaxValue);
            } while (NoteExists(result));

            return result;

        }

        /// <summary>
        /// Saves one note
        /// </summary>
        /// <param name="NoteToSave">Note to save</param>
        /// <param name="sender">Sender</param>
        internal static void Save(Note NoteToSave, NotesGroupControl sender)
        {
            // Refresh defaults to true, so this overload always sends the refresh message.
            Save(NoteToSave, sender, true);
        }

        /// <summary>
        /// Saves one note
        /// </summary>
        /// <param name="NoteToSave">Note to save</param>
        /// <param name="sender">Sender to skip</param>
        /// <param name="Refresh">If True, then is refreshed other instance</param>
        internal static void Save(Note NoteToSave, NotesGroupControl sender, bool Refresh)
        {
            SaveOneNote(NoteToSave);

            if (Refresh)
            {
                // The sender's window handle, or IntPtr.Zero when there is no sender, goes as the
                // first message parameter and the note ID, wrapped in an IntPtr, as the second.
                if (sender != null)
                {
                    AddinModule.CurrentInstance.SendMessage(WinAPI.REFRESHONENOTE,
                                                sender.Handle, new IntPtr(NoteToSave.ID));
                }
                else
                {
                    AddinModule.CurrentInstance.SendMessage(WinAPI.REFRESHONENOTE,
                                               IntPtr.Zero, new IntPtr(NoteToSave.ID));
                }
            }
        }

        /// <summary>
        /// Saves one note
        /// </summary>
        /// <param name="NoteToSave">Note to save</param>
        internal static void Save(Note NoteToSave)
        {
            // Always sends the refresh message with a zero handle, naming no sender.
            SaveOneNote(NoteToSave);

            AddinModule.CurrentInstance.SendMessage(WinAPI.REFRESHONENOTE,
                                               IntPtr.Zero, new IntPtr(NoteToSave.ID));
        }

        /// <summary>
        /// Saves one note
        /// </summary>
        /// <param name="NoteToSave">Note to save</param>
        internal static void SaveOneNote(Note NoteToSave)
        {
            // Whether the note is new is decided from Items before the file is read.
            bool isNew = true;
            if (NoteExists(NoteToSave))
            {
                isNew = false;
            }

            try
            {
                

                if (CheckFile())
                {
                    XmlDocument xmldoc = new XmlDocument();

                    if (xmldoc != null)
                    {
                        xmldoc.Load(FileName);

                        XmlNode xmlnode = xmldoc.DocumentElement;

                        // A complete new element is built from every field and later swapped in
                        // whole, so attributes not written here do not survive a save.
                        XmlElement xmlNote = xmldoc.CreateElement("note");

                        XmlAttribute newAtt;
                        newAtt = xmldoc.CreateAttribute("id");
                        newAtt.Value = NoteToSave.ID.ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("created");
                        // Stored as ToBinary so Load can restore it with FromBinary.
                        newAtt.Value = NoteToSave.Created.ToBinary().ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("x");
                        newAtt.Value = NoteToSave.Location.X.ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("y");
                        newAtt.Value = NoteToSave.Location.Y.ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("w");
                        newAtt.Value = NoteToSave.NoteSize.Width.ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("h");
                        newAtt.Value = NoteToSave.NoteSize.Height.ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("position");
                        newAtt.Value = NoteToSave.Position.ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("applications");
                        // Flags are written as an unsigned integer, matching the Convert.ToUInt32
                        // read in Load.
                        newAtt.Value = Convert.ToUInt32(NoteToSave.Applications).ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("link");
                        newAtt.Value = Convert.ToInt32(NoteToSave.Link).ToString();
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("linktext");
                        newAtt.Value = NoteToSave.LinkText;
                        xmlNote.Attributes.Append(newAtt);

                        newAtt = xmldoc.CreateAttribute("skin");
                        newAtt.Value = Convert.ToInt32(NoteToSave.Skin).ToString();
                        xmlNote.Attributes.Append(newAtt);

                        // InnerText escapes markup characters, so any note text is stored as plain
                        // character data.
                        xmlNote.InnerText = NoteToSave.Text;

                        //If isNew is true, insert a new element
                        if (isNew)
                        {
                            // A new note is appended at the end of the root without searching the
                            // file for its ID.
                            xmlnode.AppendChild(xmlNote);

                            Items.Add(NoteToSave);
                        }
                        else
                        {
                            //Search the item object with specified ID
                            XmlNode InsertNode = null;
                            int ID = -1;

                            // Old elements are matched by their id attribute; an element without
                            // one compares as −1.
                            foreach (XmlNode XmlNote in xmlnode)
                            {
                                ID = -1;
                                if (XmlNote.Attributes["id"] != null)
                                {
                                    ID = Convert.ToInt32(XmlNote.Attributes["id"].Value);
                                }

                                if (ID == NoteToSave.ID)
                                {
                                    InsertNode = XmlNote;
                                    break;
                                }

                            }

                            //If specified item finded, replace it by new updated item
                            if (InsertNode != null)
                            {
                                xmlnode.ReplaceChild(xmlNote, InsertNode);

                                // Removing and re-adding moves the saved object to the end of
                                // Items, in place of whatever object held that ID.
                                RemoveNoteFromList(NoteToSave);

                                Items.Add(NoteToSave);
                            }
                            else
                            {
                                //Add the new element
                                xmlnode.AppendChild(xmlNote);

                                // Items may still hold the note when another instance removed it
                                // from the file, so its entry is dropped as above.
                                RemoveNoteFromList(NoteToSave);
                                Items.Add(NoteToSave);
                            }
                        }

                        // The whole document is written back on every save, whichever branch ran.
                        xmldoc.Save(FileName);

                        xmlNote = null;
                        xmlnode = null;
                        xmldoc = null;
                    }
                }
            }
            catch (Exception exp)
            {
                // Only the message is logged and the exception does not reach the caller.
                Log.AddException(" #### Save one note", exp.Message);
            }

           
        }

        /// <summary>
        /// Removes one note
        /// </summary>
        /// <param name="NoteToRemove">Note to remove</param>
        /// <param name="sender">Sender</param>
        internal static void Remove(Note NoteToRemove, NotesGroupControl sender)
        {
            // Refresh defaults to true, so other instances are always told about the removal.
            Remove(NoteToRemove, sender, true);
        }

        /// <summary>
        /// Removes one note
        /// </summary>
        /// <param name="NoteToRemove">Note to remove</param>
        /// <param name="sender">Sender to skip</param>
        /// <param name="Refresh">If True, then is refreshed other instance</param>
        internal static void Remove(Note NoteToRemove, NotesGroupControl sender, bool Refresh)
        {
            RemoveOneNote(NoteToRemove);

            if (Refresh)
            {
                if (sender != null)
                {
                    // Same parameter layout as the refresh message in Save: sender handle or zero
                    // first, note ID second.
                    AddinModule.CurrentInstance.SendMessage(WinAPI.REMOVEONENOTE,
                                                sender.Handle, new IntPtr(NoteToRemove.ID));
                }
                else
                {
                    AddinModule.CurrentInstance.SendMessage(WinAPI.REMOVEONENOTE,
                                               IntPtr.Zero, new IntPtr(NoteToRemove.ID));
                }
            }
        }

        /// <summary>
        /// Removes one note
        /// </summary>
        /// <param name="NoteToRemove">Note to remove</param>
        internal static void Remove(Note NoteToRemove)
        {
            // Always sends the removal message with a zero handle.
            RemoveOneNote(NoteToRemove);

            AddinModule.CurrentInstance.SendMessage(WinAPI.REMOVEONENOTE,
                                              IntPtr.Zero, new IntPtr(NoteToRemove.ID));
        }

        /// <summary>
        /// Removes one note
        /// </summary>
        /// <param name="NoteToRemove">Note to remove</param>
        internal static void RemoveOneNote(Note NoteToRemove)
        {
            try
            {
                
                // The note leaves Items before any file work, so it is gone from the list even
                // when CheckFile fails or loading throws.
                RemoveNoteFromList(NoteToRemove);

                if (CheckFile())
                {
                    XmlDocument xmldoc = new XmlDocument();

                    if (xmldoc != null)
                    {
                        xmldoc.Load(FileName);

                        XmlNode xmlnode = xmldoc.DocumentElement;

                        //Search the note object with specified ID
                        XmlNode RemoveNode = null;
                        int ID;

                        // Only the first element whose id matches is removed.
                        foreach (XmlNode XmlNote in xmlnode)
                        {
                            ID = -1;
                            if (XmlNote.Attributes["id"] != null)
                            {
                                ID = Convert.ToInt32(XmlNote.Attributes["id"].Value);
                            }

                            if (ID == NoteToRemove.ID)
                            {
                                RemoveNode = XmlNote;
                                break;
                            }
                        }

                        //If specified item finded, remove it from XML file
                        if (RemoveNode != null)
                        {
                            xmlnode.RemoveChild(RemoveNode);
                        }

                        // The document is saved even when no element matched.
                        xmldoc.Save(FileName);

                        xmlnode = null;
                        xmldoc = null;
                    }
                }
            }
            catch (Exception exp)
            {
                Log.AddException(" #### Remove note", exp.Message);
            }
            
        }

        /// <summary>
        /// Size to DPI 96
        /// </summary>
        internal static Size SizeToStandardDpi(Control BaseCtrl, Size BaseSize)
        {
            // A disposed control cannot create Graphics, so Size.Empty (0×0) is returned instead.
            if (BaseCtrl.IsDisposed)
            {
                return Size.Empty;
            }

            Graphics g = BaseCtrl.CreateGraphics();
            // Scales pixels to 96-DPI units: at 144 DPI a width of 300 becomes 300 × 96 / 144 =
            // 200.
            float wU = (BaseSize.Width * (96f / g.DpiX));
            float hU = (BaseSize.Height * (96f / g.DpiX));
            // CreateGraphics allocates a device context, so it is disposed before returning.
            g.Dispose(); g = null;
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even value,
            // so 150.5 becomes 150.
            return new Size(Convert.ToInt32(wU), Convert.ToInt32(hU));
        }

        /// <summary>
        /// NoteControl to Note object
        /// </summary>
        /// <param name="Ctrl">NoteControl</param>
        /// <returns>Note object</returns>
        internal static Note NoteFromNoteControl(NoteControl Ctrl)
        {
            Note newNote = new Note();

            newNote.ID = Ctrl.ID;
            // An ID of −1 marks a control never saved; a fresh ID is drawn and written back so
            // later saves of this control reuse it.
            if (newNote.ID == -1)
            {
                newNote.ID = Notes.CreateNewID();
                
                Ctrl.ID = newNote.ID;
            }


			// Location is stored relative to the origin of the parent group's display rectangle: a
			// control at (120, 80) in a group whose display rectangle starts at (0, −40) is stored
			// as (120, 120).
			Point parentLocation = new Point(0,0);
			if (Ctrl.ParentGroup != null)
			{
				parentLocation = new Point(Ctrl.ParentGroup.DisplayRectangle.X, Ctrl.ParentGroup.DisplayRectangle.Y);
				
			}
			
            newNote.Location = new Point(Ctrl.Location.X - parentLocation.X, Ctrl.Location.Y - parentLocation.Y);
            // Size is normalized to 96 DPI, while the location above is kept in pixels.
            newNote.NoteSize = Notes.SizeToStandardDpi(Ctrl, Ctrl.Size);

            newNote.Applications = Ctrl.Applications;

            newNote.Text = Ctrl.Text;

            newNote.Position = Ctrl.Position;

            newNote.Created = Ctrl.Created;

            newNote.Link = Ctrl.Link;
            newNote.LinkText = Ctrl.LinkText;

            newNote.Skin = Ctrl.Skin;

            return newNote;
        }

        internal static object GetAddinObject(string app)
        {
            object hostApp = null;
            object comAddIns = null;
            object comAddIn = null;
            
            try
            {
                // GetActiveObject throws when no instance of the host is running; this method has
                // no catch, so the exception reaches the caller, and RefreshInHost swallows it.
                hostApp = Marshal.GetActiveObject(app);
                if (hostApp != null)
                {
                    // Late-bound calls through InvokeMember let one method work against any host
                    // that exposes a COMAddIns collection.
                    comAddIns = hostApp.GetType().InvokeMember("COMAddIns",
                    BindingFlags.GetProperty, null, hostApp, new object[] { });

                    if (comAddIns != null)
                    {
                        object[] comAddInIndex = new object[1];

                        comAddInIndex[0] = "ofSimpleNotes.AddinModule";

                        // Looks the add-in up in the host's collection by the ProgID in
                        // comAddInIndex.
                        comAddIn = comAddIns.GetType().InvokeMember("Item",
                            BindingFlags.InvokeMethod, null, comAddIns, comAddInIndex);

                        // The add-in object is returned only when the host reports it as
                        // connected.
                        if (comAddIn != null && Convert.ToBoolean(comAddIn.GetType().InvokeMember("Connect",
                            System.Reflection.BindingFlags.GetProperty, null, comAddIn, new object[] { })))
                        {

                            // Returns the object the add-in exposes to automation; RefreshInHost
                            // then calls methods on it by name.
                            return comAddIn.GetType().InvokeMember("Object",
                            BindingFlags.GetProperty, null, comAddIn, new object[] { });
                        }
                    }
                }
            }
            finally
            {
                // All three wrappers are released on every path, including when returning early
                // above.
                if (comAddIn != null) Marshal.ReleaseComObject(comAddIn);
                if (comAddIns != null) Marshal.ReleaseComObject(comAddIns);
                if (hostApp != null) Marshal.ReleaseComObject(hostApp);

                
            }

            // Reached when the host has no COMAddIns or the add-in is not connected.
            return null;
        }

        internal static void RefreshInHost(Note NoteToRefresh, string Host, string Method)
        {
            // A null note becomes −7777, which the int overload treats as "no note" and answers by
            // calling Method with only (false, true).
            if (NoteToRefresh == null)
            {
                RefreshInHost(-7777, Host, Method);
            }
            else
            {
                RefreshInHost(NoteToRefresh.ID, Host, Method);
            }
        }

        internal static void RefreshInHost(int NoteToRefreshID, string Host, string Method)
        {
            object hostApp = null;

            try
            {
                hostApp = Notes.GetAddinObject(Host);
                if (hostApp != null)
                {
                    // With an ID the call passes (ID, false, true); with −7777 it passes (false,
                    // true), which is the form the RefreshAll methods rely on.
                    if (NoteToRefreshID != -7777)
                    {
                        hostApp.GetType().InvokeMember(Method,
                           BindingFlags.InvokeMethod, null, hostApp, new object[] { NoteToRefreshID, false, true });
                    }
                    else
                    {
                        hostApp.GetType().InvokeMember(Method,
                           BindingFlags.InvokeMethod, null, hostApp, new object[] { false, true });
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (hostApp != null)
                    Marshal.ReleaseComObject(hostApp);
            }
        }

        internal static void RefreshInExcel(Note NoteToRefresh)
        {
            // Each Refresh and Remove wrapper below differs only in the ProgID of the host and the
            // method name sent to it.
            RefreshInHost(NoteToRefresh, "Excel.Application", "RefreshOneNote");
        }

        internal static void RefreshInWord(Note NoteToRefresh)
        {
            RefreshInHost(NoteToRefresh, "Word.Application", "RefreshOneNote");
        }

        internal static void RefreshInPowerPoint(Note NoteToRefresh)
        {
            RefreshInHost(NoteToRefresh, "PowerPoint.Application", "RefreshOneNote");
        }

        internal static void RefreshInOutlook(Note NoteToRefresh)
        {
            RefreshInHost(NoteToRefresh, "Outlook.Application", "RefreshOneNote");
        }

        internal static void RemoveInExcel(Note NoteToRemove)
        {
            // A null note does nothing here, whereas RefreshInHost turns null into the −7777 call.
            if (NoteToRemove != null)
            {
                RemoveInExcel(NoteToRemove.ID);
            }
        }

        internal static void RemoveInExcel(int NoteToRemoveID)
        {
            RefreshInHost(NoteToRemoveID, "Excel.Application", "RemoveOneNote");
        }

        internal static void RemoveInWord(Note NoteToRemove)
        {
            if (NoteToRemove != null)
            {
                RemoveInWord(NoteToRemove.ID);
            }
        }

        internal static void RemoveInWord(int NoteToRemoveID)
        {
            RefreshInHost(NoteToRemoveID, "Word.Application", "RemoveOneNote");
        }

        internal static void RemoveInPowerPoint(Note NoteToRemove)
        {
            if (NoteToRemove != null)
            {
                RemoveInPowerPoint(NoteToRemove.ID);
            }
        }

        internal static void RemoveInPowerPoint(int NoteToRemoveID)
        {
            RefreshInHost(NoteToRemoveID, "PowerPoint.Application", "RemoveOneNote");
        }

        internal static void RemoveInOutlook(Note NoteToRemove)
        {
            if (NoteToRemove != null)
            {
                RemoveInOutlook(NoteToRemove.ID);
            }
        }

        internal static void RemoveInOutlook(int NoteToRemoveID)
        {
            RefreshInHost(NoteToRemoveID, "Outlook.Application", "RemoveOneNote");
        }

        internal static void RefreshAllInExcel()
        {
            // Passing null routes through −7777, so RefreshAllNotes is invoked with only (false,
            // true).
            RefreshInHost(null, "Excel.Application", "RefreshAllNotes");
        }

        internal static void RefreshAllInWord()
        {
            RefreshInHost(null, "Word.Application", "RefreshAllNotes");
        }

        internal static void RefreshAllInPowerPoint()
        {
            RefreshInHost(null, "PowerPoint.Application", "RefreshAllNotes");
        }

        internal static void RefreshAllInOutlook()
        {
            RefreshInHost(null, "Outlook.Application", "RefreshAllNotes");
        }

        internal static bool IsNotePinnned(Note NoteToSee)
        {
            // True when the note is flagged for at least one host this module holds, checked in
            // the order Outlook, Excel, Word, PowerPoint. With Applications = Word | Excel and
            // only WordApp set, the Excel check fails and the Word check returns true.
            if (AddinModule.CurrentInstance.OutlookApp != null)
            {
                if ((NoteToSee.Applications & OfficeApplications.Outlook) == OfficeApplications.Outlook)
                {
                    return true;
                }
            }

            if (AddinModule.CurrentInstance.ExcelApp != null)
            {
                if ((NoteToSee.Applications & OfficeApplications.Excel) == OfficeApplications.Excel)
                {
                    return true;
                }
            }

            if (AddinModule.CurrentInstance.WordApp != null)
            {
                if ((NoteToSee.Applications & OfficeApplications.Word) == OfficeApplications.Word)
                {
                    return true;
                }
            }

            if (AddinModule.CurrentInstance.PowerPointApp != null)
            {
                if ((NoteToSee.Applications & OfficeApplications.PowerPoint) == OfficeApplications.PowerPoint)
                {
                    return true;
                }
            }
            return false;
        }

        internal static int GetFrontPosition(NoteControl Ctrl)
        {
            // Returns a position at or above every note in Items, tracking through incr whether
            // the highest one belongs to this control. With Ctrl at 2 (ID 5) and notes at 2 (ID
            // 5), 4 (ID 7), 3 (ID 8), the result is 4 from ID 7, incr is false, so 5 is returned.
            int result = Ctrl.Position;
            bool incr = false;
            if (Ctrl.Position != 0)
            {
                incr = true;
            }

            foreach (Note n in Items)
            {

                // Only strictly higher positions count, so another note sharing the control's
                // position leaves the control's own value unchanged.
                if (n.Position > result)
                {
                    if (Ctrl.ID == n.ID)
                    {
                        incr = true;
                    }
                    else
                    {
                        incr = false;
                    }
                    result = n.Position;
                }
            }

            // A control at 0 with no higher note also gets 0 + 1 = 1, while a nonzero position
            // already on top is returned unchanged.
            if (!incr)
            {
                result++;
            }

            return result;
        }

        internal static int GetBackgroundPosition(NoteControl Ctrl)
        {
            // Mirrors GetFrontPosition downwards. With Ctrl at 3 (ID 5) and notes at 3 (ID 5) and
            // 1 (ID 9), the lowest is 1 from ID 9, decr is false, so 0 is returned.
            int result = Ctrl.Position;
            bool decr = false;
            if (Ctrl.Position != 0)
            {
                decr = true;
            }

            foreach (Note n in Items)
            {
                
                if (n.Position < result)
                {
                    if (Ctrl.ID == n.ID)
                    {
                        decr = true;
                    }
                    else
                    {
                        decr = false;
                    }
                    result = n.Position;
                }
            }

            // A control at 0 with no lower note gets −1, so positions can go negative.
            if (!decr)
            {
                result--;
            }

            return result;
        }
    }
}
