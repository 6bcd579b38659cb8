/*
 * Shows a list of Task rows in a DevExpress grid and turns user input into requests that listeners
 * carry out: clicks, keys, the context menu, drag and drop, and empty-text edits each raise an
 * event such as ChangeCompleteStatusQuery or DropTasks rather than changing tasks here. The view's
 * draw, height and unbound-data handlers share state to decide how each row looks: fonts per
 * style, recorded row heights, focus and selection. A drag-and-drop session object is filled by
 * MouseMove or DragEnter, updated by DragOver, used by DragDrop and cleared by
 * CloseDragDropSession. Text filtering combines a LIKE filter on the Text column with a list of
 * source indexes that stay visible anyway.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using ObroVik.AddIns.ofSimpleNotes.Properties;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets {
    public partial class TaskGridControl : UserControl {
        /// <summary>
        /// Graphics created by CreateGraphics in the constructor and kept for the control's
        /// lifetime.
        /// </summary>
        private Graphics _stringSizeMeasuringGraphicsTool;
        /// <summary>
        /// Draws the custom parts of the grid: hint row, grid lines, fake rows, background and the
        /// drop marker line.
        /// </summary>
        private TaskGridControlPainter _painter;
        
        /// <summary>
        /// Shared state of the current drag: the dragged tasks and their invoker id, then the drop
        /// target, mode and marker line points. MouseMove or DragEnter fill it, DragOver updates
        /// it, and DragDrop or DragLeave clear it.
        /// </summary>
        private DragDropSessionInfo _dragDropInfo = new DragDropSessionInfo();
        /// <summary>
        /// Binding-source indexes that CustomRowFilterEventHandler keeps visible while a text
        /// filter is active. FilterTasks and ClearTextFilter empty it.
        /// </summary>
        private List<int> _filterVisibleTaskSourceIndexes = new List<int>();

        /// <summary>
        /// Task under the pointer when the context menu opened, or null for an empty area. It is
        /// reset when the menu closes and tells the Create item whether to insert or append.
        /// </summary>
        private Task _taskUnderContextMenu;
        /// <summary>
        /// Area around the last left press on a data row. Leaving it with the button held starts a
        /// drag. Rectangle.Empty means no press is pending.
        /// </summary>
        private Rectangle _mouseButtonDownBoxWithoutDragAndDrop = Rectangle.Empty;
        /// <summary>
        /// Row handle mapped to the natural height the grid measured before
        /// CalcRowHeightEventHandler snapped it. It is cleared whenever the row count changes,
        /// because handles then point at other rows.
        /// </summary>
        private Dictionary<int, int> _precalculatedRowHeightMap = new Dictionary<int, int>();
        /// <summary>
        /// The text cells' fonts, one per style, made once and kept for every repaint.
        /// </summary>
        private Dictionary<FontStyle, Font> _textCellFonts = new Dictionary<FontStyle, Font>();

        /// <summary>
        /// The designer fields must exist before ConfigureGrid and the painter use them, so
        /// InitializeComponent runs first.
        /// </summary>
        public TaskGridControl() {
            InitializeComponent();
            ConfigureGrid();
            _painter = new TaskGridControlPainter(_gCtrl, _gView);
            _stringSizeMeasuringGraphicsTool = CreateGraphics();
        }

        /// <summary>
        /// Both this attribute and the hidden serialization keep the runtime-only property out of
        /// the designer's property grid and generated code.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasMultiSelectedTasks {
            // True only when two or more rows are selected. Several handlers use it to suppress
            // single-row behaviour such as editing or keeping the expanded height.
            get { return _gView.SelectedRowsCount > 1; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDataInitialized {
            // False until a data source is assigned to the binding source. Input and drag handlers
            // ignore the user until then.
            get { return TaskBindingSource.DataSource != null; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFilteredByText {
            get {
                // A text filter counts as active only when the Text column has a non-empty filter
                // string. ClearTextFilter makes this false again.
                if(_colText.FilterInfo == null || String.IsNullOrEmpty(_colText.FilterInfo.FilterString)) {
                    return false;
                }
                return true;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<Task> SelectedTasks {
            get {
                // Builds a new list on every read, so callers get a snapshot of the selection in
                // the view's selection order.
                int[] selectedTasksRowHandles = _gView.GetSelectedRows();
                List<Task> selectedTasks = new List<Task>();
                foreach(int taskRowHandle in selectedTasksRowHandles) {
                    // A handle whose row is not a Task adds null to the list.
                    selectedTasks.Add(GetTask(taskRowHandle));
                }
                return selectedTasks;
            }
        }
        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingSource TaskBindingSource {
            get { return _bindingSource; }
        }

        public event EventHandler<EventArgs> AddNewTaskQuery;
        protected void OnAddNewTaskQuery() {
            // Closing the editor first commits any text being typed, so listeners see the current
            // values.
            _gView.CloseEditor();
            RaiseEventCore(AddNewTaskQuery);
        }

        public event EventHandler<ChangeBoldTextQueryEventHandler> ChangeBoltTextStatusQuery;
        protected void OnChangeBoltTextStatusQuery(bool boldTextStatus) {
            _gView.CloseEditor();
            if(ChangeBoltTextStatusQuery != null) {
                // The affected tasks are the whole current selection. The requested state comes
                // from the caller, which passes the inverse of the focused task's flag.
                ChangeBoltTextStatusQuery(this, new ChangeBoldTextQueryEventHandler(SelectedTasks, boldTextStatus));
            }
        }

        public event EventHandler<ChangeCompleteStatusQueryEventArgs> ChangeCompleteStatusQuery;
        protected void OnChangeCompleteStatusQuery(IEnumerable<Task> tasks, bool completeStatus) {
            _gView.CloseEditor();
            if(ChangeCompleteStatusQuery != null) {
                // Each caller chooses the task set: the whole selection for Space and the menu,
                // only the clicked task for a checkbox click.
                ChangeCompleteStatusQuery(this, new ChangeCompleteStatusQueryEventArgs(tasks, completeStatus));
            }
        }

        public event EventHandler<ChangeStyleColorQueryEventArgs> ChangeStyleColorQuery;
        protected void OnChangeStyleColorQuery(Color color) {
            _gView.CloseEditor();
            if(ChangeStyleColorQuery != null) {
                // Applies to every selected task, not just the one under the context menu.
                ChangeStyleColorQuery(this, new ChangeStyleColorQueryEventArgs(SelectedTasks, color));
            }
        }
        
        public event EventHandler<DeleteSelectedTasksEventHandler> DeleteSelectedTasksQuery;
        /// <summary>
        /// Unlike the other raisers, this one does not close the editor first.
        /// </summary>
        protected void OnDeleteSelectedTasksQuery(IEnumerable<Task> selectedTasks) {
            if(DeleteSelectedTasksQuery != null) {
                DeleteSelectedTasksQuery(this, new DeleteSelectedTasksEventHandler(selectedTasks));
            }
        }

        public event EventHandler<DropTasksEventArgs> DropTasks;
        /// <summary>
        /// isNewTasks tells listeners whether the tasks must be added (external text or copies) or
        /// are existing tasks being moved.
        /// </summary>
        protected void OnDropTasks(IEnumerable<Task> draggedTask, Task dropDestination, DropMode dropMode, bool isNewTasks) {
            if(DropTasks != null) {
                DropTasks(this, 
                    new DropTasksEventArgs(draggedTask, dropDestination, dropMode, isNewTasks));
            }
        }

        public event EventHandler<EventArgs> InsertNewTaskBeforeFocusedQuery;
        protected void OnInsertNewTaskBeforeFocusedQuery() {
            _gView.CloseEditor();
            RaiseEventCore(InsertNewTaskBeforeFocusedQuery);
        }
        
        /// <summary>
        /// Listeners receive this control as the sender and EventArgs.Empty.
        /// </summary>
        private void RaiseEventCore(EventHandler<EventArgs> eventHandlerInstance) {
            if(eventHandlerInstance != null) {
                eventHandlerInstance.Invoke(this, EventArgs.Empty);
            }
        }

        public void ClearCompletedTasksFilter() {
            _colComplete.ClearFilter();
        }

        public void ClearTextFilter() {
            // Tasks forced visible by MakeTaskVisibleRegardlessTextFilter are released together
            // with the filter.
            _filterVisibleTaskSourceIndexes.Clear();
            _colText.ClearFilter();
        }

        private void CloseDragDropSession() {
            // Emptying the press box as well stops MouseMove from starting another drag until the
            // next left press. Invalidating the rows removes the drop marker line.
            _dragDropInfo.Clear();
            _mouseButtonDownBoxWithoutDragAndDrop = Rectangle.Empty;
            _gView.InvalidateRows();
        }

        public void CloseEditor() {
            _gView.CloseEditor();
        }

        private void ConfigureGrid() {
            // Column widths come from settings because the designer marks these three columns as
            // fixed-width and not resizable.
            _colComplete.Width = SimpleNotes.TaskGridControlSettings.CheckBoxAreaWidth;
            _colCheckBoxTextSeparator.Width = SimpleNotes.TaskGridControlSettings.CheckBoxTextSeparatorWidth;
            _colStyle.Width = SimpleNotes.TaskGridControlSettings.TaskColorStyleAreaWidth;

            _gView.Appearance.FocusedRow.BackColor = SimpleNotes.TaskGridControlSettings.FocusedRowColor;
            _gView.Appearance.FocusedRow.Font = SimpleNotes.CommonFont;
            _gView.Appearance.FocusedRow.Options.UseFont = true;
            _gView.Appearance.FocusedRow.TextOptions.VAlignment = VertAlignment.Center;
            _gView.Appearance.FocusedRow.Options.UseTextOptions = true;
            _gView.Appearance.Row.Font = SimpleNotes.CommonFont;
            _gView.Appearance.Row.ForeColor = SimpleNotes.TaskGridControlSettings.IncompleteTaskTextColor;
            _gView.Appearance.Row.Options.UseFont = true;
            _gView.Appearance.Row.Options.UseForeColor = true;
            _gView.Appearance.Row.TextOptions.VAlignment = VertAlignment.Center;
            _gView.Appearance.Row.Options.UseTextOptions = true;
            _gView.Appearance.SelectedRow.BackColor = SimpleNotes.TaskGridControlSettings.SelectedRowColor;

            // Limits how much text the in-place editor accepts.
            _memoEdit.MaxLength = SimpleNotes.TaskGridControlSettings.MaxTaskTextLength;
        }

        /// <summary>
        /// Enables or disables, as a group, the context-menu items that act on tasks. The Create
        /// item is not in the group, so it stays usable on empty space.
        /// </summary>
        private void EnableTaskProcessingButtons(bool enabled) {
            _barBtnComplete.Enabled = enabled;
            _barBtnDelete.Enabled = enabled;
            _barBtnEditFocusedTask.Enabled = enabled;
            _barCheckBtnBoldText.Enabled = enabled;
            _barSubMenuStyle.Enabled = enabled;
        }

        public int FilterTasks(string text) {
            // Any earlier forced-visible indexes are dropped, so only tasks added after this
            // filter bypass it.
            _filterVisibleTaskSourceIndexes.Clear();
            // Single quotes are doubled to fit the filter syntax. For example, it's becomes it''s,
            // giving Text LIKE '%it''s%'. A null text gives '%%', which matches every row.
            string escapedText = (text ?? String.Empty).Replace("'", "''");
            _colText.FilterInfo = new ColumnFilterInfo(String.Format("Text LIKE '%{0}%'", escapedText));
            // Selects the focused row after the filter has rebuilt the rows.
            _gView.SelectRow(_gView.FocusedRowHandle);
            // The returned count is the number of rows the filter left visible.
            return _gView.RowCount;
        }

        public void FilterTasksByCompletedStatus() {
            // Hides completed tasks until ClearCompletedTasksFilter removes the Complete column's
            // filter.
            _colComplete.FilterInfo = new ColumnFilterInfo("Complete = false");
        }

        public Task GetFocusedTask() {
            if(IsDataInitialized) {
                // Returns null before data is bound, and also when the focused handle has no Task
                // behind it.
                return GetTask(_gView.FocusedRowHandle);
            }
            return null;
        }

        /// <summary>
        /// Does nothing for a null task or one not in the binding source. Otherwise it focuses and
        /// selects the task's row and can open its editor.
        /// </summary>
        public void FocusTask(Task task, bool openEditor) {
            if(task == null) {
                return;
            }

            if(TaskBindingSource.Contains(task) == false) {
                return;
            }

            // Converts the task's position in the binding source into the view's row handle, which
            // can differ once rows are filtered.
            int rowHandle = _gView.GetRowHandle(TaskBindingSource.IndexOf(task));

            // Focus moves while the view is in single-selection mode. Multi-selection is then
            // turned back on, and the row is selected explicitly afterwards.
            _gView.OptionsSelection.MultiSelect = false;
            _gView.FocusedRowHandle = rowHandle;
            _gView.OptionsSelection.MultiSelect = true;

            _gView.SelectRow(rowHandle);
            // An editor is opened only when none is active yet.
            if(openEditor && _gView.ActiveEditor == null) {
                _gView.ShowEditor();
            }
        }

        /// <summary>
        /// Picks the row to focus after the selected rows are deleted. It returns the row just
        /// below the lowest selected row, or, if the selection reaches the last row, the row just
        /// above the topmost selected one. With rows 0–4, selecting 2 and 3 gives 4, and selecting
        /// 3 and 4 gives 2. Int32.MinValue means there is no row to focus.
        /// </summary>
        private int GetNextAfterAllSelectedRowHandle() {
            if(_gView.RowCount == 0) {
                return Int32.MinValue;
            }

            int[] selectedRowHandles = _gView.GetSelectedRows();
            int min = Int32.MaxValue;
            int max = Int32.MinValue;

            foreach(int handle in selectedRowHandles) {
                if(handle < min) {
                    min = handle;
                }
                if(handle > max) {
                    max = handle;
                }
            }

            // The selection ends on the last row, so the row before the topmost selected one is
            // used instead.
            if(max + 1 == _gView.RowCount) {
                
                // When the selection also starts at row 0, every row is being removed.
                if(min == 0) {
                    return Int32.MinValue;
                }
                return min - 1;
            }
            return max + 1;
        }

        private Task GetTask(int rowHandle) {
            // The as cast yields null for any row object that is not a Task.
            return _gView.GetRow(rowHandle) as Task;
        }
        
        /// <summary>
        /// Inserts a line break at the caret of the open memo editor and returns true. It returns
        /// false when the active editor is not a memo. It is needed because the editor does not
        /// accept Return itself.
        /// </summary>
        private bool InsertNewLineInTaskTextActiveEditor() {
            if(_gView.ActiveEditor as MemoEdit == null) {
                return false;
            }

            MemoEdit memoEdit = _gView.ActiveEditor as MemoEdit;
            int caretPosition = memoEdit.SelectionStart;
            string text = memoEdit.EditValue as string;

            // Example: text ab with the caret at 1 becomes a, line break, b. The caret then moves
            // past the inserted break.
            text = text.Insert(caretPosition, Environment.NewLine);
            memoEdit.EditValue = text;
            memoEdit.SelectionStart = caretPosition + Environment.NewLine.Length;
            memoEdit.ScrollToCaret();
            
            return true;
        }

        /// <summary>
        /// Tests whether a row handle is among the selected rows. Custom drawing uses it so that
        /// selected completed tasks keep the selection colours.
        /// </summary>
        private bool IsRowSelected(int rowHandle) {
            int[] selectedRows = _gView.GetSelectedRows();
            if(selectedRows == null) {
                return false;
            }
            return selectedRows.Contains(rowHandle);
        }

        /// <summary>
        /// Adds the task's source index to the list that CustomRowFilterEventHandler lets through
        /// an active text filter. A null task or one not in the binding source is ignored.
        /// </summary>
        public void MakeTaskVisibleRegardlessTextFilter(Task task) {
            if(task == null) {
                return;
            }
            int taskSourceIndex = TaskBindingSource.IndexOf(task);
            if(taskSourceIndex < 0 || taskSourceIndex >= TaskBindingSource.Count) {
                return;
            }
            _filterVisibleTaskSourceIndexes.Add(taskSourceIndex);
        }

        /// <summary>
        /// Records what is being dragged and who started it. The invoker id lets the drop handlers
        /// tell internal drags from external ones.
        /// </summary>
        private void OpenDragDropSession(IEnumerable<Task> draggedTasks, string invokerId) {
            _dragDropInfo.DraggedTasks = draggedTasks;
            _dragDropInfo.InvokerId = invokerId;
        }

        /// <summary>
        /// Handles a Ctrl key combination and returns whether it was consumed. The return value
        /// becomes e.Handled.
        /// </summary>
        private bool ProcessControlModifierAndKeyPress(Keys keyCode) {
            Task focusedTask = GetFocusedTask();
            switch(keyCode) {
                // Ctrl+B toggles bold for the whole selection, based on the focused task's current
                // state. The key is consumed even with no focused task.
                case Keys.B: {
                        if(focusedTask != null) {
                            OnChangeBoltTextStatusQuery(!focusedTask.BoldText);
                        }
                        return true;
                    }
                case Keys.C: {
                        // Ctrl+C copies the focused task's text only while no editor is open. It
                        // returns false otherwise, so the open editor's own copy keeps working.
                        if(_gView.ActiveEditor == null && focusedTask != null)
                        {
                            // The second argument false means the copied text is not kept on the
                            // clipboard after the application exits.
                            Clipboard.SetDataObject(focusedTask.Text,false);
                            return true;
                        }
                        return false;
                    }
                // Ctrl+Insert asks for a new task before the focused one. Ctrl+N always asks for a
                // new task to be added.
                case Keys.Insert: {
                        if(focusedTask != null) {
                            OnInsertNewTaskBeforeFocusedQuery();
                        }
                        return true;
                    }
                case Keys.N: {
                        OnAddNewTaskQuery();
                        return true;
                    }
                default: {
                        return false;
                    }
            }
        }

        public void ResumeTaskVisualization() {
            _gView.EndDataUpdate();
            _gView.InvalidateRows();
        }

        /// <summary>
        /// Ends the data update the same way as the parameterless overload.
        /// </summary>
        public void ResumeTaskVisualization(bool ignoreFocusedChanged) {
            ResumeTaskVisualization();
        }

        /// <summary>
        /// Decides whether a drop goes before or after the row under the pointer and computes the
        /// marker line. The split point is the row's data top plus half its height. For a row with
        /// data top 64 and height 32, the split is 80: a pointer at Y 70 inserts before, and one at
        /// Y 85 inserts after. The line is drawn 2 pixels below the row's top or bottom edge.
        /// </summary>
        private void SetDropDestinationModeAndVisualizationInfo(Point gridControlMouseLocation, GridHitInfo mouseLocationInfo) {
            GridViewInfo gridViewInfo = (GridViewInfo)_gView.GetViewInfo();
            GridRowInfo gridRowInfo = gridViewInfo.GetGridRowInfo(mouseLocationInfo.RowHandle);
            
            // With no row info the mode stays None, so no marker line is set and the paint handler
            // draws no marker.
            _dragDropInfo.DropMode = DropMode.None;
            if(gridRowInfo != null) {
                int middleOfRow = gridRowInfo.DataBounds.Top + gridRowInfo.Bounds.Height / 2;
                bool mouseInFirstHalfOfRow = gridControlMouseLocation.Y < middleOfRow;
                if(mouseInFirstHalfOfRow) {
                    _dragDropInfo.DropMode = DropMode.InsertBeforeDestination;
                } else { 
                    _dragDropInfo.DropMode = DropMode.InsertAfterDestination;
                }
            }

            if(_dragDropInfo.DropMode == DropMode.InsertBeforeDestination) {
                _dragDropInfo.DropDestinationVisualLineStartPoint = 
                    new Point(gridRowInfo.Bounds.Location.X, gridRowInfo.Bounds.Top + 2);
                _dragDropInfo.DropDestinationVisualLineEndPoint = 
                    new Point(gridRowInfo.Bounds.Right, gridRowInfo.Bounds.Top + 2);
            }else if(_dragDropInfo.DropMode == DropMode.InsertAfterDestination) {
                _dragDropInfo.DropDestinationVisualLineStartPoint = 
                    new Point(gridRowInfo.Bounds.Left, gridRowInfo.Bounds.Bottom + 2);
                _dragDropInfo.DropDestinationVisualLineEndPoint = 
                    new Point(gridRowInfo.Bounds.Right, gridRowInfo.Bounds.Bottom + 2);
            }
        }

        public void SuspendTaskVisualization() {
            // Must be paired with ResumeTaskVisualization, which ends the update and repaints the
            // rows.
            _gView.BeginDataUpdate();
        }

        /// <summary>
        /// Deletes tasks through the DeleteSelectedTasksQuery listeners, then refocuses a
        /// neighbouring row.
        /// </summary>
        private void UserDeletingRowsHandling(IEnumerable<Task> tasks) {
            Task nextFocusedTask = null;
            // The next task is looked up before the deletion is raised, because row handles shift
            // once rows are removed.
            int nextRowHandle = GetNextAfterAllSelectedRowHandle();
            if(nextRowHandle !=  Int32.MinValue) {
                nextFocusedTask = GetTask(nextRowHandle);
            }

            OnDeleteSelectedTasksQuery(tasks);

            if(nextFocusedTask != null) {
                bool openEditor = false;
                FocusTask(nextFocusedTask, openEditor);
            }
        }

        /// <summary>
        /// Fixes each row's height to one of two sizes. The grid's measured height is stored first,
        /// so the map keeps the natural height that the expand arrow depends on. A measurement at
        /// or below DefaultLowRowHeight becomes exactly that height; anything taller becomes
        /// DefaultLargeRowHeight.
        /// </summary>
        private void CalcRowHeightEventHandler(object sender, RowHeightEventArgs e) {
            if(_precalculatedRowHeightMap.ContainsKey(e.RowHandle)) {
                _precalculatedRowHeightMap[e.RowHandle] = e.RowHeight;
            } else {
                _precalculatedRowHeightMap.Add(e.RowHandle, e.RowHeight);
            }

            if(HasMultiSelectedTasks == false && 
               (e.RowHandle == _gView.FocusedRowHandle && 
               e.RowHeight >= SimpleNotes.TaskGridControlSettings.DefaultLargeRowHeight)) {
                // keeps the height of the focused, expanded row
                return;
            }

            if(e.RowHeight <= SimpleNotes.TaskGridControlSettings.DefaultLowRowHeight) {
                e.RowHeight = SimpleNotes.TaskGridControlSettings.DefaultLowRowHeight;
            }else{
                e.RowHeight = SimpleNotes.TaskGridControlSettings.DefaultLargeRowHeight;
            }
        }

        /// <summary>
        /// Sets the text cell's font from the task's flags. Bold and complete together give
        /// Bold|Strikeout. A completed task's text also gets the completed colour unless its row is
        /// selected.
        /// </summary>
        private void CustomDrawCellEventHandler(object sender, RowCellCustomDrawEventArgs e) {
            Task task = GetTask(e.RowHandle);
            if(e.Column == _colText) {
                FontStyle fontStyle = FontStyle.Regular;
                if(task.BoldText) {
                    fontStyle = fontStyle | FontStyle.Bold;
                }
                if(task.Complete) {
                    fontStyle = fontStyle | FontStyle.Strikeout;
                    if(IsRowSelected(e.RowHandle) == false) {
                        e.Appearance.ForeColor = SimpleNotes.TaskGridControlSettings.CompletedTaskTextColor;
                    }
                }
                Font font;
                // At most four styles occur (regular, bold, strikeout, both), so the cache stays
                // small. Each font is based on the cell font seen when that style was first drawn.
                if(_textCellFonts.TryGetValue(fontStyle, out font) == false) {
                    font = new Font(e.Appearance.Font, fontStyle);
                    _textCellFonts.Add(fontStyle, font);
                }
                e.Appearance.Font = font;
                return;
            }

            // The style column shows the task's colour as its background only for tasks that have
            // one.
            if(e.Column == _colStyle && task.HasColor) {
                e.Appearance.BackColor = task.Color;
                return;
            }
        }

        private void CustomDrawEmptyForegroundEventHandler(object sender, CustomDrawEventArgs e) {
            if(IsDataInitialized) {
                //When user deletes last row and empty area is visible
                _painter.DrawAddNewTaskHintRow(e.Graphics, e.Bounds.Location);
            }
        }

        /// <summary>
        /// Marking the event handled stops the grid from drawing its own preview. The preview area
        /// is the add-new-task hint drawn by the painter.
        /// </summary>
        private void CustomDrawRowPreviewEventHandler(object sender, RowObjectCustomDrawEventArgs e) {
            _painter.DrawAddNewTaskHintRow(e.Graphics, e.Bounds.Location);
            e.Handled = true;
        }

        /// <summary>
        /// Runs for each row while filtering. The text filter still decides for rows not listed in
        /// _filterVisibleTaskSourceIndexes.
        /// </summary>
        private void CustomRowFilterEventHandler(object sender, RowFilterEventArgs e) {
            if(IsFilteredByText == false) {
                return;
            }
            // e.ListSourceRow is the row's position in the binding source, the same index
            // MakeTaskVisibleRegardlessTextFilter stored.
            if(_filterVisibleTaskSourceIndexes.Contains(e.ListSourceRow)) {
                e.Visible = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Provides the images for the two unbound columns: the skin's checked or unchecked box,
        /// and an expand arrow in the style column.
        /// </summary>
        private void CustomUnboundColumnDataEventHandler(object sender, CustomColumnDataEventArgs e) {
            Task task = GetTask(e.RowHandle);
            if(e.IsGetData == false || task == null) {
                return;
            }
            if(e.Column == _colComplete) {
                if(task.Complete) {
                    e.Value = SimpleNotes.Skin.ToDoListCheckBoxChecked;
                }
                else {
                    e.Value = SimpleNotes.Skin.ToDoListCheckBoxUncheked;
                }
                return;
            }
            if(e.Column == _colStyle) {
                // The single focused row keeps its full height in CalcRowHeightEventHandler, so it
                // needs no arrow.
                if(e.RowHandle == _gView.FocusedRowHandle && HasMultiSelectedTasks == false) {
                    return;
                }
                // The arrow marks rows whose natural height exceeds the large row height, meaning
                // the text was cut when the row was snapped.
                if(_precalculatedRowHeightMap.ContainsKey(e.RowHandle) && 
                    _precalculatedRowHeightMap[e.RowHandle] > SimpleNotes.TaskGridControlSettings.DefaultLargeRowHeight) {
                    e.Value = Resources.ArrowExpand;
                    return;
                }
            }
        }

        private void GridControlDoubleClickEventHandler(object sender, EventArgs e) {
            DXMouseEventArgs dxEventArgs = e as DXMouseEventArgs;
            if(dxEventArgs == null) {
                return;
            }
            
            if(IsDataInitialized == false) {
                return;
            }

            // A double-click on the hint preview or the empty area below the rows asks for a new
            // task. Double-clicks on rows keep their default behaviour.
            GridHitInfo hitInfo = _gView.CalcHitInfo(dxEventArgs.Location);
            if(hitInfo.HitTest == GridHitTest.RowPreview || hitInfo.HitTest == GridHitTest.EmptyRow) {
                OnAddNewTaskQuery();
                dxEventArgs.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Turns a finished drop into a DropTasks request and always closes the session. The
        /// non-short-circuit &amp; evaluates both flags.
        /// </summary>
        private void GirdControlDragDropEventHandler(object sender, DragEventArgs e) {
            bool dropEffectEqualsNone = e.Effect == DragDropEffects.None;
            // True when the drag half or the drop half of the session is missing; in that case, or
            // when the effect is None, nothing is dropped and the session is closed.
            bool dragOrDropInfoMissing = !(
                _dragDropInfo.IsInitializedDragInfo & 
                _dragDropInfo.IsInitializedDropInfo
                );
            if(dropEffectEqualsNone || dragOrDropInfoMissing) {
                CloseDragDropSession();
                return;
            }

            // A drop onto an empty grid appends new tasks with no destination task.
            if(_dragDropInfo.DropMode == DropMode.AddToTheEnd) {
                bool newTasks = true;
                OnDropTasks(_dragDropInfo.DraggedTasks, null, DropMode.AddToTheEnd, newTasks);
            }else {
                // Only drags started by MouseMoveEventHandler carry this invoker id. Tasks entered
                // from outside carry DragDropSessionInfo.ExternalWorldControlsId.
                bool draggedFromInside = String.Equals(_dragDropInfo.InvokerId, 
                    "OBDELIXTaskGridControl_DragDropSessionId",
                    StringComparison.OrdinalIgnoreCase);
                if(draggedFromInside) { //MOVE or COPY TASKS WITHIN GRID
                    // A move passes the existing tasks and marks them as not new, so listeners
                    // reorder rather than add.
                    if(e.Effect == DragDropEffects.Move) {
                        bool newTasks = false;
                        OnDropTasks(_dragDropInfo.DraggedTasks, _dragDropInfo.DropDestinationTask, _dragDropInfo.DropMode, newTasks);
                    }else if(e.Effect == DragDropEffects.Copy) { 
                        // A Ctrl-drag within the grid drops copies made with Task.Copy, leaving
                        // the originals in place.
                        List<Task> duplicatedTasks = new List<Task>();
                        foreach(Task task in _dragDropInfo.DraggedTasks) {
                            duplicatedTasks.Add(Task.Copy(task));
                        }
                        bool newTasks = true;
                        OnDropTasks(duplicatedTasks, _dragDropInfo.DropDestinationTask, _dragDropInfo.DropMode, newTasks);
                    }
                }else { //ADD DROPPED TASKS
                    bool newTasks = true;
                    OnDropTasks(_dragDropInfo.DraggedTasks, _dragDropInfo.DropDestinationTask, _dragDropInfo.DropMode, newTasks);
                    // The effect is reported as Copy, so the drag source keeps its data.
                    e.Effect = DragDropEffects.Copy;
                }
            }
            CloseDragDropSession();
        }

        /// <summary>
        /// Opens a session for text dragged in from outside. A drag that already has tasks, such as
        /// one started in this grid, is left untouched.
        /// </summary>
        private void GridControlDragEnterEventHandler(object sender, DragEventArgs e) {
            if(IsDataInitialized == false || _dragDropInfo.IsInitializedDragInfo) {
                return;
            }

            bool mailItemDragged = false;
            // When the object descriptor stream contains the marker string, the text comes from a
            // SimpleNotes helper that reads the active explorer selection rather than from the
            // drag data.
            if(e.Data.GetDataPresent("Object Descriptor")) {
                MemoryStream mStream = e.Data.GetData("Object Descriptor") as MemoryStream;
                mailItemDragged = SimpleNotes.MemoryStreamContainsString(mStream, "outlook");
            }

            string text = String.Empty;
            if(mailItemDragged) {
                text = SimpleNotes.GetActiveOutlookExplorerSelectionText();
            }else if(e.Data.GetDataPresent(DataFormats.UnicodeText)) {
                text = e.Data.GetData(DataFormats.UnicodeText) as string;
            }

            if(String.IsNullOrEmpty(text) == false) {
                // The temporary task carries the dropped text with id 0. DragDrop passes it on as
                // a new task.
                Task tempTask = new Task(0, text);
                OpenDragDropSession(new Task[] { tempTask }, DragDropSessionInfo.ExternalWorldControlsId);
                e.Effect = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// An internal drag keeps its dragged tasks when the pointer leaves, because DragEnter does
        /// not reopen internal sessions. An external session is closed, and DragEnter opens a new
        /// one when the pointer comes back.
        /// </summary>
        private void GridControlDragLeaveEventHandler(object sender, EventArgs e) {
            bool draggedFromInside = 
                String.Equals(_dragDropInfo.InvokerId, 
                "OBDELIXTaskGridControl_DragDropSessionId", 
                StringComparison.OrdinalIgnoreCase);
            if(draggedFromInside) {
                _dragDropInfo.ClearDropInfo();
                _gView.InvalidateRows();
            }else {
                CloseDragDropSession();
            }
        }

        private void GridControlDragOverEventHandler(object sender, DragEventArgs e) {
            // Starting at None means the pointer shows no drop unless a valid target is found
            // below.
            e.Effect = DragDropEffects.None;

            if(_dragDropInfo.IsInitializedDragInfo == false) {
                return;
            }

            // Drop info is recomputed on every move, and the rows are invalidated so the old
            // marker line is erased.
            _dragDropInfo.ClearDropInfo();
            _gView.InvalidateRows();

            // With no rows the only target is the end of the list. The marker line is drawn at the
            // top of the grid area.
            if(_gView.RowCount == 0) {
                _dragDropInfo.DropMode = DropMode.AddToTheEnd;
                e.Effect = DragDropEffects.Copy;
                _dragDropInfo.DropDestinationVisualLineStartPoint =
                    new Point(_gCtrl.DisplayRectangle.Location.X, _gCtrl.DisplayRectangle.Top + 2);
                _dragDropInfo.DropDestinationVisualLineEndPoint =
                    new Point(_gCtrl.DisplayRectangle.Right, _gCtrl.DisplayRectangle.Top + 2);
                return;
            }

            Point pt = _gCtrl.PointToClient(new Point(e.X, e.Y));
            GridHitInfo hInfo = _gView.CalcHitInfo(pt);
            if(hInfo.InRow == false || _gView.IsDataRow(hInfo.RowHandle) == false) {
                return; // mouse location is below all rows, nowhere to insert tasks to
            }

            bool draggedFromInside = String.Equals(_dragDropInfo.InvokerId, 
                "OBDELIXTaskGridControl_DragDropSessionId",
                StringComparison.OrdinalIgnoreCase);
            int[] selectedRowsWhichIsGoingToBeDragged;
            if (draggedFromInside) {
                selectedRowsWhichIsGoingToBeDragged = _gView.GetSelectedRows();
                // Dropping tasks onto one of the dragged rows is not allowed, so the effect stays
                // None.
                if (selectedRowsWhichIsGoingToBeDragged.Contains(hInfo.RowHandle)) {
                    return; //do not respond to drag-enter into one of the 'dragged' rows..
                }
            }
            
            // KeyState bit 1 is the left mouse button and bit 8 is Ctrl, following the WinForms
            // drag event flags.
            bool leftButtonPressed = ((e.KeyState & 1) == 1);
            if(leftButtonPressed) {
                _dragDropInfo.DropDestinationTask = GetTask(hInfo.RowHandle);
                SetDropDestinationModeAndVisualizationInfo(pt, hInfo);
                // An internal drag moves tasks unless Ctrl is held, which copies them. External
                // drags always copy.
                if(draggedFromInside) {
                    bool ctrlKeyPressed = ((e.KeyState & 8) == 8);
                    if(ctrlKeyPressed) {
                        e.Effect = DragDropEffects.Copy;
                    }else {
                        e.Effect = DragDropEffects.Move;
                    }
                }else {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        private void GridControlMouseEnterEventHandler(object sender, EventArgs e) {
            // Forwards the inner grid's mouse enter as this control's own MouseEnter event.
            OnMouseEnter(e);
        }

        private void GridControlPaintEventHandler(object sender, PaintEventArgs e) {
            // The drop marker is drawn last, so it stays on top of the lines, fake rows and
            // background.
            _painter.DrawVisibleTaskHorizontalLines(e.Graphics);
            _painter.DrawVerticalLines(e.Graphics);
            _painter.DrawFakeRowsInEmptyArea(e.Graphics);

            if(SimpleNotes.Skin.ToDoListBackgroundImage != null) {
                _painter.DrawGridControlBackGround(e.Graphics);
            }

            if(_dragDropInfo.IsInitializedDropInfo && _dragDropInfo.IsInitializedDestinationVisualLinePoints) {
                _painter.DrawDropPosition(e.Graphics, _dragDropInfo);
            }
        }

        /// <summary>
        /// Routes grid keys. Ctrl combinations go to ProcessControlModifierAndKeyPress. Space,
        /// Escape and Delete act only with no modifiers and no open editor. Alt or Shift with
        /// Return adds a line break inside the editor.
        /// </summary>
        private void GridControlProcessGridKeyEventHandler(object sender, KeyEventArgs e) {
            if(e.Control) {
                e.Handled = ProcessControlModifierAndKeyPress(e.KeyCode);
                return;
            }else if(_gView.ActiveEditor == null && (int)e.Modifiers == (int)Keys.None) { // NO MODIFIERS, No Editor

                if(e.KeyCode == Keys.Space) { // [Space] key

                    Task focusedTask = GetFocusedTask();
                    if(focusedTask != null) {
                        // All selected tasks get the inverse of the focused task's state. If the
                        // focused task is incomplete, every selected task is marked complete,
                        // whatever their current states.
                        OnChangeCompleteStatusQuery(SelectedTasks, !focusedTask.Complete);
                        e.Handled = true;
                    }
                    return;
                }else if(e.KeyCode == Keys.Escape) { // [Escape] key

                    // Escape collapses the selection to the focused row and is consumed. With no
                    // rows it is not consumed and passes on.
                    if(_gView.RowCount > 0) { // NO ESC key throught to parent form
                        int focusedTaskHandle = _gView.FocusedRowHandle;
                        _gView.ClearSelection();
                        _gView.SelectRow(focusedTaskHandle);
                        e.Handled = true;
                        return;
                    }
                }else if(e.KeyCode == Keys.Delete) {

                    UserDeletingRowsHandling(SelectedTasks);
                }

                return;
            }else {

                if(e.KeyCode == Keys.Return) { // [Alt]\[Shift]+[Return] will insert new line in task text
                    if(e.Alt || e.Shift) {
                        e.Handled = InsertNewLineInTaskTextActiveEditor();
                    }
                }
            }
        }

        /// <summary>
        /// When the text editor closes with empty text, the task is deleted through the same path
        /// as the Delete key.
        /// </summary>
        private void HiddenEditorEventHandler(object sender, EventArgs e) {
            if(_gView.FocusedColumn != _colText) {
                return;
            }

            Task focusedTask = GetFocusedTask();
            if(focusedTask == null) {
                return;
            }

            if(String.IsNullOrEmpty(focusedTask.Text)) {
                UserDeletingRowsHandling(new Task[] { focusedTask });
            }
        }

        /// <summary>
        /// While no editor is open, every typed character except Enter is swallowed, so typing does
        /// not reach the view. Ctrl+A is let through first.
        /// </summary>
        private void KeyPressEventHandler(object sender, KeyPressEventArgs e) {
            if(e.KeyChar == 1) {
                return; // (Ctrl + A) SelectAll 
            }

            if(_gView.ActiveEditor == null && e.KeyChar != '\r') {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the last row gets a preview area, sized for the add-new-task hint drawn by
        /// CustomDrawRowPreviewEventHandler. Every other row gets none.
        /// </summary>
        private void MeasurePreviewHeightEventHandler(object sender, RowHeightEventArgs e) {
            if(e.RowHandle  == _gView.RowCount - 1) { //Last row
                e.RowHeight = SimpleNotes.TaskGridControlSettings.AddNewTaskHintRowHeight;
                return;
            }
            e.RowHeight = 0;
        }

        private void MouseDownEventHandler(object sender, MouseEventArgs e) {
            // Only single presses are handled. A single click also closes any open editor before
            // hit-testing.
            if(IsDataInitialized == false || e.Clicks != 1) {
                return;
            }
            if(_gView.ActiveEditor != null) {
                _gView.CloseEditor();
            }

            GridHitInfo gridHitInfo = _gView.CalcHitInfo(e.Location);

            // A press on the hint preview is marked handled, so the grid does not act on the hint.
            if(gridHitInfo.HitTest == GridHitTest.RowPreview) {
                DXMouseEventArgs dxEventArgs = e as DXMouseEventArgs;  
                if(dxEventArgs != null) {
                    dxEventArgs.Handled = true;
                    return;
                }
            }

            if(e.Button == MouseButtons.Left && _gView.IsDataRow(gridHitInfo.RowHandle)) {
                // The box is twice the system drag size and centred on the press. With a 4×4 drag
                // size and a press at (100, 50), it spans (96, 46) to (104, 54).
                Size dragSize = SystemInformation.DragSize + SystemInformation.DragSize;
                _mouseButtonDownBoxWithoutDragAndDrop = new Rectangle(
                    new Point(e.X - SystemInformation.DragSize.Width, e.Y - SystemInformation.DragSize.Height),
                    dragSize);
            }
        }

        private void MouseMoveEventHandler(object sender, MouseEventArgs e) {
            // An empty box means no left press on a data row is pending. Inside the box, or with the
            // left button no longer held, the move counts as part of a click.
            bool dragAndDropNotInitialized = _mouseButtonDownBoxWithoutDragAndDrop.IsEmpty;
            bool insideSquareWithoutDragAndDrop = _mouseButtonDownBoxWithoutDragAndDrop.Contains(e.Location);
            if(dragAndDropNotInitialized || insideSquareWithoutDragAndDrop || e.Button != MouseButtons.Left) {
                return;
            }

            // Starts an internal drag of the current selection, tagged with the grid's own invoker
            // id.
            OpenDragDropSession(SelectedTasks, "OBDELIXTaskGridControl_DragDropSessionId");
            StringBuilder draggedText = new StringBuilder();
            if(_dragDropInfo.IsInitializedDragInfo) {
                foreach(Task task in _dragDropInfo.DraggedTasks) {
                    // The drag data is the tasks' text joined by line breaks, and the last break
                    // is trimmed. Other targets receive this text; drops in this grid use the
                    // session's Task objects.
                    draggedText.AppendFormat("{0}{1}", task.Text, Environment.NewLine);
                }
                if(draggedText.Length > 0) {
                    draggedText.Remove(draggedText.Length - Environment.NewLine.Length, Environment.NewLine.Length);
                }
            }

            // DoDragDrop blocks until the drop finishes or is cancelled. Closing the session right
            // after therefore runs once the whole drag is over.
            _gCtrl.DoDragDrop(draggedText.ToString(), DragDropEffects.Copy | DragDropEffects.Move);
            CloseDragDropSession();
        }

        private void PopupMenuCloseUpEventHandler(object sender, EventArgs e) {
            _taskUnderContextMenu = null;
        }

        private void RowCellClickEventHandler(object sender, RowCellClickEventArgs e) {
            Task focusedTask = GetFocusedTask();
            if(e.Column == _colComplete && focusedTask != null) {
                OnChangeCompleteStatusQuery(new Task[] { focusedTask }, !focusedTask.Complete);
            }
        }

        private void RowCountChangedEventHandler(object sender, EventArgs e) {
            // Row handles point at different rows after the count changes, so stored heights are
            // discarded.
            _precalculatedRowHeightMap.Clear();
        }

        private void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e) {
            // Row heights and expand arrows depend on the focus and on whether several rows are
            // selected. Forcing a layout pass recomputes them.
            _gView.LayoutChanged();
        }

        private void ShowGridMenuEventHandler(object sender, GridMenuEventArgs e) {
            // Task actions are enabled only when the menu opens over a row. Editing is also
            // disabled with several rows selected.
            EnableTaskProcessingButtons(e.MenuType == GridMenuType.Row);
            if(HasMultiSelectedTasks) {
                _barBtnEditFocusedTask.Enabled = false;
            }

            Task task = null;
            if(_gView.IsDataRow(e.HitInfo.RowHandle)) {
                task = GetTask(e.HitInfo.RowHandle);
            }
            if(task != null) {
                if(task.Complete) {
                    _barBtnComplete.Caption = "Mark as Incomplete";
                }else {
                    _barBtnComplete.Caption = "Mark as Complete";
                }
                _barCheckBtnBoldText.Checked = task.BoldText;
            }else {
                // Over an empty area the caption is Complete and the bold check is cleared.
                _barBtnComplete.Caption = "Complete";
                _barCheckBtnBoldText.Checked = false;
            }
            _taskUnderContextMenu = task;
            // The menu's point is converted to screen coordinates by the painter.
            _popupMenu.ShowPopup(_painter.LocalPointToScreen(e.Point));
        }

        /// <summary>
        /// When the text editor opens, it matches the task's bold style and places the caret at the
        /// end of the text.
        /// </summary>
        private void ShownEditorEventHandler(object sender, EventArgs e) {
            MemoEdit memoEdit = _gView.ActiveEditor as MemoEdit;
            if(memoEdit == null) {
                return;
            }

            Task focusedTask = GetFocusedTask();
            if(focusedTask == null) {
                return;
            }

            if(focusedTask.BoldText) {
                memoEdit.Properties.Appearance.Font = new Font(memoEdit.Properties.Appearance.Font, FontStyle.Bold);
            }

            string text = memoEdit.EditValue as string;
            memoEdit.SelectionStart = text.Length;
            memoEdit.ScrollToCaret();
        }

        private void BarButtonBlueStyleClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Each colour item sets the colour of every selected task. The Default item uses the
            // default background colour.
            OnChangeStyleColorQuery(SimpleNotes.TaskSettings.BlueStyle);
        }

        /// <summary>
        /// Like the Space key, this applies the inverse of the focused task's state to the whole
        /// selection.
        /// </summary>
        private void BarButtonCompleteClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            Task focusedTask = GetFocusedTask();
            if(focusedTask != null) {
                OnChangeCompleteStatusQuery(SelectedTasks, !focusedTask.Complete);
            }
        }

        private void BarButtonCreateClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            GetFocusedTask();
            // When the menu was opened on a task, a new task is inserted before the focused one.
            // Otherwise a new task is added.
            if(_taskUnderContextMenu != null) {
                OnInsertNewTaskBeforeFocusedQuery();
            }else {
                OnAddNewTaskQuery();
            }
        }

        private void BarButtonDefaultStyleClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            OnChangeStyleColorQuery(SimpleNotes.TaskSettings.DefaultBackgroundColor);
        }

        private void BarButtonDeleteClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            UserDeletingRowsHandling(SelectedTasks);
        }

        private void BarButtonEditFocusedTaskClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            Task focusedTask = GetFocusedTask();
            // Editing opens only with exactly one selected task and a focused task.
            if(HasMultiSelectedTasks == false && focusedTask != null) {
                _gView.ShowEditor();
            }
        }

        private void BarButtonGreenStyleClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            OnChangeStyleColorQuery(SimpleNotes.TaskSettings.GreenStyle);
        }

        private void BarButtonMagentaClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            OnChangeStyleColorQuery(SimpleNotes.TaskSettings.MagentaStyle);
        }

        private void BarButtonYellowClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            OnChangeStyleColorQuery(SimpleNotes.TaskSettings.YellowStyle);
        }

        private void BarCheckButtonBoldTextClickEventHandler(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // Bold is toggled for the whole selection based on the focused task, the same as
            // Ctrl+B.
            Task focusedTask = GetFocusedTask();
            if(focusedTask != null) {
                OnChangeBoltTextStatusQuery(!focusedTask.BoldText);
            }
        }
    }
}
