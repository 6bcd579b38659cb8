// Stand-in for Microsoft.Office.Interop.Word (the Word host): only the members the add-in calls.
namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        string Name { get; }
        bool UserControl { get; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
    }
}
