/*
 * Hosts the notes and to-do tabs in a pane docked to the Outlook explorer, and builds the main
 * control lazily the first time the pane shows while the stored registry setting says it is
 * visible. Before each show, the handler compares the old and new dock orientation and asks the
 * user to confirm an automatic rearrangement. After each show, the handler either moves the pane
 * back to the stored position or rearranges the notes. These two handlers share
 * _previousDockPosition, _newAllowedTaskPanePosition, _needToArrangeNotes and
 * _positionChangingByCode, so their order matters. The pane also saves tab and filter choices to
 * the registry, ends note editing when it loses focus or hides, and keeps a minimum size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.OL;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes {
	/// <summary>
	///     OlNotesPane class - Add-in Express Doc Item in IDTExtensibility2 scope
	/// </summary>
	public class OlNotesPane : ADXOlForm {
        /// <summary>
        /// Instance field, so it is true for every newly constructed pane.
        /// </summary>
        private bool _firstStart = true;

        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="OlNotesPane"/> class.
        /// </summary>
		public OlNotesPane() {
            // Without an Outlook application the constructor returns at once. InitializeComponent
            // never runs, so no event handlers are attached and no size is set.
            if (AddinModule.CurrentInstance.OutlookApp == null) return;
			this.InitializeComponent();
	        // InitializeComponent has already run, so this caption replaces the one set there.
	        this.Text = "Note&Do for Microsoft Office";
            if (_firstStart)
            {
                // Size constants are scaled to the screen DPI before their first use below; only
                // the first pane's call scales them.
                using (Graphics graphics = this.CreateGraphics())
                    ObroVik.AddIns.ofSimpleNotes.Consts.InitialzieSizeConstantsAccordingWithDpi(graphics);
                _firstStart = false;
            }

            // Size and MinimumSize both use the DPI-scaled constants, so the pane starts at its
            // minimum size.
            this.Size = new Size(ObroVik.AddIns.ofSimpleNotes.Consts.PaneMinimumWidth, ObroVik.AddIns.ofSimpleNotes.Consts.PaneMinimumHeight);
            MinimumSize = new Size(ObroVik.AddIns.ofSimpleNotes.Consts.PaneMinimumWidth, ObroVik.AddIns.ofSimpleNotes.Consts.PaneMinimumHeight);
        }

        #region Внутренние приватные поля

        /// <summary>
        /// Stays null until the pane first shows with the registry's PaneVisible set. The
        /// properties below return null until then.
        /// </summary>
        private Widgets.MainControl _mainControl;

        /// <summary>
        /// Содержит признак перерасчета расположения заметок, вызванный необходимостью переформатирования заметок
        /// при перемещении с/на горизонтальную панель справа/слева.
        /// </summary>
        private bool _needToArrangeNotes;

        /// <summary>
        /// При невозможности переместить панель в запрошенное место возвращает другое допустимое.
        /// Также используется для автоматического перемещения панели в выбранную сторону.
        /// </summary>
        private ADXOlExplorerLayout _newAllowedTaskPanePosition;
        /// <summary>
        /// Set only while ShowEventHandler moves the pane itself, so that ShowingEventHandler
        /// ignores that move and does not ask the user again.
        /// </summary>
        private bool _positionChangingByCode;

        /// <summary>
        /// Содержит предыдущее положение панели.
        /// </summary>
        private ADXOlExplorerLayout _previousDockPosition;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the main control.
        /// </summary>
        /// <value>The main control.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Widgets.MainControl MainControl
        {
            get { return _mainControl; }
        }

        /// <summary>
        ///     Based-on OlNotesPane class property
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public NotesGroupControl NotesControl
        {
            get
            {
                // Callers must handle null here, as the main control is created lazily.
                if (_mainControl == null)
                {
                    return null;
                }

                return _mainControl.NotesControl;
            }
        }

        /// <summary>
        ///     Based-on OlNotesPane class property
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Widgets.ToDoListViewer ToDoViewer
        {
            get
            {
                if (_mainControl == null)
                {
                    return null;
                }

                return _mainControl.ToDoListViewer;
            }
        }

	    #endregion

        #region Private event handlers

        private void OlNotesPane_ADXCloseButtonClick(object sender, ADXOlForm.ADXCloseButtonClickEventArgs e)
        {
            // Hides the pane through the add-in module and clears the pressed state of the command
            // bar and ribbon buttons.
            AddinModule.CurrentInstance.ShowNotesPane(false);
			SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
        }

	    #endregion

        private void OlNotesPane_ADXLeave(object sender, ADXLeaveEventArgs e)
        {
            // Editing is not stopped while the notes menu is open, so leaving the pane to use the
            // menu does not end the edit; before the main control exists there is no edit to end.
            if (this.NotesControl != null && !this.NotesControl.MenuNotesShown)
                this.NotesControl.StopEditNote();
        }

        /// <summary>
        /// Initializes the main control.
        /// </summary>
        private void InitializeMainControl()
        {
            // Called once, from ShowingEventHandler, guarded by the null check there.
            this._mainControl = new Widgets.MainControl();

            this.SuspendLayout();
            //
            // mainControl
            //
            this._mainControl.Dock = DockStyle.Fill;
            this._mainControl.Parent = this;
            this._mainControl.Visible = true;
            //Обработчики
            this._mainControl.ActiveTabChanged += this.MainControlActiveTabChangedEventHandler;
            // Changes to the active tab and to the completed-tasks filter are written to the
            // registry, so they are restored on the next show.
            this._mainControl.ToDoListViewer.CompletedTasksHiddenChanged += this.ToDoListViewerCompletedTasksHiddenChanged;
            this.ResumeLayout();
        }

        /// <summary>
        /// Processes the current pane orientation.
        /// </summary>
        private void ProcessCurrentPaneOrientation()
        {
            // Cleared on each call, so an arrangement request never carries over from an earlier
            // show.
            this._needToArrangeNotes = false;

            // On the first show the previous position is Unknown, so the current layout is just
            // recorded with no prompt.
            if (this._previousDockPosition != ADXOlExplorerLayout.Unknown)
            {
                PaneOrientationType prev = PaneHelper.ConvertPositionToOrientation(this._previousDockPosition);
                PaneOrientationType cur = PaneHelper.ConvertPositionToOrientation(this.Item.ExplorerLayout);
                // Only a change of orientation prompts. Moving between two positions that convert
                // to the same orientation is accepted silently.
                if (prev != cur)
                {
                    DialogResult dr = MessageBox.Show("The notes will be arranged automatically and the current order will be changed.", "Note and Do for Microsoft Office", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                    if (dr == DialogResult.OK)
                    {
                        this._needToArrangeNotes = true;
                    }
                    else
                    {
                        // On Cancel the previous position is kept, both as the value to restore
                        // and as _previousDockPosition, because the method returns before updating
                        // it. ShowEventHandler then moves the pane back.
                        this._newAllowedTaskPanePosition = this._previousDockPosition;
                        this._needToArrangeNotes = false;
                        return;
                    }
                }
            }

            this._previousDockPosition = this.Item.ExplorerLayout;
        }

        protected override void WndProc(ref Message m)
        {
            // перехват сообщения WM_MOUSEWHEEL
            if (m.Msg == 0x020A)
            {
                // The message is answered here and never passed to the base form.
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }

        #region Private methods

        private void HideEventHandler(object sender, ADXOlForm.ADXAfterFormHideEventArgs e)
        {
            if (NotesControl != null)
                NotesControl.StopEditNote();
        }

        private void KeyFilterEventHandler(object sender, ADXOlKeyFilterEventArgs e)
        {
            // Only Ctrl combinations are filtered. Ctrl+Enter, Ctrl+B and Ctrl+N get
            // FilterAndRaiseEvent, and every other key keeps its default action.
            if (!e.Control) return;

            if (e.KeyCode == Keys.Return)
                e.Action = ADXOlKeyFilterAction.FilterAndRaiseEvent;
            else if (e.KeyCode == Keys.B)
                e.Action = ADXOlKeyFilterAction.FilterAndRaiseEvent;
            else if (e.KeyCode == Keys.N)
                e.Action = ADXOlKeyFilterAction.FilterAndRaiseEvent;
        }

	    private void MainControlActiveTabChangedEventHandler(object sender, EventArgs e) {
		    // Persists the tab the user switched to.
		    SimpleNotes.RegistryHelper.ActiveTab = this._mainControl.ActiveTabType;
	    }

	    private void ShowingEventHandler() {
		    // Skipped while the pane is being moved by code, so that move is not treated as a
		    // user's change of orientation.
		    if (SimpleNotes.OutlookNotStarted || _positionChangingByCode) return;

		    this.ProcessCurrentPaneOrientation();

		    if (SimpleNotes.RegistryHelper != null && SimpleNotes.RegistryHelper.PaneVisible) {
			    if (this._mainControl == null) {
				    this.InitializeMainControl();
			    }

			    // The main control must exist before these calls, which is why it is created just
			    // above. The presenter, tab and filter are reapplied on every show from stored
			    // state.
			    this.NotesControl.RefreshAllNotes();
			    this._mainControl.ToDoListViewer.Presenter = HostTaskModel.Manager.GetHostReferencedTasksPresenter();
			    this._mainControl.ActiveTabType = SimpleNotes.RegistryHelper.ActiveTab;
			    this._mainControl.CompletedTasksHidden = SimpleNotes.RegistryHelper.CompletedTasksHidden;
                //Обеспечиваем правильный размер панели. Например, из-за наличия очень маленького размера панели
                //ее элементы могли поменять размеры - следим за документацией на ExplorerLayout, Visible в Outlook
			    if (this.Size.Width < Consts.PaneMinimumWidth || this.Size.Height < Consts.PaneMinimumHeight)
			        this.Size = new Size(Math.Max(this.Size.Width, ObroVik.AddIns.ofSimpleNotes.Consts.PaneMinimumWidth), Math.Max(this.Size.Height, ObroVik.AddIns.ofSimpleNotes.Consts.PaneMinimumHeight));
		    } else {
			    // When the registry says the pane should be hidden, or has no helper, the pane
			    // hides itself and unpresses the buttons.
			    base.Visible = false;
			    SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
		    }
	    }

        private void ShowEventHandler()
        {
            // A pending position is set only when the user cancelled the orientation prompt. It is
            // applied once and then reset to Unknown.
            if (this._newAllowedTaskPanePosition != ADXOlExplorerLayout.Unknown)
            {
                this._needToArrangeNotes = false;
                // Set before assigning ExplorerLayout, which can raise ShowingEventHandler again,
                // and cleared afterwards.
                this._positionChangingByCode = true;

                if (this._newAllowedTaskPanePosition != this.Item.ExplorerLayout)
                {
                    this.Item.ExplorerLayout = this._newAllowedTaskPanePosition;
                }
                
                this._positionChangingByCode = false;
                this._newAllowedTaskPanePosition = ADXOlExplorerLayout.Unknown;
            }
            
            SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(true);
            // True only when the user accepted the prompt, and it is cleared when a position was
            // restored above.
            if (this._needToArrangeNotes)
                this.NotesControl.AutoRegularizeNotes(false);
        }

        private void ToDoListViewerCompletedTasksHiddenChanged(object sender, EventArgs e)
        {
            SimpleNotes.RegistryHelper.CompletedTasksHidden = _mainControl.ToDoListViewer.CompletedTasksHidden;
        }

        #endregion

        #region Внутренние методы

        internal void RefreshOneNote(Note RefreshedNote)
        {
            // These forwarders use NotesControl directly, so the main control must already exist
            // when they are called.
            NotesControl.RefreshOneNote(RefreshedNote);
        }

        internal void RemoveOneNote(Note RemovedNote)
        {
            RemoveOneNote(RemovedNote.ID);
        }

        internal void RemoveOneNote(int RemovedNoteID)
        {
            NotesControl.RemoveOneNote(RemovedNoteID);
        }

        /// <summary>
        ///     Refresh the OlNotesPane with all notes
        /// </summary>
        internal void RefreshAllNotes()
        {
            NotesControl.RefreshAllNotes();
        }

        #endregion

        private void OlNotesPane_ADXSplitterMove(object sender, ADXOlForm.ADXSplitterMoveEventArgs e)
        {
            // The minimum comes from the DPI-scaled constants and is divided by the form's scale
            // factor. With a minimum of 300 and a factor of 1.5 the limit is 200, so a move to 180
            // from a width of 220 is cancelled.
            if (e.NewRegionSize.Width < Consts.PaneMinimumWidth / this.AutoScaleFactor.Width)
            {
                // Only a shrinking move is cancelled. A pane already below the minimum can still
                // grow, for example from 150 to 180.
                if (this.Width - e.NewRegionSize.Width > 0)
                    e.Cancel = true;
            }
            else if (e.NewRegionSize.Height < Consts.PaneMinimumHeight / this.AutoScaleFactor.Height)
            {
                if (this.Height - e.NewRegionSize.Height > 0)
                    e.Cancel = true;
            }
        }

        private void OlNotesPane_ADXDragOverMinimized(object sender, ADXOlForm.ADXDragOverMinimizedEventArgs e)
        {
            // A minimized pane expands when text or files are dragged over it.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.StringFormat) || e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
                e.Expand = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the pane's host events. The before-show and after-show handlers form the
        /// orientation check-and-restore sequence.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OlNotesPane));
            this.SuspendLayout();
            //
            // OlNotesPane
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(305, 300);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "OlNotesPane";
            this.Text = "Simple Notes for Microsoft® Office®";
            this.ADXSplitterMove += new ObroVik.OL.ADXOlForm.ADXSplitterMoveEventHandler(this.OlNotesPane_ADXSplitterMove);
            this.ADXDragOverMinimized += new ObroVik.OL.ADXOlForm.DragOverMinimized_EventHandler(this.OlNotesPane_ADXDragOverMinimized);
            this.ADXLeave += new ObroVik.OL.ADXLeaveEventHandler(this.OlNotesPane_ADXLeave);
            this.ADXKeyFilter += new ObroVik.OL.ADXOlKeyFilterEventHandler(this.KeyFilterEventHandler);
            this.ADXCloseButtonClick += new ObroVik.OL.ADXOlForm.ADXCloseButtonClickEventHandler(this.OlNotesPane_ADXCloseButtonClick);
            this.ADXBeforeFormShow += new ObroVik.OL.ADXOlForm.BeforeFormShow_EventHandler(this.ShowingEventHandler);
            this.ADXAfterFormShow += new ObroVik.OL.ADXOlForm.AfterFormShow_EventHandler(this.ShowEventHandler);
            this.ADXAfterFormHide += new ObroVik.OL.ADXOlForm.ADXAfterFormHideEventHandler(this.HideEventHandler);
            this.ResumeLayout(false);
        }
    }
}
