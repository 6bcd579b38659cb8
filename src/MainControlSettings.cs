/*
 * Holds a fixed set of pixel offsets, colors, captions and one caption font for laying out and
 * painting a tabbed control with tool buttons. Every field is readonly and assigned only in the
 * parameterless constructor, so an instance never changes once built and can be shared by any
 * number of readers. No value here is scaled for screen DPI; all sizes are taken as literal
 * integers.
 */
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes {
    /// <summary>
    /// Small, immutable class with various settings for MainControl class.
    /// </summary>
    public sealed class MainControlSettings
    {
        public readonly int ActiveTabAdditionHeight;

        public readonly System.Drawing.Color ActiveTabBackgroundColor;

        public readonly System.Drawing.Color ActiveTabCaptionColor;

        public readonly System.Drawing.Color BackgroundColor;

        public readonly string FirstTabCaption;

        public readonly int HorizontalOffsetBetweenTabs;

        public readonly int HorizontalOffsetBetweenToolButtons;

        public readonly System.Drawing.Color InactiveTabBackgroundColor;

        public readonly System.Drawing.Color InactiveTabCaptionColor;

        public readonly System.Drawing.Color InactiveTabCaptionShadowColor;

        public readonly int LastToolButtonHorizontalRightOffset;

        public readonly System.Drawing.Color PaneBackgroundColor;

        public readonly int PanelHorizontalOffset;

        public readonly int PanelBottomVerticalOffset;
        public readonly int PanelTopVerticalOffset;

        public readonly string SecondTabCaption;

        public readonly string ShowHideCompletedTasksCheckBoxCaption;

        public readonly System.Drawing.Font TabCaptionFont;

        public readonly int TabContentHorizontalOffset;

        public readonly int TabContentVerticalOffset;

        public readonly int ToolButtonsVerticalOffset;

        public readonly int VerticalOffsetBetweenTabCaptionAndTabBorder;

        /// <summary>
        /// All values are literals. No constructor takes parameters, so editing a number here
        /// changes it for every instance.
        /// </summary>
        public MainControlSettings()
        {
            ActiveTabAdditionHeight = 10;
            // ActiveTabBackgroundColor and PaneBackgroundColor get the same value, so editing only
            // one makes them differ.
            this.ActiveTabBackgroundColor = Color.FromArgb(240, 239, 224);
            this.ActiveTabCaptionColor = Color.FromArgb(1, 1, 1);
            this.BackgroundColor = Color.FromArgb(50, 50, 49);
            this.FirstTabCaption = "Notes";
            this.HorizontalOffsetBetweenTabs = 1;
            this.HorizontalOffsetBetweenToolButtons = 6;
            this.InactiveTabBackgroundColor = Color.FromArgb(101, 145, 191);
            this.InactiveTabCaptionColor = Color.White;
            this.InactiveTabCaptionShadowColor = Color.FromArgb(75, 103, 133);
            this.LastToolButtonHorizontalRightOffset = 11;
            this.PaneBackgroundColor = Color.FromArgb(240, 239, 224);
            this.PanelHorizontalOffset = 5;
            this.PanelBottomVerticalOffset = 5;
            // The top offset is larger than the bottom one, so the panel sits lower by the
            // difference of 34 pixels.
            this.PanelTopVerticalOffset = 39;
            this.SecondTabCaption = "To Do";
            this.ShowHideCompletedTasksCheckBoxCaption = "Hide Completed Tasks";
            // Each instance creates its own Font object rather than sharing one.
            this.TabCaptionFont = new Font("Segoe UI", 10.0f, FontStyle.Bold);
            this.TabContentHorizontalOffset = 5;
            this.TabContentVerticalOffset = 14;
            this.ToolButtonsVerticalOffset = 17;
            this.VerticalOffsetBetweenTabCaptionAndTabBorder = 9;
        }
    }

}
