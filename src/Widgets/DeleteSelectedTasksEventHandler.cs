/*
 * Defines a sealed event-arguments type for deleting selected tasks; its constructor only passes
 * the given tasks to the base class.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.Utils;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
  public sealed class DeleteSelectedTasksEventHandler : SelectedTaskActionQueryEventArgs
  {
    public DeleteSelectedTasksEventHandler(IEnumerable<Task> tasks) : base(tasks) { }
  }
}
