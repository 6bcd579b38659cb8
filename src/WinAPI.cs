using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.AddIns.ofSimpleNotes.Domain;

namespace ObroVik.AddIns.ofSimpleNotes
{
    /// <summary>
    /// Win32 helpers and the add-in's own window messages. Off Windows the calls that need the
    /// Windows API fall back to what WinForms offers or do nothing.
    /// </summary>
    internal static class WinAPI
    {
        // WM_USER (0x0400) based ids sent through AddinModule.SendMessage.
        internal const int REFRESHONENOTE = 0x0400 + 0x101;
        internal const int REMOVEONENOTE = 0x0400 + 0x102;

        private const int EM_SETPARAFORMAT = 0x0447;
        private const uint PFM_LINESPACING = 0x100;
        private const uint OBJID_NATIVEOM = 0xFFFFFFF0;

        private static bool IsWindows { get { return Environment.OSVersion.Platform == PlatformID.Win32NT; } }

        [StructLayout(LayoutKind.Explicit, Size = 188)]
        private struct PARAFORMAT2
        {
            [FieldOffset(0)] public int cbSize;
            [FieldOffset(4)] public uint dwMask;
            [FieldOffset(164)] public int dyLineSpacing;
            [FieldOffset(170)] public byte bLineSpacingRule;
        }

        private struct ICONINFO
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref PARAFORMAT2 lParam);
        [DllImport("user32.dll")]
        private static extern bool GetIconInfo(IntPtr hIcon, ref ICONINFO info);
        [DllImport("user32.dll")]
        private static extern IntPtr CreateIconIndirect(ref ICONINFO info);
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr after, string className, string title);
        [DllImport("oleacc.dll")]
        private static extern int AccessibleObjectFromWindow(IntPtr hwnd, uint id, ref Guid iid, [MarshalAs(UnmanagedType.IDispatch)] out object obj);
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr ILCreateFromPathW(string path);
        [DllImport("shell32.dll")]
        private static extern void ILFree(IntPtr pidl);
        [DllImport("shell32.dll")]
        private static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint count, IntPtr[] items, uint flags);

        /// <summary>
        /// Resets the paragraphs to single line spacing (RichEdit EM_SETPARAFORMAT); Mono's
        /// RichTextBox has no line spacing, so there it is left as is.
        /// </summary>
        internal static void SetLineSpacing(RichTextBox box)
        {
            if (!IsWindows) return;
            PARAFORMAT2 format = new PARAFORMAT2();
            format.cbSize = Marshal.SizeOf(typeof(PARAFORMAT2));
            format.dwMask = PFM_LINESPACING;
            SendMessage(box.Handle, EM_SETPARAFORMAT, IntPtr.Zero, ref format);
        }

        /// <summary>
        /// A cursor showing the bitmap with its hot spot at (hotX, hotY). Mono cannot make colour
        /// cursors, so there a copy of the default cursor is returned.
        /// </summary>
        internal static Cursor CreateCursor(Bitmap bmp, int hotX, int hotY)
        {
            if (!IsWindows) return new Cursor(Cursors.Default.Handle);
            IntPtr icon = bmp.GetHicon();
            ICONINFO info = new ICONINFO();
            GetIconInfo(icon, ref info);
            info.fIcon = false;
            info.xHotspot = hotX;
            info.yHotspot = hotY;
            Cursor cursor = new Cursor(CreateIconIndirect(ref info));
            DeleteObject(info.hbmMask);
            DeleteObject(info.hbmColor);
            DestroyIcon(icon);
            return cursor;
        }

        /// <summary>
        /// Opens a file or URL with its default handler; off Windows through xdg-open.
        /// </summary>
        internal static void ShellOpen(string target)
        {
            if (IsWindows) { Process.Start(target); return; }
            try { Process.Start("xdg-open", "\"" + target + "\""); }
            catch (System.ComponentModel.Win32Exception) { }
        }

        /// <summary>
        /// Opens the folder with the files selected; off Windows the folder is opened by xdg-open.
        /// </summary>
        internal static void OpenFolderAndSelectFiles(string folder, string[] files)
        {
            if (!IsWindows)
            {
                ShellOpen(folder);
                return;
            }
            IntPtr folderItem = ILCreateFromPathW(folder);
            IntPtr[] items = Array.ConvertAll(files, ILCreateFromPathW);
            SHOpenFolderAndSelectItems(folderItem, (uint)items.Length, items, 0);
            foreach (IntPtr item in items) ILFree(item);
            ILFree(folderItem);
        }

        internal static void RefreshOneNoteExcelWindows(Note note)
        {
            CallOtherExcelInstances(module => Invoke(module, "RefreshOneNote", note.ID, false, true));
        }

        internal static void RemoveOneNoteExcelWindows(int noteID)
        {
            CallOtherExcelInstances(module => Invoke(module, "RemoveOneNote", noteID, false, true));
        }

        internal static void RefreshAllNotesExcelWindows()
        {
            CallOtherExcelInstances(module => Invoke(module, "RefreshAllNotes", false, true));
        }

        private static object Invoke(object target, string method, params object[] args)
        {
            return target.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, target, args);
        }

        private static object Get(object target, string property)
        {
            return target.GetType().InvokeMember(property, BindingFlags.GetProperty, null, target, null);
        }

        /// <summary>
        /// Excel processes other than this one are not seen by GetActiveObject; each is reached
        /// through its workbook window (XLMAIN/XLDESK/EXCEL7) and asked for this add-in's module.
        /// </summary>
        private static void CallOtherExcelInstances(Action<object> call)
        {
            if (!IsWindows) return;
            int self = Process.GetCurrentProcess().Id;
            Guid iidDispatch = new Guid("00020400-0000-0000-C000-000000000046");
            foreach (Process process in Process.GetProcessesByName("EXCEL"))
            {
                if (process.Id == self) continue;
                IntPtr desk = FindWindowEx(process.MainWindowHandle, IntPtr.Zero, "XLDESK", null);
                IntPtr window = FindWindowEx(desk, IntPtr.Zero, "EXCEL7", null);
                object excelWindow;
                if (window == IntPtr.Zero || AccessibleObjectFromWindow(window, OBJID_NATIVEOM, ref iidDispatch, out excelWindow) != 0) continue;
                try
                {
                    object addIns = Get(Get(excelWindow, "Application"), "COMAddIns");
                    object module = Get(Invoke(addIns, "Item", "ofSimpleNotes.AddinModule"), "Object");
                    if (module != null) call(module);
                }
                catch (Exception) { }
            }
        }
    }
}
