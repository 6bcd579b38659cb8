using System.Diagnostics;

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// Error log of the add-in; entries go to the trace listeners.
    /// </summary>
    internal static class Log
    {
        internal static void AddException(string where, string message)
        {
            Trace.TraceError("{0}: {1}", where, message);
        }
    }
}
