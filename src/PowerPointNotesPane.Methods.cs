/*
 * Runs the pane's show and hide lifecycle. ShowingEventHandler builds the main control on first
 * use, loads the saved tab and completed-tasks settings from the registry, and checks whether
 * docking changed the pane's orientation. ProcessCurrentPaneOrientation leaves its decision in
 * _needToArrangeNotes and _newAllowedTaskPanePosition. ShowEventHandler then acts on them: it
 * restores a refused position or arranges the notes. _positionChangingByCode makes the before-show
 * handler ignore events that come in while the code itself sets the position.
 */
using ObroVik.AddIns.ofSimpleNotes.Domain;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ofSimpleNotes {
  partial class PowerPointNotesPane {

    /// <summary>
    /// Set before the show when the user accepts the rearrangement, and read after it.
    /// </summary>
    private bool _needToArrangeNotes = false;
    /// <summary>
    /// The position to put back after the user cancels. ppTaskPanePositionNone means nothing is
    /// pending.
    /// </summary>
    private ObroVik.PP.ADXPowerPointTaskPanePosition _newAllowedTaskPanePosition;
    private bool _positionChangingByCode;
    /// <summary>
    /// The last accepted dock position, compared against the current one on each show.
    /// </summary>
    private ObroVik.PP.ADXPowerPointTaskPanePosition _previousDockPosition;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeMainControl() {
      this._mainControl = new Widgets.MainControl();
      this.SuspendLayout();
      // 
      // _mainControl
      // 
      this._mainControl.Dock = DockStyle.Fill;
      this._mainControl.Parent = this;
      this._mainControl.Visible = true;
      // These subscriptions save the tab and completed-tasks choices back to the registry as the
      // user changes them.
      this._mainControl.ActiveTabChanged += MainControlActiveTabChangedEventHandler;
      _mainControl.ToDoListViewer.CompletedTasksHiddenChanged += ToDoListViewerCompletedTasksHiddenChanged;
      this.ResumeLayout();
    }        
    private void ProcessCurrentPaneOrientation() {
      _needToArrangeNotes = false;

      // None means no position has been recorded yet, as on the first show, so there is nothing to
      // compare and no prompt.
      if (_previousDockPosition != ObroVik.PP.ADXPowerPointTaskPanePosition.ppTaskPanePositionNone) {
        // existing pane

        PaneOrientationType previousOrientation = PaneHelper.ConvertPositionToOrientation(_previousDockPosition);
        // Only the orientation from PaneHelper is compared. A move between two positions with the
        // same orientation brings no prompt.
        PaneOrientationType currentOrientation = PaneHelper.ConvertPositionToOrientation(this.Item.Position);
        if (previousOrientation != currentOrientation) {
          DialogResult dr = MessageBox.Show("The notes will be arranged automatically and the current order will be changed.", "Note and Do for Microsoft Office",
                                            MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
          if (dr == DialogResult.OK) {
            _needToArrangeNotes = true;
          }
          else {
            // to restore previous position
            _newAllowedTaskPanePosition = _previousDockPosition;
            // Returning here skips the update below, so the accepted position stays as the
            // reference for the next show.
            _needToArrangeNotes = false;
            return;
          }
        }
      }
      // change _previousDockPosition only when allowed
      _previousDockPosition = this.Item.Position;      
    }
    protected override void WndProc(ref Message m) {
      // 0x020A is WM_MOUSEWHEEL, so it never reaches base.WndProc.
      if (m.Msg == 0x020A) {
        // mouse wheel messages are swallowed
        m.Result = IntPtr.Zero;
      }
      else {
        base.WndProc(ref m);
      }
    }
    private void HideEventHandler(object sender, ObroVik.PP.ADXAfterTaskPaneHideEventArgs e) {
      if (this.NotesControl != null) {
        NotesControl.StopEditNote();
      }
    }
    private void MainControlActiveTabChangedEventHandler(object sender, EventArgs e) {
      SimpleNotes.RegistryHelper.ActiveTab = _mainControl.ActiveTabType;
    }
    private void ShowingEventHandler(object sender, ObroVik.PP.ADXBeforeTaskPaneShowEventArgs e) {
      // Before PowerPoint has started, and during a position change made by the code, the handler
      // does nothing at all.
      if (SimpleNotes.PowerPointNotStarted || _positionChangingByCode) {
        return;
      }
      this.ProcessCurrentPaneOrientation();

      RegistryHelper rh = SimpleNotes.RegistryHelper;
      // A missing RegistryHelper takes the hidden branch below. A missing visibility value counts
      // as visible.
      if ((rh != null) && rh.PaneVisible) {
        if (_mainControl == null) {
          InitializeMainControl();
        }

        NotesControl.RefreshAllNotes();

        _mainControl.ToDoListViewer.Presenter = HostTaskModel.Manager.GetHostReferencedTasksPresenter();
        _mainControl.ActiveTabType = rh.ActiveTab;
        _mainControl.CompletedTasksHidden = rh.CompletedTasksHidden;

        Size currentPaneSize = this.Size;
        // Grows a side that has shrunk below the DPI-scaled minimum back to it; the other side keeps
        // its size.
        if (currentPaneSize.Width < Consts.PaneMinimumWidth || Size.Height < Consts.PaneMinimumHeight) {
          // For example, a 150x500 pane with 200x300 minimums becomes 200x500.
          Size = new Size(Math.Max(currentPaneSize.Width, Consts.PaneMinimumWidth), Math.Max(currentPaneSize.Height, Consts.PaneMinimumHeight));
        }
      }
      else {
        // Keeps the toolbar and ribbon buttons in step with the hidden pane.
        this.Visible = false;
        SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
      }
    }
    private void ShowEventHandler(object sender, ObroVik.PP.ADXAfterTaskPaneShowEventArgs e) {
      // order of operations is significant!
      if (_newAllowedTaskPanePosition != ObroVik.PP.ADXPowerPointTaskPanePosition.ppTaskPanePositionNone) {
        // A cancelled orientation change must not lead to rearranging the notes.
        _needToArrangeNotes = false;
        _positionChangingByCode = true;
        if (_newAllowedTaskPanePosition != this.Item.Position) {
          this.Item.Position = _newAllowedTaskPanePosition;
        }
        _positionChangingByCode = false;
        // Reset so the restore runs only once per cancelled change.
        _newAllowedTaskPanePosition = ObroVik.PP.ADXPowerPointTaskPanePosition.ppTaskPanePositionNone;
      }
      SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(true);
      if (_needToArrangeNotes) {
        // Runs only after the user accepted the orientation change in the earlier prompt.
        NotesControl.AutoRegularizeNotes(false);
      }      
    }
    private void ToDoListViewerCompletedTasksHiddenChanged(object sender, EventArgs e) {
      SimpleNotes.RegistryHelper.CompletedTasksHidden = _mainControl.ToDoListViewer.CompletedTasksHidden;
    }

  }
}
