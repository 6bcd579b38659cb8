/*
 * Base event data for requests that act on the selected tasks of a list; a null selection becomes
 * an empty list, so handlers can always enumerate SelectedTasks.
 */
using System;
using System.Collections.Generic;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    public abstract class SelectedTaskActionQueryEventArgs: EventArgs
    {
        protected SelectedTaskActionQueryEventArgs(IEnumerable<Task> selectedTasks)
        {
            if (selectedTasks == null)  SelectedTasks = new List<Task>();
            else                        SelectedTasks = selectedTasks;
        }

        #region Properties

        public IEnumerable<Task> SelectedTasks { get; private set; }

        #endregion
    }
}
