/*
 * Static helpers that read facts from whichever Office host loaded the add-in and turn them into
 * version names and support-mail text, plus the About dialog and a clipboard HTML formatter. Each
 * host-dependent helper checks OutlookApp, ExcelApp, WordApp and PowerPointApp of
 * AddinModule.CurrentInstance in that order and uses the first one that is set.
 * GenerateSupportMail puts Version, ProductName, getLanguageID and GetCulture together with the
 * assembly version into a mailto URI, and ShowAboutForm hands that URI to the About dialog.
 * ConvertToHtmlFragment stands apart: it wraps text in the clipboard HTML header with byte
 * offsets.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using ObroVik.AddIns.Common.IO;
using ObroVik.AddIns.Common.XL;
using ObroVik.AddIns.Common.Windows;
using DevExpress.XtraBars;
using ObroVik.AddIns.Templates;
using ObroVik.AddIns.ofSimpleNotes.Properties;
using ObroVik.AddIns.Common;

#endregion

namespace ObroVik.AddIns.ofSimpleNotes
{
    internal static class Utils
    {
        /// <summary>
        /// Reads the host's Version property through a late-bound reflection call, so the same code
        /// works for any of the four host objects. Returns an empty string when no host is set.
        /// </summary>
        internal static string Version
        {
            get
            {
                if (!object.Equals(AddinModule.CurrentInstance.OutlookApp, null))
                {
                    return Convert.ToString(AddinModule.CurrentInstance.OutlookApp.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, AddinModule.CurrentInstance.OutlookApp, new object[] { }));
                }
                else if (!object.Equals(AddinModule.CurrentInstance.ExcelApp, null))
                {
                    return Convert.ToString(AddinModule.CurrentInstance.ExcelApp.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, AddinModule.CurrentInstance.ExcelApp, new object[] { }));
                }
                else if (!object.Equals(AddinModule.CurrentInstance.WordApp, null))
                {
                    return Convert.ToString(AddinModule.CurrentInstance.WordApp.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, AddinModule.CurrentInstance.WordApp, new object[] { }));
                }
                else if (!object.Equals(AddinModule.CurrentInstance.PowerPointApp, null))
                {
                    return Convert.ToString(AddinModule.CurrentInstance.PowerPointApp.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, AddinModule.CurrentInstance.PowerPointApp, new object[] { }));
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Keeps the major number before the first dot, so "16.0" becomes "16". Enum.Parse accepts
        /// numeric strings, and IsDefined falls back to the enum's zero value when the number has
        /// no named member. The part of the member name after its first underscore is kept, or the
        /// result is empty when there is no underscore. "EXCEL" in that part is then replaced with
        /// the host's name.
        /// </summary>
        internal static string VersionName()
        {
            string vrs = Version;
            vrs = vrs.Substring(0, vrs.IndexOf("."));

            ExcelVersion xlv = new ExcelVersion();
            Type enumType = xlv.GetType();
            xlv = (ExcelVersion)Enum.Parse(enumType, vrs);
            if (!Enum.IsDefined(enumType, xlv))
                xlv = new ExcelVersion();

            string std = xlv.ToString();
            string versionName = string.Empty;
            int uscore = std.IndexOf("_");
            if (uscore >= 0)
                versionName = std.Substring(uscore + 1);

            if (!object.Equals(AddinModule.CurrentInstance.OutlookApp, null))
            {
                versionName = versionName.Replace("EXCEL", "OUTLOOK");
            }
            else if (!object.Equals(AddinModule.CurrentInstance.ExcelApp, null))
            {
            }
            else if (!object.Equals(AddinModule.CurrentInstance.WordApp, null))
            {
                versionName = versionName.Replace("EXCEL", "WORD");
            }
            else if (!object.Equals(AddinModule.CurrentInstance.PowerPointApp, null))
            {
                versionName = versionName.Replace("EXCEL", "POWERPOINT");
            }

            return versionName;
        }

        /// <summary>
        /// The host's own Name, one space, then VersionName, or an empty string when no host is
        /// set.
        /// </summary>
        internal static string ProductName
        {
            get {
                if (!object.Equals(AddinModule.CurrentInstance.OutlookApp, null))
                {
                    return AddinModule.CurrentInstance.OutlookApp.Name + " " + VersionName();
                }
                else if (!object.Equals(AddinModule.CurrentInstance.ExcelApp, null))
                {
                    return AddinModule.CurrentInstance.ExcelApp.Name + " " + VersionName();
                }
                else if (!object.Equals(AddinModule.CurrentInstance.WordApp, null))
                {
                    return AddinModule.CurrentInstance.WordApp.Name + " " + VersionName();
                }
                else if (!object.Equals(AddinModule.CurrentInstance.PowerPointApp, null))
                {
                    return AddinModule.CurrentInstance.PowerPointApp.Name + " " + VersionName();
                }
                else return string.Empty;
            }
        }

        /// <summary>
        /// Gives "MUI Pack " only when the UI language differs from the install language, and an
        /// empty string otherwise. The trailing space matters because the body template in
        /// GenerateSupportMail puts "Locale" right after it, giving "MUI Pack Locale - ...".
        /// </summary>
        internal static string getLanguageID()
        {
            string mui = string.Empty;
            if (!object.Equals(AddinModule.CurrentInstance.OutlookApp, null))
            {
                mui = AddinModule.CurrentInstance.OutlookApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI) == AddinModule.CurrentInstance.OutlookApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDInstall) ? string.Empty : "MUI Pack ";
            }
            else if (!object.Equals(AddinModule.CurrentInstance.ExcelApp, null))
            {
                mui = AddinModule.CurrentInstance.ExcelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI) == AddinModule.CurrentInstance.ExcelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDInstall) ? string.Empty : "MUI Pack ";
            }
            else if (!object.Equals(AddinModule.CurrentInstance.WordApp, null))
            {
                mui = AddinModule.CurrentInstance.WordApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI) == AddinModule.CurrentInstance.WordApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDInstall) ? string.Empty : "MUI Pack ";

            }
            else if (!object.Equals(AddinModule.CurrentInstance.PowerPointApp, null))
            {
                mui = AddinModule.CurrentInstance.PowerPointApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI) == AddinModule.CurrentInstance.PowerPointApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDInstall) ? string.Empty : "MUI Pack ";
            }
            return mui;
        }

        /// <summary>
        /// The UI language ID is a Windows LCID, and CultureInfo turns it into an English display
        /// name, so 1033 gives "English (United States)".
        /// </summary>
        internal static string GetCulture()
        {
            CultureInfo culture = null;
            if (!object.Equals(AddinModule.CurrentInstance.OutlookApp, null))
            {
                culture = new CultureInfo(AddinModule.CurrentInstance.OutlookApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
            }
            else if (!object.Equals(AddinModule.CurrentInstance.ExcelApp, null))
            {
                culture = new CultureInfo(AddinModule.CurrentInstance.ExcelApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
            }
            else if (!object.Equals(AddinModule.CurrentInstance.WordApp, null))
            {
                culture = new CultureInfo(AddinModule.CurrentInstance.WordApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
            }
            else if (!object.Equals(AddinModule.CurrentInstance.PowerPointApp, null))
            {
                culture = new CultureInfo(AddinModule.CurrentInstance.PowerPointApp.LanguageSettings.get_LanguageID(Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI));
            }
            return culture.EnglishName;
        }

        /// <summary>
        /// Reg is fixed to true, so the version always carries the "R" suffix. The subject reads
        /// "&lt;product&gt; version &lt;assembly&gt;R/&lt;host version&gt;". The body lists the
        /// product and its version, the host name with " 64-bit" when IntPtr is 8 bytes (a 64-bit
        /// process), the host version, an empty slot, the language pack note and UI locale, then
        /// the OS version and the user's default locale. EscapeUriString percent-encodes the spaces
        /// and line breaks so they survive inside the mailto URI.
        /// </summary>
        internal static string GenerateSupportMail()
        {
            string result = string.Empty;
            Assembly ourAssembly = Assembly.GetExecutingAssembly();
            string sInternalVersion = ourAssembly.GetName().Version.ToString();
            bool Reg = true;
            result = string.Format(Consts.SupportEmailRequestURI,
                Consts.SupportMailAddress,
                Uri.EscapeUriString(
                    string.Format("{0} version {1}/{2}",
                    Consts.ProductName,
                    sInternalVersion + Consts.RegSuffixes[Reg],
                    Utils.Version)),
                Uri.EscapeUriString(
                string.Format("\n{0} ({1})\n{2}{3} ({4}) {5}, {6}Locale - {7}\n{8}, User locale - {9}",
                    Consts.ProductName,
                    sInternalVersion + Consts.RegSuffixes[Reg],
                    Utils.ProductName,
                    IntPtr.Size == 8 ? " 64-bit" : String.Empty,
                    Utils.Version,
                    string.Empty,
                    Utils.getLanguageID(),
                    Utils.GetCulture(),
                    Environment.OSVersion.VersionString,
                    new CultureInfo(adxWindows.GetUserDefaultLCID()).EnglishName)));
            return result;
        }

        /// <summary>
        /// Prints all four version parts in the form Major.Minor.Build.Revision, for example
        /// 1.2.3.4.
        /// </summary>
        internal static string GetAppVersion()
        {
            Assembly ourAssembly = Assembly.GetExecutingAssembly();
            Version ourVersion = ourAssembly.GetName().Version;
            string sVersionToShow = string.Format("{0}.{1}.{2}.{3}",
                ourVersion.Major, ourVersion.Minor, ourVersion.Build, ourVersion.Revision);
            return sVersionToShow;
        }

        internal static DialogResult ShowAboutForm(BarItemVisibility Support)
        {
            DialogResult result;
            // A " (name)" suffix is added to the title only when ProductCollection_Name is
            // non-empty. Only the help file's name is kept and joined to the add-in's directory.
            RegistratorInfo info = new RegistratorInfo(
                                          @"Ixnenex.com Note and Do for Microsoft Office" + (Consts.ProductCollection_Name.Length > 0 ? " (" + Consts.ProductCollection_Name + ")" : ""),
                                          GenerateSupportMail(),
                                          Consts.ProductHomePage,
                                          Consts.ProductBuyPage,
                                          GetAppVersion(),
                                          Path.Combine(adxUtils.GetAppDirectory(), Path.GetFileName(Consts.ProductHelpFile)));
            aboutForm aboutWindow = new aboutForm(info);
            // The Support button's own handler is detached and replaced by one that closes the
            // dialog and hands the mailto URI to the shell.
            aboutWindow.btnSupport.ItemClick -= aboutWindow.btnSupport_ItemClick;
            aboutWindow.btnSupport.ItemClick += delegate(object sender, ItemClickEventArgs args)
            {
                aboutWindow.Close();
                WinAPI.ShellOpen(info.SupportMailAddress);
            };
            aboutWindow.CenterPanel.BackgroundImage = Resources.AbountBackgroundImage;
            result = aboutWindow.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after its result has been read.
            aboutWindow.Dispose();
            return result;
        }

        internal static string ConvertToHtmlFragment(string fragment)
        {
            string html = string.Empty;
            // An empty fragment still produces the full document, with nothing between the markers
            // and equal start and end offsets.
            if (fragment != string.Empty)
            {
                // The text is kept as it is: the clipboard writes HTML as UTF-8, so the offsets
                // below count UTF-8 bytes.
                html = fragment;
            }
            string sourceUrl = "http://www.notes-vendor.example/";
            // Each offset is padded to eight characters by {n,8}, so the header length is the same
            // whatever the numbers are, up to eight digits. That is why it can be measured once
            // with zeros and then reused.
            const string Header = "Version:1.0\r\n" +
                                  "StartHTML:{0,8}\r\n" +
                                  "EndHTML:{1,8}\r\n" +
                                  "StartFragment:{2,8}\r\n" +
                                  "EndFragment:{3,8}\r\n" +
                                  "StartSelection:{2,8}\r\n" +
                                  "EndSelection:{3,8}\r\n" +
                                  "SourceURL:{4}\r\n";
            // The header's length is 157 characters plus the source URL's length. It is plain
            // ASCII, so characters equal bytes and this is the byte offset where the HTML starts.
            // The trailing null argument is ignored.
            int offset = string.Format(Header, 0, 0, 0, 0, sourceUrl, null).Length;
            string htmlFragment = string.Format("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\" />" +
                                                "<HTML><HEAD></HEAD><BODY><!--StartFragment-->{0}<!--EndFragment--></BODY></HTML>", html);
            // The fragment starts right after its start marker.
            int startSelection = offset + htmlFragment.IndexOf("<!--StartFragment-->") + "<!--StartFragment-->".Length;
            // The end offset counts UTF-8 bytes rather than characters, so a fragment "é" moves
            // the end 2 past the start.
            int endSelection = startSelection + Encoding.UTF8.GetByteCount(html);
            // StartHTML is the header length because the HTML follows the header at once. EndHTML
            // adds the UTF-8 byte length of the whole HTML, and the selection lines repeat the
            // fragment offsets through {2} and {3}.
            return string.Format(Header + "{5}", offset, offset + Encoding.UTF8.GetByteCount(htmlFragment), startSelection, endSelection, sourceUrl, htmlFragment);
        }

    }
}
