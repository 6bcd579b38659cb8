/*
 * Hosts the notes UI in a Word task pane and keeps the pane's placement, size and saved view state
 * in step with the user. The constructor wires the pane events and sets a minimum size. The main
 * control is built lazily on the first show the stored settings allow, so NotesControl and every
 * member that forwards to it need that show to have happened. Before each show, the dock position
 * is compared with the last accepted one. A change of orientation needs the user's confirmation,
 * and a refusal is undone after the show by moving the pane back while a flag suppresses the
 * re-check.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObroVik.WD;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using ObroVik.AddIns.ofSimpleNotes.Widgets;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public class WordNotesPane : ADXWordTaskPane
    {
        private Boolean _firstStart;
        private IContainer components;
        private MainControl _mainControl;
        /// <summary>
        /// Set when the user accepts an orientation change; the next after-show event then
        /// rearranges the notes.
        /// </summary>
        private Boolean _needToArrangeNotes;
        /// <summary>
        /// Position to restore after a refused orientation change; the enum's default value means
        /// nothing is pending.
        /// </summary>
        private ADXWordTaskPanePosition _newAllowedTaskPanePosition;
        /// <summary>
        /// True only while ShowEventHandler assigns Item.Position, so a show event arriving
        /// meanwhile skips the orientation check.
        /// </summary>
        private Boolean _positionChangingByCode;
        /// <summary>
        /// Last accepted dock position; the enum's default value means none has been recorded yet.
        /// </summary>
        private ADXWordTaskPanePosition _previousDockPosition;

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the pane properties and subscribes every pane event handler. The constructor skips
        /// this when no Word application is present, which leaves the pane without handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (WordNotesPane));

            SuspendLayout();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(305, 300);
            Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular,
                                                                 System.Drawing.GraphicsUnit.Point, ((Byte) (0xCC)));
            Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            Location = new System.Drawing.Point(0, 0);
            Name = "WordNotesPane";
            Text = "Note&Do for Microsoft Office";

            this.ADXBeforeTaskPaneShow += ShowingEventHandler;
            this.ADXAfterTaskPaneShow += ShowEventHandler;
            this.ADXAfterTaskPaneHide += HideEventHandler;

            ADXLeave += WordNotesPane_ADXLeave;
            ADXCloseButtonClick += WordNotesPane_ADXCloseButtonClick;

            this.ADXSplitterMove += this.WordNotesPane_ADXSplitterMove;
            this.ADXDragOverMinimized += this.WordNotesPane_ADXDragOverMinimized; 
            ResumeLayout(false);
        }

        public WordNotesPane()
        {
            _firstStart = true;

            // Without a Word application the pane gets no components, handlers or size.
            if (AddinModule.CurrentInstance.WordApp == null) return;

            InitializeComponent();

            Text = "Note&Do for Microsoft Office";

            // _firstStart was set to true just above, so this block runs on every construction.
            // The DPI setup comes before the Size assignment below reads the minimum sizes.
            if (_firstStart)
            {
                using (System.Drawing.Graphics graphics = this.CreateGraphics())
                    Consts.InitialzieSizeConstantsAccordingWithDpi(graphics);
                this._firstStart = false;
            }
            Size = new System.Drawing.Size(Consts.PaneMinimumWidth, Consts.PaneMinimumHeight);
        }
       
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public NotesGroupControl NotesControl
        {
            get
            {
                // Null until InitializeMainControl has run during the first show the settings
                // allow.
                if(_mainControl == null)
                    return null;
                return _mainControl.NotesControl; 
            }
        }

        private void InitializeMainControl()
        {          
            this._mainControl = new MainControl();
            this.SuspendLayout();

            this._mainControl.Dock = DockStyle.Fill;
            this._mainControl.Parent = this;
            this._mainControl.Visible = true;

            // These handlers write tab and completed-task changes back to the registry helper.
            this._mainControl.ActiveTabChanged += this.MainControlActiveTabChangedEventHandler;
            this._mainControl.ToDoListViewer.CompletedTasksHiddenChanged += ToDoListViewerCompletedTasksHiddenChanged;
            this.ResumeLayout();
        }

        private void ProcessCurrentPaneOrientation()
        {
            this._needToArrangeNotes = false;

            // Skipped on the first call, when no position is recorded; only the current position
            // is stored then.
            if (this._previousDockPosition != default(ADXWordTaskPanePosition))
            {
                PaneOrientationType prevType = PaneHelper.ConvertPositionToOrientation(this._previousDockPosition);
                PaneOrientationType newType = PaneHelper.ConvertPositionToOrientation(this.Item.Position);

                if (prevType != newType)
                {
                    DialogResult r = (MessageBox.Show("The notes will be arranged automatically and the current order will be changed.",
                        "Note&Do for Microsoft Office", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning));

                    if (r == DialogResult.OK)
                        this._needToArrangeNotes = true;
                    else
                    {
                        // On Cancel, the previous position is queued for ShowEventHandler to
                        // restore. _previousDockPosition stays unchanged, so the next comparison
                        // still uses the accepted position.
                        this._newAllowedTaskPanePosition = _previousDockPosition;
                        this._needToArrangeNotes = false;
                        return;
                    }
                }
            }
            this._previousDockPosition = this.Item.Position;
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_MOUSEWHEEL = 0x020A;

            // Mouse-wheel messages are consumed here with a zero result and never reach the base
            // pane.
            if (m.Msg == WM_MOUSEWHEEL)
            {
                m.Result = IntPtr.Zero;
                return;
            }

            base.WndProc(ref m);
        }

        private void HideEventHandler(object sender, ADXAfterTaskPaneHideEventArgs e)
        {
            // NotesControl is null before the main control exists.
            if(this.NotesControl != null)
                this.NotesControl.StopEditNote();
        }

        private void MainControlActiveTabChangedEventHandler(object sender, EventArgs e)
        {
            SimpleNotes.RegistryHelper.ActiveTab = this._mainControl.ActiveTabType;
        }

        private void ShowingEventHandler(Object sender, ADXBeforeTaskPaneShowEventArgs e)
        {
            // Skipped while Word has not started or while ShowEventHandler is moving the pane
            // back.
            if (SimpleNotes.WordNotStarted || this._positionChangingByCode)
                return;

            this.ProcessCurrentPaneOrientation();          

            if (SimpleNotes.RegistryHelper != null && SimpleNotes.RegistryHelper.PaneVisible)
            { 
                // RefreshAllNotes must come after this, since NotesControl is null until the
                // control is created.
                if (this._mainControl == null)
                    this.InitializeMainControl();
                
                this.NotesControl.RefreshAllNotes();
                this._mainControl.ToDoListViewer.Presenter = HostTaskModel.Manager.GetHostReferencedTasksPresenter();
                this._mainControl.ActiveTabType = SimpleNotes.RegistryHelper.ActiveTab;
                this._mainControl.CompletedTasksHidden = SimpleNotes.RegistryHelper.CompletedTasksHidden;

                // Each dimension is raised only up to its minimum. With minimums of 300 and 350, a
                // 250×400 pane becomes 300×400.
                if ((Size.Width < Consts.PaneMinimumWidth) || (Size.Height < Consts.PaneMinimumHeight))
                    Size = new System.Drawing.Size(Math.Max(Size.Width, Consts.PaneMinimumWidth), Math.Max(Size.Height, Consts.PaneMinimumHeight));
            }
            else
            {
                // When the stored setting says hidden, the pane hides itself and releases the
                // pressed state of the toolbar and ribbon buttons.
                Visible = false;
                SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
                return;
            }  
        }
        private void ShowEventHandler(Object sender, ADXAfterTaskPaneShowEventArgs e)
        {
            // Restores a refused position. The arrange flag is cleared so no rearranging follows,
            // and _positionChangingByCode blocks the orientation check during the assignment.
            if (this._newAllowedTaskPanePosition != default(ADXWordTaskPanePosition))
            {
                this._needToArrangeNotes = false;
                this._positionChangingByCode = true;

                if (this._newAllowedTaskPanePosition != this.Item.Position)
                    this.Item.Position = this._newAllowedTaskPanePosition;

                this._positionChangingByCode = false;
                this._newAllowedTaskPanePosition = default(ADXWordTaskPanePosition);
            }
            
            SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(true);

            if (this._needToArrangeNotes)
                this.NotesControl.AutoRegularizeNotes(false);
        }

        private void ToDoListViewerCompletedTasksHiddenChanged(Object sender, EventArgs e)
        {
            SimpleNotes.RegistryHelper.CompletedTasksHidden = this._mainControl.ToDoListViewer.CompletedTasksHidden;
        }

        private void WordNotesPane_ADXCloseButtonClick(Object sender, ADXCloseButtonClickEventArgs e)
        {                       
            // Closing goes through the add-in module's ShowNotesPane(false), and then the toolbar
            // and ribbon buttons are released.
            AddinModule.CurrentInstance.ShowNotesPane(false);
            SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
        }

        private void WordNotesPane_ADXLeave(Object sender, ADXLeaveEventArgs e)
        {          
            // Editing continues while the notes menu is shown.
            if(this.NotesControl != null && !this.NotesControl.MenuNotesShown)
                this.NotesControl.StopEditNote();
        }

        /// <summary>
        /// These forwarders need the main control to exist, because NotesControl is null before it
        /// is created.
        /// </summary>
        internal void RefreshOneNote(Note RefreshedNote)
        {
            this.NotesControl.RefreshOneNote(RefreshedNote);
        }

        internal void RemoveOneNote(Note RemovedNote)
        {
            this.RemoveOneNote(RemovedNote.ID);
        }

        internal void RemoveOneNote(int RemovedNoteID)
        {
            this.NotesControl.RemoveOneNote(RemovedNoteID);
        }

        internal void RefreshAllNotes()
        {
            this.NotesControl.RefreshAllNotes();            
        }

        private void WordNotesPane_ADXSplitterMove(Object sender, ADXSplitterMoveEventArgs e)
        {
            // Cancels a splitter move that would shrink the pane below the minimum divided by
            // AutoScaleFactor. A move that grows the pane is allowed even below the minimum. With
            // a minimum of 300 and a factor of 1, a pane 320 wide cannot move to 280, but a pane
            // 250 wide can, since 250 − 280 is not positive.
            if(e.NewRegionSize.Width < Consts.PaneMinimumWidth / this.AutoScaleFactor.Width)
            {
                if(this.Width - e.NewRegionSize.Width > 0)
                    e.Cancel = true;
            }

            if(e.NewRegionSize.Height < Consts.PaneMinimumHeight / this.AutoScaleFactor.Height)
            {
                if(this.Height - e.NewRegionSize.Height > 0)
                    e.Cancel = true;
            }
        }
        
        private void WordNotesPane_ADXDragOverMinimized(Object sender, ADXDragOverMinimizedEventArgs e)
        {
            // Dragging text or files over the minimized pane expands it.
            if(e.Data.GetDataPresent(DataFormats.StringFormat) || e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Expand = true;
        }
    }
}
