namespace ObroVik.AddIns.ofSimpleNotes.Widgets
{
    /// <summary>
    /// Where a dragged item is placed on drop
    /// </summary>
    public enum DropMode
    {
        /// <summary>
        /// None is 3, not 0, so an unset mode means adding to the end.
        /// </summary>
        AddToTheEnd = 0,
        InsertAfterDestination = 1,
        InsertBeforeDestination = 2,
        None = 3,
    }

    /// <summary>
    /// Tabs of the main control
    /// </summary>
    public enum MainControlTabType
    {
        /// <summary>
        /// Numbering starts at 1, so a default value of 0 names no tab.
        /// </summary>
        Note = 1,
        ToDo = 2,
    }
}
