/*
 * Carries the selected tasks together with the complete status to apply to them. The status is set
 * once, in the constructor.
 */
using ObroVik.AddIns.ofSimpleNotes.Domain;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets {
  public sealed class ChangeCompleteStatusQueryEventArgs : SelectedTaskActionQueryEventArgs {

    public ChangeCompleteStatusQueryEventArgs(IEnumerable<Task> selectedTasks, bool completeStatus)
      : base(selectedTasks) {
      CompleteStatus = completeStatus;
    }
    public bool CompleteStatus { get; private set; }    
  }    
}
