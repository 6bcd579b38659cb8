/*
 * Carries the details of a task drop: the dragged tasks, the task they were dropped on, the drop
 * mode and whether they are new. Values are set once in the constructor, and the task sequence is
 * stored as given.
 */
using System;
using System.Collections.Generic;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    public class DropTasksEventArgs : EventArgs
    {
        public DropTasksEventArgs(IEnumerable<Task> draggedTasks, Task dropDestination, DropMode dropMode, bool isNewTasks)
        {
            this.DraggedTasks = draggedTasks;
            this.DropDestination = dropDestination;
            this.DropMode = dropMode;
            this.IsNewTasks = isNewTasks;
        }

        public IEnumerable<Task> DraggedTasks { get; private set; }

        public Task DropDestination { get; private set; }

        public DropMode DropMode { get; private set; }

        public bool IsNewTasks { get; private set; }
    }
}
