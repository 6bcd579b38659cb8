/*
 * Tests the To Do tab through the same input paths a user would take. Each test switches a Word
 * host's main control to the To Do tab and wraps the grid in a List helper. The helper reaches
 * private grid, view and menu fields by name and invokes the grid's protected keyboard, mouse and
 * drag handlers. Office.Pump follows each simulated action before state is read. Assertions check
 * the presenter's task order, focus, row counts and task flags.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using ObroVik.AddIns.ofSimpleNotes;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using ObroVik.AddIns.ofSimpleNotes.Widgets;
using ObroVik.MSO;
using Xunit;
using static ObroVik.MSO.ADXOfficeHostApp;

namespace ofSimpleNotes.Tests
{
    // What the To Do tab does, driven through the grid's keys, menu and drag and drop as the pane shows them.
    public class ToDoTests
    {
        /// <summary>
        /// Gathers the viewer, its task grid and the grid's view, found by field name, plus input
        /// helpers that act on them.
        /// </summary>
        sealed class List
        {
            public readonly Office Office;
            public readonly ToDoListViewer Viewer;
            public readonly TaskGridControl Tasks;
            public readonly GridControl Grid;
            public readonly GridView View;
            public List(Office o)
            {
                Office = o;
                // The To Do tab is activated first so that the viewer and grid exist and are laid
                // out before their fields are read.
                o.Main().ActiveTabType = MainControlTabType.ToDo;
                Viewer = o.ToDo();
                Tasks = Office.Field<TaskGridControl>(Viewer, "_taskGridControl");
                Grid = Office.Field<GridControl>(Tasks, "_gCtrl");
                View = Office.Field<GridView>(Tasks, "_gView");
                Office.Pump();
            }
            public Task[] All { get { return Viewer.Presenter.Tasks.ToArray(); } }
            public void Key(Keys k) { Office.Call(Grid, "OnKeyDown", new KeyEventArgs(k)); Office.Pump(); }
            public void Menu(string item) { Office.Field<BarItem>(Tasks, item).PerformClick(); Office.Pump(); }
            /// <summary>
            /// Closing any open editor first commits pending text before focus moves to another
            /// task.
            /// </summary>
            public void Focus(Task t) { View.CloseEditor(); Tasks.FocusTask(t, false); }
            /// <summary>
            /// Ctrl+N opens a new task in edit mode, so the text is typed into its active editor.
            /// </summary>
            public Task Add(string text) { Key(Keys.Control | Keys.N); return Type(text); }
            public Task Type(string text)
            {
                // Requires an open editor. Closing it commits the value, and the focused task is
                // the one just edited.
                View.ActiveEditor.EditValue = text;
                View.CloseEditor();
                return Tasks.GetFocusedTask();
            }
            /// <summary>
            /// Replays a full drag sequence in screen coordinates. keys is the DragEventArgs
            /// KeyState, 1 for the left button and 1|8 with Ctrl.
            /// </summary>
            public void Drop(IDataObject data, Point at, int keys, DragDropEffects effect)
            {
                Point p = Grid.PointToScreen(at);
                Office.Call(Grid, "OnDragEnter", new DragEventArgs(data, keys, p.X, p.Y, DragDropEffects.All, effect));
                DragEventArgs e = new DragEventArgs(data, keys, p.X, p.Y, DragDropEffects.All, effect);
                Office.Call(Grid, "OnDragOver", e);
                // The drop uses the effect the grid set during DragOver, so the grid's own choice
                // of move or copy decides the result.
                Office.Call(Grid, "OnDragDrop", new DragEventArgs(data, keys, p.X, p.Y, DragDropEffects.All, e.Effect));
                Office.Pump();
            }
            /// <summary>
            /// Returns a point 20 pixels right and 2 down from a row's top-left corner, a spot
            /// inside the row that shows the task's index in All.
            /// </summary>
            public Point RowPoint(Task t) { Rectangle r = View.GetViewInfo().GetGridRowInfo(View.GetRowHandle(Array.IndexOf(All, t))).Bounds; return new Point(r.X + 20, r.Y + 2); }
        }

        static void Run(Action<List> body) { Office.Run(ohaWord, o => body(new List(o))); }

        [Fact]
        public void AddTask_ByDoubleClickCtrlNMenuAndAddButton()
        {
            Run(l =>
            {
                // A double-click near the bottom of the grid, below any row, creates a new task in
                // edit mode.
                Office.Call(l.Grid, "OnDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 30, l.Grid.Height - 5, 0));
                l.Type("1");
                l.Add("2");
                l.Menu("_barBtnCreate");
                l.Type("3");
                // The Add button has no control of its own. Its rectangle is recomputed with the
                // viewer's painter and clicked at its center.
                Rectangle add = new ToDoListViewerPainter(l.Viewer.CreateGraphics(), l.Viewer.DisplayRectangle, l.Tasks.Bottom).AddButtonRectangle;
                Office.Call(l.Viewer, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, add.X + add.Width / 2, add.Y + add.Height / 2, 0));
                // A task added with the button goes to the end of the list.
                Assert.Same(l.All.Last(), l.Type("4"));
                Assert.Equal(new[] { "1", "2", "3", "4" }, l.All.Select(t => t.Text));
            });
        }

        [Fact]
        public void EditAndInsertBeforeFocused_CtrlInsertAndMenuOverTask()
        {
            Run(l =>
            {
                Task a = l.Add("a"), b = l.Add("b");
                Assert.Equal(new[] { "a", "b" }, l.All.Select(t => t.Text));
                l.Focus(b);
                // Ctrl+Insert inserts a new task before the focused one (index 1, before b),
                // focuses it and renumbers ordinals 1 to 3.
                l.Key(Keys.Control | Keys.Insert);
                Assert.Equal(3, l.All.Length);
                Assert.Same(l.Tasks.GetFocusedTask(), l.All[1]);
                Assert.Equal(new[] { 1, 2, 3 }, l.All.Select(t => t.OrdinalNumber));
                l.Type("c");
                MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, l.RowPoint(a).X, l.RowPoint(a).Y, 0);
                // A right-click on a's row makes a the target, so the context menu's "Add a new
                // task" inserts before a.
                Office.Call(l.Grid, "OnMouseDown", right);
                Office.Call(l.Grid, "OnMouseUp", right);
                Office.Field<ContextMenuStrip>(Office.Field<PopupMenu>(l.Tasks, "_popupMenu"), "strip").Items.Cast<ToolStripItem>().First(i => i.Text == "Add a new task").PerformClick();
                Office.Pump();
                l.Type("d");
                Assert.Equal(new[] { "d", "a", "c", "b" }, l.All.Select(t => t.Text));
            });
        }

        [Fact]
        public void DeleteSelected_ByKeyAndMenu()
        {
            Run(l =>
            {
                Task a = l.Add("a"), b = l.Add("b"), c = l.Add("c");
                l.Focus(a);
                // Deleting the focused task moves focus to the next task, b.
                l.Key(Keys.Delete);
                Assert.Equal(new[] { b, c }, l.All);
                Assert.Same(b, l.Tasks.GetFocusedTask());
                // The menu's delete then removes the now-focused b.
                l.Menu("_barBtnDelete");
                Assert.Equal(new[] { c }, l.All);
            });
        }

        [Fact]
        public void CompleteBoldColourAndCopy_ActOnFocusedTask()
        {
            Run(l =>
            {
                Task a = l.Add("a");
                l.Focus(a);
                // Space and the Complete menu item both toggle completion, so the second toggle
                // clears it.
                l.Key(Keys.Space);
                Assert.True(a.Complete);
                l.Menu("_barBtnComplete");
                Assert.False(a.Complete);
                l.Key(Keys.Control | Keys.B);
                Assert.True(a.BoldText);
                l.Menu("_barBtnBlueStyle");
                Assert.Equal(SimpleNotes.TaskSettings.BlueStyle, a.Color);
                l.Key(Keys.Control | Keys.C);
                // Ctrl+C copies the focused task's text as plain clipboard text.
                Assert.Equal("a", Clipboard.GetText());
            });
        }

        [Fact]
        public void HideCompleted_FiltersThemAndCaptionCountsThem()
        {
            Run(l =>
            {
                Task a = l.Add("a"), b = l.Add("b");
                l.Focus(a);
                l.Key(Keys.Space);
                Control check = Office.Field<Control>(l.Viewer, "_checkEditHideCompletedTasks");
                // The hide-completed caption ends with the number of completed tasks, here one.
                Assert.EndsWith("(1)", check.Text);
                l.Viewer.CompletedTasksHidden = true;
                Assert.Equal(1, l.View.RowCount);
                l.Viewer.CompletedTasksHidden = false;
                Assert.Equal(2, l.View.RowCount);
            });
        }

        [Fact]
        public void FilterByText_ShowsMatchesAndRedBoxWhenNone()
        {
            Run(l =>
            {
                l.Add("buy milk"); l.Add("call Ann");
                FilterBox box = Office.Field<FilterBox>(l.Viewer, "_filterBox");
                // Filtering matches task text. A filter matching nothing shows zero rows and turns
                // the box red, and clearing it shows all rows again.
                box.Text = "milk";
                Assert.Equal(1, l.View.RowCount);
                Assert.False(box.IsRedAppearance);
                box.Text = "zebra";
                Assert.Equal(0, l.View.RowCount);
                Assert.True(box.IsRedAppearance);
                box.Text = "";
                Assert.Equal(2, l.View.RowCount);
            });
        }

        [Fact]
        public void DragTasks_MoveReordersCtrlCopies_DroppedTextMakesTasks()
        {
            Run(l =>
            {
                // Plain text dropped from outside the grid becomes a new task, here the only one.
                l.Drop(new DataObject(DataFormats.UnicodeText, "from outside"), new Point(20, 20), 1, DragDropEffects.Copy);
                Task o = l.All.Single();
                Assert.Equal("from outside", o.Text);
                Task a = l.Add("a"), b = l.Add("b");
                l.View.ClearSelection();
                l.Focus(b);
                // Opening a drag session for b marks the following drop as a drag of b within the
                // grid.
                Office.Call(l.Tasks, "OpenDragDropSession", new[] { b }, "OBDELIXTaskGridControl_DragDropSessionId");
                l.Drop(new DataObject(DataFormats.UnicodeText, "b"), l.RowPoint(o), 1, DragDropEffects.Move);
                // A move drop on o's row places b before o.
                Assert.Equal(new[] { b, o, a }, l.All);
                Office.Call(l.Tasks, "OpenDragDropSession", new[] { b }, "OBDELIXTaskGridControl_DragDropSessionId");
                // With Ctrl held, the same drop on a's row inserts a copy of b before a and leaves
                // the original b in place.
                l.Drop(new DataObject(DataFormats.UnicodeText, "b"), l.RowPoint(a), 1 | 8, DragDropEffects.Copy);
                Assert.Equal(new[] { "b", "o", "b", "a" }.Select(s => s == "o" ? "from outside" : s), l.All.Select(t => t.Text));
            });
        }
    }
}
