/*
 * Shows a to-do list made of a text filter box, a task grid and a "hide completed" check box, and
 * paints the filter box frame and an add-task button on its own surface. Setting Presenter binds
 * the presenter's task collection to the grid, and the presenter then adds, inserts, reorders and
 * deletes tasks. Requests raised by the grid are handled here, with task changes wrapped in the
 * grid's SuspendTaskVisualization and ResumeTaskVisualization calls. The check box caption carries
 * the completed-task count and is recomputed after the presenter is set and after completion
 * changes or deletions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    public class ToDoListViewer: UserControl
    {
        /// <summary>
        /// While null, CreateNewTask, the caption refresh and the CompletedTasksHidden setter do
        /// nothing.
        /// </summary>
        private TaskCollectionPresenter _presenter;

        private IContainer components;
        private TaskGridControl _taskGridControl;
        private FilterBox _filterBox;
        private CheckEdit _checkEditHideCompletedTasks;

        public ToDoListViewer()
        {
            InitializeComponent();

            // Enables user painting with double buffering, because OnPaint draws the frame and add
            // button itself and the control is repainted on every mouse move.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

            SuspendLayout();

            _checkEditHideCompletedTasks.Properties.PictureChecked = SimpleNotes.Skin.ToDoListCheckBoxChecked;
            _checkEditHideCompletedTasks.Properties.PictureUnchecked = SimpleNotes.Skin.ToDoListCheckBoxUncheked;

            _filterBox.Location = new Point(7, 3);
            // Narrows the filter box by the skin's left and right frame square widths; for
            // example, a designer width of 315 with 8-pixel squares gives 299. The height drops by
            // one pixel.
            int filterBoxWidth = Width - SimpleNotes.Skin.FilterBox.LeftSquare.Width - SimpleNotes.Skin.FilterBox.RightSquare.Width;
            _filterBox.Size = new Size(filterBoxWidth, _filterBox.Size.Height - 1);

            _checkEditHideCompletedTasks.Properties.Appearance.BackColor = SimpleNotes.MainControlSettings.PaneBackgroundColor;
            _checkEditHideCompletedTasks.Properties.Appearance.Font = SimpleNotes.CommonFont;

            // Presenter is still null at this point, so this returns at once; the caption is set
            // when Presenter is assigned.
            RefreshHideCompleteTasksCheckEditCaption();

            ResumeLayout();

            BackColor = SimpleNotes.MainControlSettings.PaneBackgroundColor;
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CompletedTasksHidden
        {
            get { return _checkEditHideCompletedTasks.Checked; }
            set
            {
                // Ignored while no presenter is set or the value is unchanged; otherwise setting
                // Checked raises CheckedChanged, which applies the grid filter and raises
                // CompletedTasksHiddenChanged.
                if (Presenter == null || _checkEditHideCompletedTasks.Checked == value) return;
                _checkEditHideCompletedTasks.Checked = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TaskCollectionPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                // A null presenter clears the grid's data source.
                if (value != null)  _taskGridControl.TaskBindingSource.DataSource = value.Tasks;
                else                _taskGridControl.TaskBindingSource.DataSource = null;
                RefreshHideCompleteTasksCheckEditCaption();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a task through the presenter and focuses it; when insertBeforeFocused is true and a
        /// row is focused, ChangeOrder(newTask, focusedTask) places it relative to that row.
        /// </summary>
        public void CreateNewTask(bool insertBeforeFocused)
        {
            if (Presenter == null) return;

            _taskGridControl.CloseEditor();
            _taskGridControl.SuspendTaskVisualization();

            Task newTask = Presenter.AddNewHostReferencedTask();
            if (insertBeforeFocused)
            {
                Task focusedTask = _taskGridControl.GetFocusedTask();
                if (focusedTask != null) Presenter.ChangeOrder(newTask, focusedTask);
            }

            // While a text filter is active, the new, empty task is made visible explicitly.
            if (_taskGridControl.IsFilteredByText) _taskGridControl.MakeTaskVisibleRegardlessTextFilter(newTask);

            _taskGridControl.ResumeTaskVisualization(true);
            _taskGridControl.FocusTask(newTask, true);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            ToDoListViewerPainter painter;
            // Builds the painter with a temporary Graphics and the same inputs as OnPaint, so the
            // clickable area matches the drawn add button.
            using (Graphics graphics = CreateGraphics())
                painter = new ToDoListViewerPainter(graphics, DisplayRectangle, _taskGridControl.Bottom);
            if (painter.AddButtonRectangle.Contains(e.Location))
            {
                Cursor = Cursors.WaitCursor;
                CreateNewTask(false);
                Cursor = Cursors.Default;
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Repaints on every move so the add button's hover state, computed in OnPaint, follows
            // the pointer.
            Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            ToDoListViewerPainter painter = new ToDoListViewerPainter(e.Graphics, DisplayRectangle, _taskGridControl.Bottom);
            painter.DrawFilterBox(_filterBox.IsRedAppearance);

            // MousePosition is in screen coordinates, so it is converted to client coordinates
            // before the hover test.
            Point mousePosition = PointToClient(MousePosition);
            painter.DrawAddTaskButton(painter.AddButtonRectangle.Contains(mousePosition));
        }

        /// <summary>
        /// For example, 3 completed tasks give "caption (3)", while 0 shows the bare caption.
        /// </summary>
        private void RefreshHideCompleteTasksCheckEditCaption()
        {
            if (Presenter == null) return;

            int completedTaskCount = Presenter.ComputeCurrentCompletedTaskCount();
            if (completedTaskCount == 0)
                _checkEditHideCompletedTasks.Text = SimpleNotes.MainControlSettings.ShowHideCompletedTasksCheckBoxCaption;
            else
                _checkEditHideCompletedTasks.Text = string.Format("{0} ({1})",
                    SimpleNotes.MainControlSettings.ShowHideCompletedTasksCheckBoxCaption, completedTaskCount);

            // Keeps the check box right-aligned 10 pixels inside the grid, because AutoWidth lets
            // its width change with the caption; with designer sizes, 315 - 133 - 10 gives x =
            // 172.
            _checkEditHideCompletedTasks.Location = new Point(
                _taskGridControl.Right - _checkEditHideCompletedTasks.Width - 10,
                _checkEditHideCompletedTasks.Location.Y);

            Invalidate();
        }

        #endregion

        #region Event Handlers

        private void AddNewTaskQuerEventHandler(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            CreateNewTask(false);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Applies the requested bold status to every selected task inside one suspend and resume
        /// pair.
        /// </summary>
        private void ChangeBoltTextStatusQueryEventHandler(object sender, ChangeBoldTextQueryEventHandler e)
        {
            Cursor = Cursors.WaitCursor;
            _taskGridControl.SuspendTaskVisualization();
            foreach (Task task in e.SelectedTasks)
                task.BoldText = e.BoldTextStatus;
            _taskGridControl.ResumeTaskVisualization();
            Cursor = Cursors.Default;
        }

        private void ChangeCompleteStatusQueryEventHandler(object sender, ChangeCompleteStatusQueryEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            _taskGridControl.SuspendTaskVisualization();
            foreach (Task task in e.SelectedTasks)
                task.Complete = e.CompleteStatus;
            _taskGridControl.ResumeTaskVisualization();
            // Completion changes alter the completed count shown in the caption.
            RefreshHideCompleteTasksCheckEditCaption();
            Cursor = Cursors.Default;
        }

        private void ChangeStyleColorQueryEventHandler(object sender, ChangeStyleColorQueryEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            _taskGridControl.SuspendTaskVisualization();
            foreach (Task task in e.SelectedTasks)
                task.Color = e.Color;
            _taskGridControl.ResumeTaskVisualization();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs for both user clicks and the CompletedTasksHidden setter, and notifies subscribers
        /// only after the grid filter is updated.
        /// </summary>
        private void CheckEditHideCompletedTasksCheckedChangedEventHandler(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (_checkEditHideCompletedTasks.Checked)   _taskGridControl.FilterTasksByCompletedStatus();
            else                                        _taskGridControl.ClearCompletedTasksFilter();
            OnCompletedTasksHiddenChanged();
            Cursor = Cursors.Default;
        }

        private void DeleteSelectedTasksQueryEventHandler(object sender, DeleteSelectedTasksEventHandler e)
        {
            _taskGridControl.SuspendTaskVisualization();
            foreach (Task task in e.SelectedTasks)
                Presenter.DeleteTask(task);
            _taskGridControl.ResumeTaskVisualization();
            // Deleted tasks may have been completed, so the count is refreshed.
            RefreshHideCompleteTasksCheckEditCaption();
        }

        private void DropTasksEventHandler(object sender, DropTasksEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            _taskGridControl.SuspendTaskVisualization();

            // AddToTheEnd adds the dragged tasks to the list. The other modes place them next to
            // DropDestination, inserting new tasks and reordering existing ones.
            if (e.DropMode == DropMode.AddToTheEnd)
            {
                foreach (Task task in e.DraggedTasks)
                {
                    Presenter.AddHostReferencedTask(task);
                    if (_taskGridControl.IsFilteredByText) _taskGridControl.MakeTaskVisibleRegardlessTextFilter(task);
                }
            }
            else
            {
                // Every mode other than InsertBeforeDestination gives false here.
                bool insertBefore = e.DropMode == DropMode.InsertBeforeDestination;
                // New tasks are inserted and, under a text filter, made visible; tasks already in
                // the list are only reordered.
                if (e.IsNewTasks)
                {
                    Presenter.InsertTasks(e.DraggedTasks, e.DropDestination, insertBefore, true);
                    if (_taskGridControl.IsFilteredByText)
                    {
                        foreach (Task task in e.DraggedTasks)
                            _taskGridControl.MakeTaskVisibleRegardlessTextFilter(task);
                    }
                }
                else
                {
                    Presenter.ChangeOrder(e.DraggedTasks, e.DropDestination, insertBefore);
                }
            }

            _taskGridControl.ResumeTaskVisualization();
            Cursor = Cursors.Default;
        }

        private void InsertNewTaskBeforeFocusedQueryEventHandler(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            CreateNewTask(true);
            Cursor = Cursors.Default;
        }

        private void FilterBoxFilterConditionChangedEventHandler(object sender, EventArgs e)
        {
            if (_filterBox.IsFilterConditionEmpty)
            {
                _filterBox.TakeDefaultAppearance();
                _taskGridControl.ClearTextFilter();
            }
            else
            {
                // When the filter matches no task, the box takes the red appearance, and OnPaint
                // then draws the frame red.
                int foundTaskCount = _taskGridControl.FilterTasks(_filterBox.FilterCondition);
                if (foundTaskCount > 0) _filterBox.TakeDefaultAppearance();
                else                    _filterBox.TakeRedAppearance();
            }
            Invalidate();
        }

        private void TaskGridControlMouseEnterEventHandler(object sender, EventArgs e)
        {
            // Moving from the control onto the grid sends no further mouse moves to this control,
            // so this repaint clears the add button's hover highlight.
            Invalidate();
        }

        #endregion

        #region Events

        public event EventHandler<EventArgs> CompletedTasksHiddenChanged;

        protected void OnCompletedTasksHiddenChanged()
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave a null delegate.
            EventHandler<EventArgs> handler = CompletedTasksHiddenChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three child controls, sets their anchors and sizes, and wires every grid,
        /// filter box and check box event to the handlers above; skin-dependent settings are
        /// applied afterwards in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this._checkEditHideCompletedTasks = new DevExpress.XtraEditors.CheckEdit();
            this._taskGridControl = new TaskGridControl();
            this._filterBox = new FilterBox();
            ((System.ComponentModel.ISupportInitialize)(this._checkEditHideCompletedTasks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._filterBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _checkEditHideCompletedTasks
            // 
            this._checkEditHideCompletedTasks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._checkEditHideCompletedTasks.Location = new System.Drawing.Point(159, 316);
            this._checkEditHideCompletedTasks.Margin = new System.Windows.Forms.Padding(0);
            this._checkEditHideCompletedTasks.Name = "_checkEditHideCompletedTasks";
            this._checkEditHideCompletedTasks.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._checkEditHideCompletedTasks.Properties.Appearance.Options.UseBackColor = true;
            this._checkEditHideCompletedTasks.Properties.AutoWidth = true;
            this._checkEditHideCompletedTasks.Properties.Caption = "Hide Completed Tasks";
            this._checkEditHideCompletedTasks.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this._checkEditHideCompletedTasks.Properties.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            this._checkEditHideCompletedTasks.Size = new System.Drawing.Size(133, 24);
            this._checkEditHideCompletedTasks.TabIndex = 2;
            this._checkEditHideCompletedTasks.CheckedChanged += new System.EventHandler(this.CheckEditHideCompletedTasksCheckedChangedEventHandler);
            // 
            // _taskGridControl
            // 
            this._taskGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._taskGridControl.Location = new System.Drawing.Point(0, 31);
            this._taskGridControl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._taskGridControl.Name = "_taskGridControl";
            this._taskGridControl.Size = new System.Drawing.Size(315, 286);
            this._taskGridControl.TabIndex = 1;
            this._taskGridControl.AddNewTaskQuery += new System.EventHandler<System.EventArgs>(this.AddNewTaskQuerEventHandler);
            this._taskGridControl.ChangeBoltTextStatusQuery += new System.EventHandler<ChangeBoldTextQueryEventHandler>(this.ChangeBoltTextStatusQueryEventHandler);
            this._taskGridControl.ChangeCompleteStatusQuery += new System.EventHandler<ChangeCompleteStatusQueryEventArgs>(this.ChangeCompleteStatusQueryEventHandler);
            this._taskGridControl.ChangeStyleColorQuery += new System.EventHandler<ChangeStyleColorQueryEventArgs>(this.ChangeStyleColorQueryEventHandler);
            this._taskGridControl.DeleteSelectedTasksQuery += new System.EventHandler<DeleteSelectedTasksEventHandler>(this.DeleteSelectedTasksQueryEventHandler);
            this._taskGridControl.DropTasks += new System.EventHandler<DropTasksEventArgs>(this.DropTasksEventHandler);
            this._taskGridControl.InsertNewTaskBeforeFocusedQuery += new System.EventHandler<System.EventArgs>(this.InsertNewTaskBeforeFocusedQueryEventHandler);
            this._taskGridControl.MouseEnter += new System.EventHandler(this.TaskGridControlMouseEnterEventHandler);
            // 
            // _filterBox
            // 
            this._filterBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._filterBox.Location = new System.Drawing.Point(3, 3);
            this._filterBox.Name = "_filterBox";
            this._filterBox.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._filterBox.Properties.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(178)))), ((int)(((byte)(178)))));
            this._filterBox.Properties.Appearance.Options.UseFont = true;
            this._filterBox.Properties.Appearance.Options.UseForeColor = true;
            this._filterBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._filterBox.Properties.NullValuePrompt = "Enter text to filter tasks";
            this._filterBox.Size = new System.Drawing.Size(287, 20);
            this._filterBox.TabIndex = 0;
            this._filterBox.FilterConditionChanged += new System.EventHandler<System.EventArgs>(this.FilterBoxFilterConditionChangedEventHandler);
            // 
            // ToDoListViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._taskGridControl);
            this.Controls.Add(this._checkEditHideCompletedTasks);
            this.Controls.Add(this._filterBox);
            this.Name = "ToDoListViewer";
            this.Size = new System.Drawing.Size(315, 344);
            ((System.ComponentModel.ISupportInitialize)(this._checkEditHideCompletedTasks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._filterBox.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
