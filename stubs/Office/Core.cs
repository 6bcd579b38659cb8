// Stand-in for Microsoft.Office.Core (Office host type library): only the language settings the add-in reads.
namespace Microsoft.Office.Core
{
    public enum MsoAppLanguageID { msoLanguageIDInstall = 1, msoLanguageIDUI = 2 }

    public interface LanguageSettings
    {
        int get_LanguageID(MsoAppLanguageID Id);
    }
}
