/*
 * Holds the fixed texts, colors and sizes the task grid uses. Every value is readonly and set by
 * its initializer, so each instance carries the same values. Sizes are in pixels and the text
 * limit is in letters, as the trailing notes say.
 */
using System;
using ObroVik.AddIns.ofSimpleNotes.Domain;
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public class TaskGridControlSettings
    {
        // * Control settings:
        public readonly string AddNewTaskHintText = "Double-click to add a new task (Ctrl+N)";
        /// <summary>
        /// Color.FromArgb with three components gives a fully opaque color, as for every color in
        /// this class.
        /// </summary>
        public readonly Color AddNewTaskHintTextColor = Color.FromArgb(153, 153, 153);
        public readonly int AddNewTaskHintRowHeight = 32;                                               // px
        public readonly int BorderWidth = 1;                                                            // px
        public readonly int CheckBoxTextSeparatorWidth = 10;                                            // px
        public readonly int CheckBoxAreaWidth = 32;                                                     // px
        public readonly Color CompletedTaskTextColor = Color.FromArgb(178, 178, 178);
        public readonly string ContextMenuShowCompleteTasksButtonCaption = "Show Complete Tasks";
        /// <summary>
        /// Two fixed row heights, 46 and 34 pixels, separate from the 32-pixel hint row below the
        /// tasks.
        /// </summary>
        public readonly int DefaultLargeRowHeight = 46;                                                 // px
        public readonly int DefaultLowRowHeight = 34;                                                   // px
        public readonly Color DropPositionColor = Color.FromArgb(83, 83, 83);
        public readonly Color FocusedRowColor = Color.FromArgb(101, 145, 191);
        public readonly Color HorizontalLineColor = Color.FromArgb(122, 122, 122);
        public readonly int MaxTaskTextLength = 450;                                                    // letters
        public readonly Color IncompleteTaskTextColor = Color.FromArgb(83, 83, 83);
        public readonly Color SelectedRowColor = Color.FromArgb(157, 195, 234);
        public readonly int TaskColorStyleAreaWidth = 17;                                               // px
        public readonly Color VerticalLineColor = Color.FromArgb(255, 208, 215);
    }
}
