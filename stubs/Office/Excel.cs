// Stand-in for Microsoft.Office.Interop.Excel (the Excel host): only the members the add-in calls.
namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        string Name { get; }
        bool UserControl { get; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
    }
}
