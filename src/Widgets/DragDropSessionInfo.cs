/*
 * Holds the state of one drag-and-drop operation over tasks: what is dragged and by whom, where
 * and how it will drop, and the end points of a visual drop line. The IsInitialized properties
 * report which parts are set, and the Clear methods reset the drag half, the drop half or both.
 */
using System.Collections.Generic;
using System.Drawing;
using ObroVik.AddIns.ofSimpleNotes.Domain;
namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    public sealed class DragDropSessionInfo
    {
        public const string ExternalWorldControlsId = "<--=+=-->";

        public DragDropSessionInfo()
        {
            // Starting from the cleared state makes InvokerId an empty string rather than null and
            // sets DropMode to None.
            Clear();
        }

        public IEnumerable<Task> DraggedTasks
        {
            get; set;
        }

        public Task DropDestinationTask
        {
            get; set;
        }

        public Point DropDestinationVisualLineEndPoint
        {
            get; set;
        }

        public Point DropDestinationVisualLineStartPoint
        {
            get; set;
        }

        public DropMode DropMode
        {
            get; set;
        }

        public string InvokerId
        {
            get; set;
        }

        public bool IsInitializedDestinationVisualLinePoints
        {
            get
            {
                // Point.IsEmpty is true only at (0,0), so a line end at (0,0) reads as not
                // initialized, while (5,0) counts as set.
                return !DropDestinationVisualLineStartPoint.IsEmpty && !DropDestinationVisualLineEndPoint.IsEmpty;
            }
        }

        public bool IsInitializedDragInfo
        {
            get
            {
                // Both a task list and a non-empty invoker id are required; an empty task list
                // still passes.
                return !(DraggedTasks == null || string.IsNullOrEmpty(InvokerId));
            }
        }

        public bool IsInitializedDropInfo
        {
            get
            {
                // Drop info counts as set for AddToTheEnd, which has no destination task. The
                // insert modes also need a destination task.
                return DropMode == DropMode.AddToTheEnd || !(DropMode == DropMode.None || DropDestinationTask == null);
            }
        }

        public void Clear()
        {
            ClearDragInfo();
            ClearDropInfo();
        }

        public void ClearDragInfo()
        {
            DraggedTasks = null;
            InvokerId = string.Empty;
        }

        public void ClearDropInfo()
        {
            DropMode = DropMode.None;
            DropDestinationTask = null;
            DropDestinationVisualLineEndPoint = Point.Empty;
            DropDestinationVisualLineStartPoint = Point.Empty;
        }

        public const string TaskGridDragDropSourceId = "ADXTaskGridControl_DragDropSessionId";
    }
}
