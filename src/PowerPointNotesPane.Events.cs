/*
 * Handles the pane's own events. Closing hides the pane and releases the toolbar and ribbon
 * buttons. Leaving the pane ends note editing. Splitter drags that would go below the minimum size
 * are refused. A drag of text or files over the minimized pane expands it.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ofSimpleNotes {
  partial class PowerPointNotesPane {

    private void PowerPointNotesPane_ADXCloseButtonClick(object sender, ObroVik.PP.ADXCloseButtonClickEventArgs e) {
      AddinModule.CurrentInstance.ShowNotesPane(false);
      SimpleNotes.SetCommandBarAndRibbonButtonsPressedState(false);
    }    
    private void PowerPointNotesPane_ADXLeave(object sender, ObroVik.PP.ADXLeaveEventArgs e) {
      // Editing is not stopped while the notes menu is shown.
      if (NotesControl != null && !NotesControl.MenuNotesShown) {
        NotesControl.StopEditNote();
      }
    }

    private void PowerPointNotesPane_ADXSplitterMove(object sender, ObroVik.PP.ADXPowerPointTaskPane.ADXSplitterMoveEventArgs e) {
      // The pixel minimum is divided by the auto-scale factor before the comparison. For example,
      // a minimum of 200 with a factor of 1.25 gives 160. The drag is cancelled only when the new
      // size is smaller than the current one, so a pane already below the minimum can still grow.
      if (e.NewRegionSize.Width < (Consts.PaneMinimumWidth / this.AutoScaleFactor.Width)) {
        if (this.Width - e.NewRegionSize.Width > 0) {
          e.Cancel = true;
        }
      }

      if (e.NewRegionSize.Height < (Consts.PaneMinimumHeight / this.AutoScaleFactor.Height)) {
        if (this.Height - e.NewRegionSize.Height > 0) {
          e.Cancel = true;
        }
      }
    }
    private void PowerPointNotesPane_ADXDragOverMinimized(object sender, ObroVik.PP.ADXPowerPointTaskPane.ADXDragOverMinimizedEventArgs e) {
      // Only text or file drops expand the pane. Other data leaves it minimized.
      if (e.Data.GetDataPresent(DataFormats.StringFormat) || e.Data.GetDataPresent(DataFormats.FileDrop)) {
        e.Expand = true;
      }
    }
  }
}
