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
        private MainControl _mainControl;
        private Boolean _needToArrangeNotes;
        private ADXExcelTaskPanePosition _newAllowedTaskPanePosition;
        private Boolean _positionChangingByCode;
        private ADXExcelTaskPanePosition _previousDockPosition;

        public ExcelNotesPane()
        {
            if (AddinModule.CurrentInstance.ExcelApp == null) return;

            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0xCC)));
            Name = "ExcelNotesPane";
            Text = "Note&Do for Microsoft Office";
            ADXBeforeTaskPaneShow += ShowingEventHandler;
            ADXAfterTaskPaneShow += ShowEventHandler;
            ADXAfterTaskPaneHide += (sender, e) => { if (NotesControl != null) NotesControl.StopEditNote(); };
            ADXCloseButtonClick += (sender, e) =>
            {
                AddinModule.CurrentInstance.ShowNotesPane(false);
                SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
            };
            ADXLeave += (sender, e) => { if (NotesControl != null && !NotesControl.MenuNotesShown) NotesControl.StopEditNote(); };
            // As in WordNotesPane: the pane is never shrunk below its minimum size, and a minimized
            // pane expands when text or files are dragged over it.
            ADXSplitterMove += (sender, e) =>
            {
                if ((e.NewRegionSize.Width < Consts.PaneMinimumWidth / AutoScaleFactor.Width && Width - e.NewRegionSize.Width > 0)
                    || (e.NewRegionSize.Height < Consts.PaneMinimumHeight / AutoScaleFactor.Height && Height - e.NewRegionSize.Height > 0))
                    e.Cancel = true;
            };
            ADXDragOverMinimized += (sender, e) =>
            {
                if (e.Data.GetDataPresent(DataFormats.StringFormat) || e.Data.GetDataPresent(DataFormats.FileDrop)) e.Expand = true;
            };
            ResumeLayout(false);

            Consts.InitialzieSizeConstantsAccordingWithDpi(this.CreateGraphics());
            Size = new System.Drawing.Size(Consts.PaneMinimumWidth, Consts.PaneMinimumHeight);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public NotesGroupControl NotesControl
        {
            get { return _mainControl == null ? null : _mainControl.NotesControl; }
        }

        private void InitializeMainControl()
        {
            _mainControl = new MainControl();
            SuspendLayout();
            _mainControl.Dock = DockStyle.Fill;
            _mainControl.Parent = this;
            _mainControl.Visible = true;
            _mainControl.ActiveTabChanged += (sender, e) => SimpleNotes.RegistryHelper.ActiveTab = _mainControl.ActiveTabType;
            _mainControl.ToDoListViewer.CompletedTasksHiddenChanged += (sender, e) => SimpleNotes.RegistryHelper.CompletedTasksHidden = _mainControl.ToDoListViewer.CompletedTasksHidden;
            ResumeLayout();
        }

        /// <summary>
        /// As in WordNotesPane: a move to the other orientation asks first; on cancel the old
        /// position is restored by ShowEventHandler.
        /// </summary>
        private void ProcessCurrentPaneOrientation()
        {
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
            _previousDockPosition = Item.Position;
        }

        /// <summary>
        /// Mouse-wheel messages (0x020A) are marked handled and never reach the base window procedure.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x020A) m.Result = IntPtr.Zero;
            else base.WndProc(ref m);
        }

        private void ShowingEventHandler(Object sender, ADXBeforeTaskPaneShowEventArgs e)
        {
            if (SimpleNotes.ExcelNotStarted || _positionChangingByCode) return;
            ProcessCurrentPaneOrientation();
            if (SimpleNotes.RegistryHelper != null && SimpleNotes.RegistryHelper.PaneVisible)
            {
                if (_mainControl == null) InitializeMainControl();
                NotesControl.RefreshAllNotes();
                _mainControl.ToDoListViewer.Presenter = HostTaskModel.Manager.GetHostReferencedTasksPresenter();
                _mainControl.ActiveTabType = SimpleNotes.RegistryHelper.ActiveTab;
                _mainControl.CompletedTasksHidden = SimpleNotes.RegistryHelper.CompletedTasksHidden;
                if ((Size.Width < Consts.PaneMinimumWidth) || (Size.Height < Consts.PaneMinimumHeight))
                    Size = new System.Drawing.Size(Consts.PaneMinimumWidth, Consts.PaneMinimumHeight);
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
                if (_newAllowedTaskPanePosition != Item.Position) Item.Position = _newAllowedTaskPanePosition;
                _positionChangingByCode = false;
                _newAllowedTaskPanePosition = default(ADXExcelTaskPanePosition);
            }
            SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(true);
            if (_needToArrangeNotes) NotesControl.AutoRegularizeNotes(false);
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
    }
}
