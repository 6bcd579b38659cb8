using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using Microsoft.Win32;
using ObroVik.AddIns.ofSimpleNotes;
using ObroVik.AddIns.ofSimpleNotes.Widgets;
using ObroVik.MSO;
using Xunit;
using static ObroVik.MSO.ADXOfficeHostApp;

namespace ofSimpleNotes.Tests
{
    public class HostTests
    {
        [Fact]
        public void StartInEachHost_ShowsPaneWithNotesAndToDoTabs()
        {
            Office.Run(() =>
            {
                foreach (ADXOfficeHostApp h in new[] { ohaWord, ohaExcel, ohaPowerPoint, ohaOutlook })
                    using (Office o = new Office(h))
                    {
                        Assert.True(o.PaneShown(), h + " pane");
                        MainControl main = o.Main();
                        Assert.Equal(MainControlTabType.Note, main.ActiveTabType);
                        Assert.False(main.ToDoListViewer.Visible, h + " To Do list under the Notes tab");
                        Assert.NotNull(main.NotesControl);
                        Assert.NotNull(main.ToDoListViewer.Presenter);
                        main.ActiveTabType = MainControlTabType.ToDo;
                        Assert.Equal(main.NotesControl.Parent.Size, main.ToDoListViewer.Size);
                        Assert.NotEmpty(o.Buttons());
                        Assert.All(o.Buttons(), b => Assert.True(Office.Checked(b), h + " " + b.Text));
                    }
            });
        }

        [Fact]
        public void ToggleButtons_ShowAndHidePane_AllButtonsKeepOneState()
        {
            Office.Run(() =>
            {
                foreach (ADXOfficeHostApp h in new[] { ohaWord, ohaOutlook })
                    using (Office o = new Office(h))
                        foreach (ToolStripItem b in o.Buttons().Concat(o.Buttons()))
                        {
                            bool was = o.PaneShown();
                            b.PerformClick();
                            Office.Pump();
                            Assert.Equal(!was, o.PaneShown());
                            Assert.All(o.Buttons(), x => Assert.Equal(!was, Office.Checked(x)));
                            Assert.Equal(was ? 0 : 1, o.HostKey().GetValue(RegistryHelper.PaneVisibilityValueName));
                        }
            });
        }

        [Fact]
        public void PaneCloseButton_HidesPaneAndReleasesButtons() => Office.Run(ohaWord, o =>
        {
            Office.All<Button>(o.Windows[0]).Single(b => b.Text == "\u00D7").PerformClick();
            Office.Pump();
            Assert.False(o.PaneShown());
            Assert.All(o.Buttons(), x => Assert.False(Office.Checked(x)));
            Assert.Equal(0, o.HostKey().GetValue(RegistryHelper.PaneVisibilityValueName));
        });

        [Fact]
        public void PaneVisibilityActiveTabAndHideCompleted_RememberedAcrossStarts()
        {
            Office.Run(() =>
            {
                using (Office o = new Office(ohaWord))
                {
                    MainControl main = o.Main();
                    Rectangle tab = new MainControlPainter(main.CreateGraphics(), new Rectangle(Point.Empty, main.Size), true, false).SecondTabArea;
                    Office.Call(main, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, tab.X + tab.Width / 2, tab.Y + tab.Height / 2, 0));
                    Assert.Equal(MainControlTabType.ToDo, main.ActiveTabType);
                    main.CompletedTasksHidden = true;
                    o.Buttons()[0].PerformClick();
                }
                using (Office o = new Office(ohaWord))
                {
                    Assert.False(o.PaneShown());
                    Assert.All(o.Buttons(), x => Assert.False(Office.Checked(x)));
                    o.Buttons()[0].PerformClick();
                    Office.Pump();
                    Assert.True(o.PaneShown());
                    Assert.Equal(MainControlTabType.ToDo, o.Main().ActiveTabType);
                    Assert.True(o.Main().CompletedTasksHidden);
                }
                using (Office o = new Office(ohaPowerPoint))
                    Assert.Equal(MainControlTabType.Note, o.Main().ActiveTabType);
            });
        }

        [Fact]
        public void FirstStart_ShowsAboutOnce()
        {
            Office.Run(() =>
            {
                Office first = null;
                Assert.Equal(new[] { "About" }, Office.Answering(DialogResult.OK, () => first = new Office(ohaWord, firstStart: true)));
                first.Dispose();
                Assert.Equal(0, Registry.CurrentUser.OpenSubKey(RegistryHelper.CommonAddinRegistryKey).GetValue(RegistryHelper.FirstStartValueName));
                Assert.Empty(Office.Answering(DialogResult.OK, () => new Office(ohaWord).Dispose()));
            });
        }

