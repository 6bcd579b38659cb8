namespace ObroVik.AddIns.ofSimpleNotes.Domain
{
    /// <summary>
    /// Priority of a to-do item
    /// </summary>
    public enum PriorityType
    {
        None = 0,
        /// <summary>
        /// The numbers do not follow rank: sorting by value gives High, Low, Medium.
        /// </summary>
        High = 1,
        Low = 2,
        Medium = 3,
    }

    /// <summary>
    /// Kind of reference a task holds
    /// </summary>
    public enum TaskReferenceType
    {
        None = 0,
        File = 1,
        Host = 2,
    }
}
