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
            if (!IsWindows || string.IsNullOrEmpty(topic)) Open(file);
            else Open("hh.exe", "\"" + file + "::" + topic + "\"");
        }

        private static bool IsWindows { get { return Environment.OSVersion.Platform == PlatformID.Win32NT; } }

        // A file or URL opens in the system's viewer: the shell's on Windows, xdg-open's elsewhere; a missing viewer is ignored.
        internal static void Open(string target)
        {
            if (IsWindows) Open(target, null); else Open("xdg-open", "\"" + target + "\"");
        }

        private static void Open(string program, string arguments)
        {
            try { Process.Start(program, arguments); }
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
