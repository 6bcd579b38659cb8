// Stand-in for Microsoft.Office.Interop.PowerPoint (the PowerPoint host): only the members the add-in calls.
namespace Microsoft.Office.Interop.PowerPoint
{
    public interface _Application
    {
        string Name { get; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
    }
}
