/*
 * Holds the fixed colors and the hint text for the filter box. Each value is assigned once in the
 * constructor and stays readonly afterwards, so every instance carries the same values.
 */
using System;
using System.Drawing;

namespace ObroVik.AddIns.ofSimpleNotes
{
    public sealed class FilterBoxSettings
    {
        public readonly String NullFilterTextHint;
        public readonly Color NullFilterTextHintColor;
        public readonly Color FilterTextColor;
        public readonly Color DefaultBackgroundColor;
        public readonly Color RedBackgroungColor;

        public FilterBoxSettings()
        {
            this.DefaultBackgroundColor = Color.White;
            this.FilterTextColor = Color.FromArgb(83, 83, 83);
            this.NullFilterTextHint = "Enter text to filter tasks";
            this.NullFilterTextHintColor = Color.FromArgb(178, 178, 178);
            // The pale red (252, 214, 214) is a separate background choice from the white
            // DefaultBackgroundColor.
            this.RedBackgroungColor = Color.FromArgb(252, 214, 214);
        }
    }
}
