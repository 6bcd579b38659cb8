namespace ObroVik.AddIns.ofSimpleNotes
{
    using System;

    /// <summary>
    /// Office application hosting the add-in buttons
    /// </summary>
    internal enum ButtonsHost
    {
        Word = 0,
        Excel = 1,
        PowerPoint = 2,
        Outlook = 3,
    }

    /// <summary>
    /// Kind of target a note is linked to
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// None is zero, so a new or unset value of this type means no link.
        /// </summary>
        None = 0,
        OutlookItem = 1,
        FilePath = 2,
        WebPath = 3,
    }

    /// <summary>
    /// Colour skin of a note
    /// </summary>
    public enum NoteSkinType
    {
        Blue = 0,
        Green = 1,
        Magenta = 2,
        Red = 3,
        Yellow = 4,
    }

    /// <summary>
    /// Office applications supported by the add-in
    /// </summary>
    [Flags]
    public enum OfficeApplications
    {
        None = 0,
        /// <summary>
        /// Each value is a distinct bit so applications can be combined, e.g. Excel | Word = 3 and
        /// Excel | Outlook = 5.
        /// </summary>
        Excel = 1,
        Word = 2,
        Outlook = 4,
        PowerPoint = 8,
    }

    /// <summary>
    /// Orientation of the notes pane
    /// </summary>
    public enum PaneOrientationType
    {
        /// <summary>
        /// None is zero, so an unset orientation is neither horizontal nor vertical.
        /// </summary>
        None = 0,
        Horizontal = 1,
        Vertical = 2,
    }
}
