// Stand-in for the maker's shared library (ObroVik.AddIns.Common, .Common.IO): the Excel version names.
namespace ObroVik.AddIns.Common
{
    // Host major version -> name; the text after "_" names the release (Office 13 was never released).
    public enum ExcelVersion { xl11_EXCEL2003 = 11, xl12_EXCEL2007 = 12, xl14_EXCEL2010 = 14, xl15_EXCEL2013 = 15, xl16_EXCEL2016 = 16 }
}

namespace ObroVik.AddIns.Common.IO
{
    // The add-in imports this namespace but calls nothing in it.
    internal static class NamespaceAnchor { }
}
