// Stand-in for the maker's shared library (ObroVik.AddIns.Common.Windows): the user's locale.
using System.Globalization;

namespace ObroVik.AddIns.Common.Windows
{
    public static class adxWindows
    {
        public static int GetUserDefaultLCID()
        {
            return CultureInfo.CurrentCulture.LCID;
        }
    }
}
