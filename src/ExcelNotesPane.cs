/*
 * Hosts the notes and to-do control in an Excel task pane and builds that control lazily. The
 * constructor only wires the host events and the minimum size; the main control is created on the
 * first before-show while the registry says the pane is visible. Each before-show checks whether
 * the dock orientation changed and asks the user. On cancel, the after-show handler moves the pane
 * back, with _positionChangingByCode set so that ShowingEventHandler skips its work meanwhile.
 * After a confirmed change, the after-show handler rearranges the notes. The active tab and the
 * hidden state of completed tasks are written to the registry and read back on each show.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObroVik.XL;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using ObroVik.AddIns.ofSimpleNotes.Widgets;

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// Excel task pane hosting the notes and to-do control, the twin of WordNotesPane.
    /// </summary>
    public class ExcelNotesPane : ADXExcelTaskPane
    {
        /// <summary>
        /// Null until the first visible show, and NotesControl returns null while it is.
        /// </summary>
        private MainControl _mainControl;
        /// <summary>
        /// Set only when the user accepted an orientation change; ShowEventHandler reads it.
        /// </summary>
        private Boolean _needToArrangeNotes;
        /// <summary>
        /// The default value means no restore is pending; a cancelled orientation change puts the
        /// old position here.
        /// </summary>
        private ADXExcelTaskPanePosition _newAllowedTaskPanePosition;
        /// <summary>
        /// True only while ShowEventHandler assigns Item.Position itself.
        /// </summary>
        private Boolean _positionChangingByCode;
        /// <summary>
        /// The default value means no position was recorded yet, so the first show never asks.
        /// </summary>
        private ADXExcelTaskPanePosition _previousDockPosition;

        public ExcelNotesPane()
        {
            // As in WordNotesPane: without an Excel application object no handlers are attached.
            if (AddinModule.CurrentInstance.ExcelApp == null)
                return;

            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular,
                                                                 System.Drawing.GraphicsUnit.Point, ((Byte) (0xCC)));
            Name = "ExcelNotesPane";
            Text = "Note&Do for Microsoft Office";

            this.ADXBeforeTaskPaneShow += ShowingEventHandler;
            this.ADXAfterTaskPaneShow += ShowEventHandler;
            this.ADXAfterTaskPaneHide += HideEventHandler;

            ADXLeave += ExcelNotesPane_ADXLeave;
            ADXCloseButtonClick += ExcelNotesPane_ADXCloseButtonClick;

            this.ADXSplitterMove += this.ExcelNotesPane_ADXSplitterMove;
            this.ADXDragOverMinimized += this.ExcelNotesPane_ADXDragOverMinimized;
            ResumeLayout(false);

            // The DPI-based constants must be set before the next line reads the minimum size from
            // them.
            using (System.Drawing.Graphics graphics = this.CreateGraphics())
                Consts.InitialzieSizeConstantsAccordingWithDpi(graphics);
            Size = new System.Drawing.Size(Consts.PaneMinimumWidth, Consts.PaneMinimumHeight);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public NotesGroupControl NotesControl
        {
            get
            {
                if (_mainControl == null)
                    return null;
                return _mainControl.NotesControl;
            }
        }

        private void InitializeMainControl()
        {
            _mainControl = new MainControl();
            SuspendLayout();
            _mainControl.Dock = DockStyle.Fill;
            _mainControl.Parent = this;
            _mainControl.Visible = true;
            _mainControl.ActiveTabChanged += MainControlActiveTabChangedEventHandler;
            _mainControl.ToDoListViewer.CompletedTasksHiddenChanged += ToDoListViewerCompletedTasksHiddenChanged;
            ResumeLayout();
        }

        /// <summary>
        /// As in WordNotesPane: a move to the other orientation asks first; on cancel the old
        /// position is restored by ShowEventHandler.
        /// </summary>
        private void ProcessCurrentPaneOrientation()
        {
            // Reset on every call, so only a change confirmed now leads to rearranging.
            _needToArrangeNotes = false;
            if (_previousDockPosition != default(ADXExcelTaskPanePosition)
                && PaneHelper.ConvertPositionToOrientation(_previousDockPosition) != PaneHelper.ConvertPositionToOrientation(Item.Position))
            {
                if (MessageBox.Show("The notes will be arranged automatically and the current order will be changed.",
                    "Note&Do for Microsoft Office", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    _newAllowedTaskPanePosition = _previousDockPosition;
                    return;
                }
                _needToArrangeNotes = true;
            }
            // Reached only when there is no change or the change was accepted; on cancel the old
            // position is kept, because the pane is moved back to it.
            _previousDockPosition = Item.Position;
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEWHEEL = 0x020A;

            // Wheel messages get a zero result and never reach the base class, so the pane does
            // not act on the wheel.
            if (m.Msg == WM_MOUSEWHEEL)
                m.Result = IntPtr.Zero;
            else
                base.WndProc(ref m);
        }

        private void HideEventHandler(object sender, ADXAfterTaskPaneHideEventArgs e)
        {
            if (NotesControl != null)
                NotesControl.StopEditNote();
        }

        private void MainControlActiveTabChangedEventHandler(object sender, EventArgs e)
        {
            // Saved so that the next before-show reopens the same tab.
            SimpleNotes.RegistryHelper.ActiveTab = _mainControl.ActiveTabType;
        }

        private void ShowingEventHandler(Object sender, ADXBeforeTaskPaneShowEventArgs e)
        {
            // Returns early while Excel has not started or while the pane is being moved back by
            // code.
            if (SimpleNotes.ExcelNotStarted || _positionChangingByCode)
                return;
            ProcessCurrentPaneOrientation();
            // Without the registry helper, or with the pane marked hidden, the pane is hidden and
            // the buttons are shown unpressed.
            if (SimpleNotes.RegistryHelper != null && SimpleNotes.RegistryHelper.PaneVisible)
            {
                if (_mainControl == null)
                    InitializeMainControl();
                NotesControl.RefreshAllNotes();
                _mainControl.ToDoListViewer.Presenter = HostTaskModel.Manager.GetHostReferencedTasksPresenter();
                _mainControl.ActiveTabType = SimpleNotes.RegistryHelper.ActiveTab;
                _mainControl.CompletedTasksHidden = SimpleNotes.RegistryHelper.CompletedTasksHidden;
                // Only the dimension below its minimum grows. For example, 150x500 with a 200x300
                // minimum becomes 200x500.
                if ((Size.Width < Consts.PaneMinimumWidth) || (Size.Height < Consts.PaneMinimumHeight))
                    Size = new System.Drawing.Size(Math.Max(Size.Width, Consts.PaneMinimumWidth), Math.Max(Size.Height, Consts.PaneMinimumHeight));
            }
            else
            {
                Visible = false;
                SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
            }
        }

        private void ShowEventHandler(Object sender, ADXAfterTaskPaneShowEventArgs e)
        {
            if (_newAllowedTaskPanePosition != default(ADXExcelTaskPanePosition))
            {
                _needToArrangeNotes = false;
                _positionChangingByCode = true;
                // The position is assigned only when it differs, so no needless move is made.
                if (_newAllowedTaskPanePosition != Item.Position)
                    Item.Position = _newAllowedTaskPanePosition;
                _positionChangingByCode = false;
                _newAllowedTaskPanePosition = default(ADXExcelTaskPanePosition);
            }
            SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(true);
            // Runs after the show, once the pane is docked in its new orientation.
            if (_needToArrangeNotes)
                NotesControl.AutoRegularizeNotes(false);
        }

        private void ToDoListViewerCompletedTasksHiddenChanged(Object sender, EventArgs e)
        {
            // Persisted here and applied again through CompletedTasksHidden on the next show.
            SimpleNotes.RegistryHelper.CompletedTasksHidden = _mainControl.ToDoListViewer.CompletedTasksHidden;
        }

        private void ExcelNotesPane_ADXCloseButtonClick(Object sender, ADXCloseButtonClickEventArgs e)
        {
            AddinModule.CurrentInstance.ShowNotesPane(false);
            SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
        }

        private void ExcelNotesPane_ADXLeave(Object sender, ADXLeaveEventArgs e)
        {
            // As in WordNotesPane: an edit is kept while the notes menu is open.
            if (NotesControl != null && !NotesControl.MenuNotesShown)
                NotesControl.StopEditNote();
        }

        internal void RefreshOneNote(Note RefreshedNote)
        {
            NotesControl.RefreshOneNote(RefreshedNote);
        }

        internal void RemoveOneNote(int RemovedNoteID)
        {
            NotesControl.RemoveOneNote(RemovedNoteID);
        }

        internal void RefreshAllNotes()
        {
            NotesControl.RefreshAllNotes();
        }

        /// <summary>
        /// As in WordNotesPane: the pane is never shrunk below its minimum size.
        /// </summary>
        private void ExcelNotesPane_ADXSplitterMove(Object sender, ADXSplitterMoveEventArgs e)
        {
            // The minimum is divided by the scale factor so that it is compared in the units of
            // the region size. A cancel happens only when shrinking: with Width 250 and a new
            // width of 180 it is cancelled, but growing from 150 to 180 is allowed because Width
            // minus the new width is negative.
            if (e.NewRegionSize.Width < Consts.PaneMinimumWidth / AutoScaleFactor.Width)
            {
                if (Width - e.NewRegionSize.Width > 0)
                    e.Cancel = true;
            }

            if (e.NewRegionSize.Height < Consts.PaneMinimumHeight / AutoScaleFactor.Height)
            {
                if (Height - e.NewRegionSize.Height > 0)
                    e.Cancel = true;
            }
        }

        private void ExcelNotesPane_ADXDragOverMinimized(Object sender, ADXDragOverMinimizedEventArgs e)
        {
            // A minimized pane expands only for text or file drags.
            if (e.Data.GetDataPresent(DataFormats.StringFormat) || e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Expand = true;
        }
    }
}
