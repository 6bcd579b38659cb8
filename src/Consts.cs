/*
 * Keeps the add-in's fixed strings, file names, image-list indices, sizes and colors in one static
 * class that the rest of the program reads. Most members are compile-time constants. The pane and
 * note sizes, button metrics and colors are mutable static fields.
 * InitialzieSizeConstantsAccordingWithDpi rescales only the pane minimum and the two note sizes,
 * and it does so once, so code that reads them before that call sees their 96-DPI values.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace ObroVik.AddIns.ofSimpleNotes
{
    class Consts
    {
        public const string NotesFileName = "notes.xml";

        public const string TextPaneCaption = "Note&Do for Microsoft Office";
        public const string TextAddNewNote = "Double click or drag data here to add a new note";
        /// <summary>
        /// Format string: {0} takes TextTooltipPin or TextTooltipUnPin and {1} an application name,
        /// giving for example "Click here to pin this note to Excel".
        /// </summary>
        public const string TextTooltipOffButtons = "Click here to {0} {1}";
        public const string TextTooltipPin = "pin this note to";
        public const string TextTooltipUnPin = "unpin this note from";

        public const string TextConfirmationClearAllNotes = "Are you sure you want to delete all notes?";
        public const string TextConfirmationUnpinAllNotes = "Are you sure you want to unpin all notes from this application?";
        public const string TextConfirmationRemoveNote = "Are you sure you want to delete this note?";
        public const string TextConfirmationUnpinNoteApplication = "Are you sure you want to unpin this note from the current application?";
        /// <summary>
        /// This text and TextConfirmationDragPane are identical, so a caller can show the same
        /// warning for both actions.
        /// </summary>
        public const string TextConfirmationRegularizeNote = "The notes will be arranged automatically and the current order will be changed.";
        public const string TextConfirmationDragPane = "The notes will be arranged automatically and the current order will be changed.";

        public const string OfficeSkinBlueName = "Ixnenex_Blue1";
        public const string OfficeSkinBlackName = "Ixnenex_Black1";
        public const string OfficeSkinSilverName = "Ixnenex_Gray1";

        public const int NotesZeroIndex = 0;
        /// <summary>
        /// The largest value an int can hold, 2147483647.
        /// </summary>
        public const int MaxNoteID = int.MaxValue;

        /// <summary>
        /// Plain pixel width that the DPI method below does not rescale.
        /// </summary>
        public const int StandardScrollBarWidth = 17;

        public const int PrintTextRectangleIndent = 5;

        /// <summary>
        /// Each application has two image indices, and its disabled index is always the enabled
        /// index plus one: Excel 8/9, Outlook 10/11, PowerPoint 12/13, Word 14/15.
        /// </summary>
        public const int ExcelImageIndex = 8;
        public const int ExcelDisabledImageIndex = 9;
        public const int WordImageIndex = 14;
        public const int WordDisabledImageIndex = 15;
        public const int PowerPointImageIndex = 12;
        public const int PowerPointDisabledImageIndex = 13;
        public const int OutlookImageIndex = 10;
        public const int OutlookDisabledImageIndex = 11;

        /// <summary>
        /// The state flag and the two empty strings are compile-time constants, so any test on them
        /// is decided at build time.
        /// </summary>
        public const bool ProductCollection_State = false;
        public const string ProductCollection_StateSuffixName = "";
        public const string ProductCollection_Name = "";
        public const string ProductKeyPrefix = "TLSNO";
        public const string msgErrorProtectedSheet = "";

        public const string ProductName = "Note and Do for Microsoft Office";
        public const string ProductHomePage = "http://www.notes-vendor.example/office-notes-todo-addin/index.php";
        public const string ProductBuyPage = "http://www.notes-vendor.example//index.php";
        public const string ProductUnInstall = "";
        public const string SupportMailAddress = "support@notes-vendor.example";
        /// <summary>
        /// Mailto template: {0} is the recipient, {1} the subject and {2} the body.
        /// Utils.GenerateSupportMail fills it and URI-escapes the subject and body.
        /// </summary>
        public const string SupportEmailRequestURI = "mailto:{0}?subject={1}&body={2}";
        public const string ProductUninstallCode = "{5B0F8B1F-5F67-445B-9763-D1A121C7F6E0}";
        public const string ProtKey = @"Add-in Express\Note and Do for Office";

        public const string ProductLicense = @"license.rtf";
        public const string ProductHelpFile = "help.chm";

        public const string msgNonActivated = " - NonActivated";
        public const string msgExpired = "trial expired.";
        public const string msgLastDay = "Today is the last day!";
        /// <summary>
        /// {0} is a day count. The other messages in this group are fixed text, except
        /// msgEvaluation, whose {0} takes a product name.
        /// </summary>
        public const string msgHaveDays = "You have {0} day(s) left.";
        public const string msgEvaluation = "This is the evaluation version of {0}.";

        public const string msgInstall = "To uninstall the add-in:";

        public const string trialVersionMessage = "Fully functional trial version: {0} days left";

        public static readonly Dictionary<bool, string> RegSuffixes = new Dictionary<bool, string>() { { false, "T" }, { true, "R" } };
        /// <summary>
        /// These are static fields rather than const so the DPI method can overwrite them once at
        /// run time.
        /// </summary>
        public static int PaneMinimumWidth = 315;
        public static int PaneMinimumHeight = 200;

        /// <summary>
        /// Size is a struct, so the DPI method replaces the whole value with a new Size instead of
        /// changing Width and Height in place.
        /// </summary>
        public static Size NoteDefaultSize = new Size(150, 85);
        public static Size NoteMinimumSize = new Size(130, 50);

        /// <summary>
        /// Base pixel values. The DPI method does not rescale them, and EditHostsForm scales
        /// ButtonsIndent itself through GetSizeFromDpiInt.
        /// </summary>
        public static int ButtonsIndent = 5;

        public static int CloseButtonSize = 18;
        public static int SizeButtonSize = 15;

        public static Color NoteTextColor = System.Drawing.Color.FromArgb(0x41, 0x1E, 0);

        public static Color BlueThemeTextColor = System.Drawing.Color.FromArgb(0x1E, 0x39, 0x5B);
        public static Color SilverThemeTextColor = System.Drawing.Color.FromArgb(0x3B, 0x3B, 0x3B);
        public static Color BlackThemeTextColor = System.Drawing.Color.White;
        public static Color PaneBackgroundColor = System.Drawing.Color.FromArgb(0xF0, 0xF0, 0xE0);

        public static Color ContextMenuDefaultTextColor = System.Drawing.Color.Black;
        public static Color ContextMenuDisabledTextColor = System.Drawing.Color.FromArgb(111, 111, 111);

        internal static string msgAdxThreadError = "   The add-in cannot load one of its dlls. \n" +
                                                   "   Please close Outlook and try to reinstall the add-in. \n\n" +
                                                   "   If this does not help, please contact us at: support@notes-vendor.example";

        /// <summary>
        /// Static, so one flag is shared by every pane in the process. Once it is set, later calls
        /// return without rescaling.
        /// </summary>
        private static bool _sizeConstantsScaledToDpi;

        /// <summary>
        /// Scales the sizes in place. Only the first call scales them, so the panes created later
        /// do not multiply them again. Example: 315 at 120 DPI gives 315 * 1.25, which is about 394.
        /// </summary>
        public static void InitialzieSizeConstantsAccordingWithDpi(Graphics graphics)
        {
            if (_sizeConstantsScaledToDpi) return;
            _sizeConstantsScaledToDpi = true;
            // 96 DPI is the baseline, so the factor is 1 at 96 DPI. Width and height use separate
            // X and Y factors.
            float multHX = graphics.DpiX / 96;
            float multHY = graphics.DpiY / 96;
            PaneMinimumWidth = Convert.ToInt32(PaneMinimumWidth * multHX);
            PaneMinimumHeight = Convert.ToInt32(PaneMinimumHeight * multHY);

            // Convert.ToInt32 rounds halves to even: 150x85 at 144 DPI gives 225 and 127.5, and
            // the 127.5 becomes 128.
            int NoteDefaultSizeWidth = Convert.ToInt32(NoteDefaultSize.Width * multHX);
            int NoteDefaultSizeHeight = Convert.ToInt32(NoteDefaultSize.Height * multHY);
            NoteDefaultSize = new Size(NoteDefaultSizeWidth, NoteDefaultSizeHeight);

            // At 120 DPI the 130x50 minimum becomes 162.5 and 62.5, which round to even as 162x62.
            int NoteMinimumSizeWidth = Convert.ToInt32(NoteMinimumSize.Width * multHX);
            int NoteMinimumSizeHeight = Convert.ToInt32(NoteMinimumSize.Height * multHY);
            NoteMinimumSize = new Size(NoteMinimumSizeWidth, NoteMinimumSizeHeight);
        }
    }
}
