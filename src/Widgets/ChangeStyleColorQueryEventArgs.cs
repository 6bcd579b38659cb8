using ObroVik.AddIns.ofSimpleNotes.Domain;
using System.Collections.Generic;
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets {
  /// <summary>
  /// Asks listeners to set the category colour of the selected tasks. Color is the value to apply.
  /// </summary>
  public sealed class ChangeStyleColorQueryEventArgs : SelectedTaskActionQueryEventArgs {

    public ChangeStyleColorQueryEventArgs(IEnumerable<Task> selectedTasks, Color color)
      : base(selectedTasks) {
      Color = color;
    }
    public Color Color { get; private set; }
  }
}
