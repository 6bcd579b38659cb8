namespace ObroVik.AddIns.ofSimpleNotes.Skins
{
    /// <summary>
    /// Visual style of the skins
    /// </summary>
    public enum SkinStyle
    {
        /// <summary>
        /// Default is zero, so an unset style field means this style.
        /// </summary>
        Default = 0,
        NewYear = 1,
    }
}
