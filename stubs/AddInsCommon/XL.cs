// Stand-in for the maker's shared library (ObroVik.AddIns.Common.XL): add-in folder, help viewer and skin names.
using System;
using System.Diagnostics;
using System.IO;
using ObroVik.MSO;

namespace ObroVik.AddIns.Common.XL
{
    public static class adxUtils
    {
        // The add-in and this library are deployed to the same folder.
        public static string GetAppDirectory()
        {
            return Path.GetDirectoryName(typeof(adxUtils).Assembly.Location);
        }
    }

    public static class adxHtmlHelp
    {
        public static void ShowHelp(string file)
        {
            ShowHelp(file, null);
        }

        // Opens the help file with the system's viewer; a missing file or viewer is ignored.
        public static void ShowHelp(string file, string topic)
        {
            if (!File.Exists(file)) return;
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix || string.IsNullOrEmpty(topic)) Process.Start(file);
                else Process.Start("hh.exe", "\"" + file + "::" + topic + "\"");
            }
            catch (Exception) { }
        }
    }

    public static class adxSkinUtils
    {
        public static string GetSkinName(OfficeColorScheme scheme)
        {
            switch (scheme)
            {
                case OfficeColorScheme.Silver: return "Ixnenex_Gray1";
                case OfficeColorScheme.Black: return "Ixnenex_Black1";
                default: return "Ixnenex_Blue1";
            }
        }
    }
}
