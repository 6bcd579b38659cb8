/*
 * Tests the non-UI rules of the notes add-in, each running inside an Office host scope for the
 * application it needs. These cover the notes XML file, note stacking positions, task ordering in
 * the presenter, task persistence per host, registry defaults, pane orientation, drag-and-drop
 * session state and HTML clipboard offsets. Notes tests seed or read notes.xml under Office.Dir
 * directly and then call Notes.Load or the save and remove methods, so each assertion checks the
 * file and the in-memory Notes.Items together.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Win32;
using ObroVik.AddIns.ofSimpleNotes;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using ObroVik.AddIns.ofSimpleNotes.Widgets;
using ObroVik.MSO;
using Xunit;
using static ObroVik.MSO.ADXOfficeHostApp;
using PP = ObroVik.PP.ADXPowerPointTaskPanePosition;
using WD = ObroVik.WD.ADXWordTaskPanePosition;
using XL = ObroVik.XL.ADXExcelTaskPanePosition;
using OL = ObroVik.OL.ADXOlExplorerLayout;

namespace ofSimpleNotes.Tests
{
    // The rules, branches and error paths the features rest on.
    public class RulesTests
    {
        /// <summary>
        /// The notes tests both write this file to set up state and parse it to check what Notes
        /// persisted.
        /// </summary>
        static string NotesFile { get { return Path.Combine(Office.Dir, "notes.xml"); } }

        [Fact]
        public void NotesLoad_CreatesFilePurgesEmptyAndUnpinnedNotes_BadFileLeavesItUntouched() => Office.Run(ohaWord, o =>
        {
            // Running under a host is expected to have created the file already, with a notes root
            // element.
            Assert.Equal("notes", XDocument.Load(NotesFile).Root.Name.LocalName);
            // Seeds four notes: a full one, one with empty text, one whose applications value is
            // 0, and one with no attributes at all. Only the full note is expected to survive the
            // load.
            File.WriteAllText(NotesFile, "<notes><note id='1' applications='2' x='3' y='4' w='50' h='60' position='7' link='2' linktext='/tmp/f' skin='1'>keep</note>"
                + "<note id='2' applications='2'></note><note id='3' applications='0'>unpinned</note><note>bare</note></notes>");
            Notes.Load();
            Note n = Notes.Items.Single(x => x.ID == 1);
            // The attribute numbers are checked against the typed properties they load into, for
            // example applications='2' reads as Word and skin='1' as Green.
            Assert.Equal(new object[] { "keep", new Point(3, 4), new Size(50, 60), 7, OfficeApplications.Word, LinkType.FilePath, "/tmp/f", NoteSkinType.Green },
                new object[] { n.Text, n.Location, n.NoteSize, n.Position, n.Applications, n.Link, n.LinkText, n.Skin });
            // Load also rewrites the file, so the dropped notes disappear on disk as well as in
            // memory.
            Assert.Equal(new[] { "keep" }, XDocument.Load(NotesFile).Root.Elements().Select(e => e.Value));
            Assert.Single(Notes.Items);
            // An id that is not a number makes the whole load fail. Items end up empty, and the
            // file must be left byte for byte as it was.
            string bad = "<notes><note id='x' applications='2'>broken</note></notes>";
            File.WriteAllText(NotesFile, bad);
            Notes.Load();
            Assert.Empty(Notes.Items);
            Assert.Equal(bad, File.ReadAllText(NotesFile));
        });

        [Fact]
        public void NotesSaveAndRemove_ReplaceOrDeleteOnlyThatId() => Office.Run(ohaExcel, o =>
        {
            // A fixed UTC Created time lets the test check that DateTimeKind survives a save and
            // reload.
            Func<int, string, Note> note = (id, text) => new Note { ID = id, Text = text, Applications = OfficeApplications.Excel, Created = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
            Notes.SaveOneNote(note(1, "one"));
            Notes.SaveOneNote(note(2, "two"));
            Notes.SaveOneNote(note(1, "one again"));
            // Saving an existing id replaces that element in place in the file, so "one again"
            // keeps the first slot.
            Assert.Equal(new[] { "one again", "two" }, XDocument.Load(NotesFile).Root.Elements().Select(e => e.Value));
            // In memory, the replaced note moves to the end, so Items order (2, 1) differs from
            // file order.
            Assert.Equal(new[] { 2, 1 }, Notes.Items.Select(x => x.ID));
            Notes.Load();
            Assert.Equal(DateTimeKind.Utc, Notes.GetNoteByID(1).Created.Kind);
            // A note saved with a null LinkText reads back as an empty string.
            Assert.Equal("", Notes.GetNoteByID(1).LinkText);
            Notes.RemoveOneNote(note(1, null));
            // Removing an id that is not present changes nothing and does not throw.
            Notes.RemoveOneNote(note(9, null));
            Assert.Equal(new[] { "two" }, XDocument.Load(NotesFile).Root.Elements().Select(e => e.Value));
            Assert.Equal(new[] { 2 }, Notes.Items.Select(x => x.ID));
        });

        [Fact]
        public void FrontAndBackPositions_OneBeyondTheOthersUnlessAlreadyThere() => Office.Run(ohaWord, o =>
        {
            Notes.Items.Clear();
            Notes.Items.Add(new Note { ID = 1, Position = 2 });
            Notes.Items.Add(new Note { ID = 2, Position = 5 });
            NoteControl c = new NoteControl(o.NotesControl()) { ID = 3, Position = 3 };
            // For a note that is neither front nor back, the front position is the highest other
            // position plus one (5 + 1 = 6). The back position is the lowest minus one (2 - 1 =
            // 1).
            Assert.Equal(6, Notes.GetFrontPosition(c));
            Assert.Equal(1, Notes.GetBackgroundPosition(c));
            c.ID = 2; c.Position = 5;
            // The note already holding the highest position keeps it rather than moving one
            // higher.
            Assert.Equal(5, Notes.GetFrontPosition(c));
            c.ID = 1; c.Position = 2;
            Assert.Equal(2, Notes.GetBackgroundPosition(c));
            Notes.Items.Clear();
            c.Position = 0;
            // With no other notes, the expected front position is 1 and the back position is -1.
            Assert.Equal(1, Notes.GetFrontPosition(c));
            Assert.Equal(-1, Notes.GetBackgroundPosition(c));
        });

        [Fact]
        public void TaskPresenter_OrdersAddsMovesAndInserts() => Office.Run(ohaWord, o =>
        {
            TaskCollectionPresenter p = o.ToDo().Presenter;
            Task a = p.AddNewHostReferencedTask(), b = p.AddNewHostReferencedTask(), c = p.AddNewHostReferencedTask();
            Func<Task[]> order = () => p.Tasks.ToArray();
            // Tasks added through AddNewHostReferencedTask start with ordinals 0, 1, 2 before any
            // reorder renumbers them.
            Assert.Equal(new[] { 0, 1, 2 }, order().Select(t => t.OrdinalNumber));
            // Adding a task that is already in the list does not duplicate it.
            p.AddHostReferencedTask(a);
            Assert.Equal(3, p.Count);
            bool reset = false;
            p._hostReferencedTasks.ListChanged += (s, e) => reset |= e.ListChangedType == System.ComponentModel.ListChangedType.Reset;
            // Moving a onto c places a before c. The reorder renumbers ordinals from 1 and raises
            // a Reset ListChanged event on the underlying list.
            p.ChangeOrder(a, c);
            Assert.Equal(new[] { b, a, c }, order());
            Assert.Equal(new[] { 1, 2, 3 }, order().Select(t => t.OrdinalNumber));
            Assert.True(reset);
            // Moving a task onto itself, or moving a set that contains the destination, leaves the
            // order unchanged.
            p.ChangeOrder(a, a);
            p.ChangeOrder(new[] { c, a }, a, false);
            Assert.Equal(new[] { b, a, c }, order());
            // With false as the last argument, the moved tasks land after the destination in the
            // order given: c, b after a yields a, c, b.
            p.ChangeOrder(new[] { c, b }, a, false);
            Assert.Equal(new[] { a, c, b }, order());
            Task d = new Task(0, "d"), e = new Task(0, "e");
            // Inserting before c puts d and e between a and c in the order given.
            p.InsertTasks(new[] { d, e }, c, true, true);
            Assert.Equal(new[] { a, d, e, c, b }, order());
            // Inserting before, or moving onto, a task that is not in the list leaves order and
            // ordinals untouched.
            p.InsertTasks(new[] { new Task() }, new Task(), true, true);
            p.ChangeOrder(a, new Task());
            Assert.Equal(new[] { a, d, e, c, b }, order());
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, order().Select(t => t.OrdinalNumber));
            b.Complete = e.Complete = true;
            Assert.Equal(2, p.ComputeCurrentCompletedTaskCount());
            // The maximum ordinal equals the count here because ordinals were last renumbered 1 to
            // 5.
            Assert.Equal(5, p.ComputeHostTaskMaxOrdinalNumber());
        });

        [Fact]
        public void HostTaskModel_SaveDropsEmptyTasks_EmptyListDeletesFile_LoadRestoresNewlines() => Office.Run(ohaWord, o =>
        {
            HostTaskModel m = HostTaskModel.Manager;
            string file = Path.Combine(Office.Dir, "WordTasks.xml");
            TaskCollectionPresenter p = m.GetHostReferencedTasksPresenter();
            Task kept = new Task(0, "two" + Environment.NewLine + "lines") { Color = Color.Red, BoldText = true };
            p.AddHostReferencedTask(kept);
            // Tasks with empty or null text are expected to be dropped by the save.
            p.AddHostReferencedTask(new Task(0, ""));
            p.AddHostReferencedTask(new Task(0, null));
            m.SaveHostReferencedTasks();
            Assert.True(File.Exists(file));
            // Saving also removes the empty tasks from the live presenter, not only from the file.
            Assert.Equal(new[] { kept }, p.Tasks);
            m.LoadHostReferencedTasks();
            Task back = m.GetHostReferencedTasksPresenter().Tasks.Single();
            // Colors are compared by ARGB because a color read back from the file need not equal
            // the named Color.Red.
            Assert.Equal(new object[] { "two" + Environment.NewLine + "lines", Color.Red.ToArgb(), true }, new object[] { back.Text, back.Color.ToArgb(), back.BoldText });
            m.GetHostReferencedTasksPresenter().DeleteTask(back);
            m.SaveHostReferencedTasks();
            // Saving an empty list deletes the host's task file instead of writing an empty one.
            Assert.False(File.Exists(file));
            m.LoadHostReferencedTasks();
            Assert.Equal(0, m.GetHostReferencedTasksPresenter().Count);
        });

        [Fact]
        public void RegistryHelper_DefaultsWithoutKeysOrValues_UnknownTabReadsAsNote()
        {
            Office.Run(() =>
            {
                const string key = @"Software\Microsoft\Office\Test\Addins\x";
                RegistryHelper r = new RegistryHelper(key);
                // Setting values while the key does not exist must neither persist them nor create
                // the key. The getters still return the defaults true, Note, false, false.
                r.PaneVisible = false; r.ActiveTab = MainControlTabType.ToDo; r.CompletedTasksHidden = true; r.FirstStart = true;
                Assert.Equal(new object[] { true, MainControlTabType.Note, false, false }, new object[] { r.PaneVisible, r.ActiveTab, r.CompletedTasksHidden, r.FirstStart });
                Assert.Null(Registry.CurrentUser.OpenSubKey(key));
                Registry.CurrentUser.CreateSubKey(key).Close();
                Registry.CurrentUser.CreateSubKey(RegistryHelper.CommonAddinRegistryKey).Close();
                r = new RegistryHelper(key);
                // An existing but empty key, with the common add-in key also present, yields the
                // same defaults.
                Assert.Equal(new object[] { true, MainControlTabType.Note, false, false }, new object[] { r.PaneVisible, r.ActiveTab, r.CompletedTasksHidden, r.FirstStart });
                // An ActiveTab value that is not a known tab is expected to read back as the Note
                // tab.
                Registry.CurrentUser.CreateSubKey(key).SetValue(RegistryHelper.ActiveTabTypeValueName, 7, RegistryValueKind.DWord);
                Assert.Equal(MainControlTabType.Note, new RegistryHelper(key).ActiveTab);
            });
        }

        [Fact]
        public void PaneHelper_TopBottomHorizontal_LeftRightVertical_InEveryHost()
        {
            // For every host's position enum, Top and Bottom map to Horizontal, Left and Right to
            // Vertical, and None to None.
            const string want = "Horizontal,Horizontal,Vertical,Vertical,None";
            Assert.Equal(want, string.Join(",", new[] { XL.xlTaskPanePositionTop, XL.xlTaskPanePositionBottom, XL.xlTaskPanePositionLeft, XL.adxelpRight, XL.xlTaskPanePositionNone }.Select(PaneHelper.ConvertPositionToOrientation)));
            Assert.Equal(want, string.Join(",", new[] { WD.wdTaskPanePositionTop, WD.wdTaskPanePositionBottom, WD.wdTaskPanePositionLeft, WD.adxwdpRight, WD.wdTaskPanePositionNone }.Select(PaneHelper.ConvertPositionToOrientation)));
            Assert.Equal(want, string.Join(",", new[] { PP.ppTaskPanePositionTop, PP.ppTaskPanePositionBottom, PP.ppTaskPanePositionLeft, PP.adxpptpRight, PP.ppTaskPanePositionNone }.Select(PaneHelper.ConvertPositionToOrientation)));
            Assert.Equal(want, string.Join(",", new[] { OL.olTop, OL.olBottom, OL.olLeft, OL.olRight, OL.olNone }.Select(PaneHelper.ConvertPositionToOrientation)));
        }

        [Fact]
        public void DragDropSession_DropModesNeedADestinationExceptAddToTheEnd()
        {
            DragDropSessionInfo s = new DragDropSessionInfo();
            Assert.False(s.IsInitializedDropInfo || s.IsInitializedDragInfo);
            // AddToTheEnd counts as complete drop info without any destination task.
            s.DropMode = DropMode.AddToTheEnd;
            Assert.True(s.IsInitializedDropInfo);
            // Insert-before modes need a destination task before the drop info counts as
            // initialized.
            s.DropMode = DropMode.InsertBeforeDestination;
            Assert.False(s.IsInitializedDropInfo);
            // The Task is created inside a Word Office scope, as the other tests create tasks only
            // under a host.
            Office.Run(() => { using (new Office(ohaWord)) s.DropDestinationTask = new Task(); });
            Assert.True(s.IsInitializedDropInfo);
            // DropMode.None is never initialized, even when a destination is set.
            s.DropMode = DropMode.None;
            Assert.False(s.IsInitializedDropInfo);
            // Dragged tasks, even an empty array, are not enough; drag info also needs an invoker
            // id.
            s.DraggedTasks = new Task[0];
            Assert.False(s.IsInitializedDragInfo);
            s.InvokerId = "grid";
            Assert.True(s.IsInitializedDragInfo);
        }

        [Fact]
        public void HtmlFragment_OffsetsPointAtTheFragment()
        {
            string html = Utils.ConvertToHtmlFragment("text");
            // Reads a numeric header field such as "StartHTML: 123" out of the HTML
            // clipboard-format header.
            Func<string, int> at = name => int.Parse(Regex.Match(html, name + @":\s*(\d+)").Groups[1].Value);
            // With ASCII text, byte offsets equal character offsets, so Substring can check where
            // each offset points.
            Assert.StartsWith("<meta", html.Substring(at("StartHTML")));
            Assert.Equal(html.Length, at("EndHTML"));
            Assert.EndsWith("<!--StartFragment-->", html.Substring(0, at("StartFragment")));
            Assert.StartsWith("<!--EndFragment-->", html.Substring(at("EndFragment")));
            Assert.Equal(at("StartFragment"), at("StartSelection"));
            // Non-ASCII text makes byte and character counts differ. The offsets must be UTF-8
            // byte positions, so EndHTML equals the encoded length and the fragment bytes decode
            // back to the original text.
            html = Utils.ConvertToHtmlFragment("Grüße €");
            byte[] bytes = Encoding.UTF8.GetBytes(html);
            Assert.Equal(bytes.Length, at("EndHTML"));
            Assert.Equal("Grüße €", Encoding.UTF8.GetString(bytes, at("StartFragment"), at("EndFragment") - at("StartFragment")));
        }
    }
}
