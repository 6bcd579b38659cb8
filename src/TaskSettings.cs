/*
 * Default values for new tasks (a white background, medium priority and the host reference type),
 * plus the four opaque colors for the blue, green, magenta and yellow task styles.
 */
using System.Drawing;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public class TaskSettings
    {
        // * Task settings
        public readonly Color BlueStyle = Color.FromArgb(173, 209, 235);
        public readonly Color DefaultBackgroundColor = Color.White;
        public readonly PriorityType DefaultPriority = PriorityType.Medium;
        public readonly TaskReferenceType DefaultReferenceType = TaskReferenceType.Host;
        public readonly Color GreenStyle = Color.FromArgb(189, 231, 149);
        public readonly Color MagentaStyle = Color.FromArgb(237, 125, 137);
        public readonly Color YellowStyle = Color.FromArgb(255, 230, 139);
    }
}
