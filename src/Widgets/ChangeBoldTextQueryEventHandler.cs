/*
 * Carries the target tasks plus the requested bold-text status for a request to change how the
 * selected tasks are shown.
 */
using System.Collections.Generic;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes.Widgets {
    public sealed class ChangeBoldTextQueryEventHandler : SelectedTaskActionQueryEventArgs
    {

        public ChangeBoldTextQueryEventHandler(IEnumerable<Task> tasks, bool boldTextStatus)
            : base(tasks)
        {
            this.BoldTextStatus = boldTextStatus;
        }

        /// <summary>
        /// The bold-text status requested for the tasks passed to the base class.
        /// </summary>
        public bool BoldTextStatus { get; private set; }

    }

}