        [Fact]
        public void AboutButton_ShowsAboutBox()
        {
            Office.Run(() =>
            {
                using (Office o = new Office(ohaPowerPoint))
                    Assert.Equal(new[] { "About" }, Office.Answering(DialogResult.OK, () => Office.Call(Office.Field<Control>(o.Main(), "_pictureEditAbout"), "OnClick", EventArgs.Empty)));
            });
        }

        [Fact]
        public void SupportMail_NamesProductHostVersionAndLanguage() => Office.Run(ohaOutlook, o =>
        {
            string mail = Uri.UnescapeDataString(Utils.GenerateSupportMail());
            Assert.StartsWith("mailto:support@notes-vendor.example?subject=", mail);
            Assert.Contains("Outlook OUTLOOK2016", mail);
            Assert.Contains("English (United States)", mail);
        });

        [Fact]
        public void Shutdown_SavesTasksOfThatHost()
        {
            Office.Run(() =>
            {
                using (Office o = new Office(ohaPowerPoint))
                {
                    o.ToDo().CreateNewTask(false);
                    o.ToDo().Presenter.Tasks.Single().Text = "Call Bob";
                }
                Assert.Contains("Call Bob", File.ReadAllText(Path.Combine(Office.Dir, "PowerPointTasks.xml")));
                using (Office o = new Office(ohaPowerPoint))
                    Assert.Equal("Call Bob", o.ToDo().Presenter.Tasks.Single().Text);
                Assert.False(File.Exists(Path.Combine(Office.Dir, "WordTasks.xml")));
            });
        }

        [Fact]
        public void Skin_FollowsOfficeColourScheme() => Office.Run(ohaWord, o =>
        {
            o.Module.ChangeColorScheme(OfficeColorScheme.Black);
            Assert.Equal("Ixnenex_Black1", UserLookAndFeel.Default.SkinName);
        });

        [Fact]
        public void PowerPointCtrlN_AddsTaskOnlyOnFocusedToDoTab() => Office.Run(ohaPowerPoint, o =>
        {
            Func<bool> ctrlN = () => (bool)Office.Call(o.Windows[0], "ProcessCmdKey", new Message(), Keys.Control | Keys.N);
            o.Windows[0].Activate();
            o.Main().Focus();
            Office.Pump();
            Assert.False(ctrlN());
            o.Main().ActiveTabType = MainControlTabType.ToDo;
            o.ToDo().Focus();
            Office.Pump();
            Assert.True(ctrlN());
            Assert.Equal(1, o.ToDo().Presenter.Count);
        });

        [Fact]
        public void MovingPaneToOtherSide_AsksThenArrangesNotes() => Office.Run(ohaWord, o =>
        {
            Notes.Save(new ObroVik.AddIns.ofSimpleNotes.Domain.Note { ID = 5, Text = "far", Location = new Point(150, 400), NoteSize = new Size(100, 60), Applications = OfficeApplications.Word });
            o.NotesControl().RefreshAllNotes();
            Assert.NotEmpty(Office.Answering(DialogResult.Cancel, () => Office.Call(o.Pane(), "MoveTo", DockStyle.Top)));
            Assert.Equal(new Point(150, 400), Notes.GetNoteByID(5).Location);
            Assert.Equal(DockStyle.Right, o.Pane().Parent.Dock);
            Assert.NotEmpty(Office.Answering(DialogResult.OK, () => Office.Call(o.Pane(), "MoveTo", DockStyle.Bottom)));
            Notes.Load();
            Assert.Equal(DockStyle.Bottom, o.Pane().Parent.Dock);
            Assert.NotEqual(new Point(150, 400), Notes.GetNoteByID(5).Location);
        });

        [Fact]
        public void ChangeInOnePane_ShowsInHostsOtherPanes()
        {
            Office.Run(() =>
            {
                using (Office o = new Office(ohaWord, windows: 2))
                {
                    NoteControl n = o.NotesControl(0).AddNote(new Point(60, 20));
                    o.NotesControl(0).mEditor.Text = "shared";
                    n.StopEditNote(true);
                    Office.Pump();
                    Assert.Equal("shared", o.NoteControls(1).Single().Text);
                    o.NotesControl(0).RemoveNote(n);
                    Office.Pump();
                    Assert.Empty(o.NoteControls(1));
                }
                // Excel: the other window's pane catches up when that window is activated (a window manager's part), toggle included.
                using (Office o = new Office(ohaExcel, windows: 2))
                {
                    Action<int> activate = i => { Office.Call(o.Windows[i], "OnActivated", EventArgs.Empty); Office.Pump(); };
                    activate(0);
                    NoteControl n = o.NotesControl(0).AddNote(new Point(60, 20));
                    o.NotesControl(0).mEditor.Text = "excel";
                    n.StopEditNote(true);
                    activate(1);
                    Assert.Equal("excel", o.NoteControls(1).Single().Text);
                    activate(0);
                    o.Buttons(0)[0].PerformClick();
                    activate(1);
                    Assert.False(o.PaneShown(0) || o.PaneShown(1));
                }
            });
        }
    }
}
