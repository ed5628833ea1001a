/*
 * Saves and restores a window's position and state through the Win32 GetWindowPlacement and
 * SetWindowPlacement calls, carrying the placement as text of nine comma-separated integers.
 * SaveWindowPlacement and SetWindowPlacement keep that text in the WindowPlacement property for
 * the main window. The variants ending in 1 take any Window and pass the text to and from the
 * caller instead. RECT and POINT are laid out sequentially as plain integers to match the native
 * structures, and errBeep plays two short tones.
 */
using System;

using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace ウエイト日誌
{
    /// <summary>
    /// Sequential layout keeps Left, Top, Right and Bottom in this order, as native code reads
    /// them.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class Win32Class
    {
        [DllImport("user32.dll", EntryPoint = "SetWindowPlacement")]
        static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll", EntryPoint = "GetWindowPlacement")]
        static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// The Win32 show-command values for a normal window and a minimized window.
        /// </summary>
        const int SW_SHOWNORMAL = 1;
        const int SW_SHOWMINIMIZED = 2;



        /// <summary>
        /// フォーム位置情報の復元
        /// </summary>
        /// <param name="mainWnd"></param>
        public static void SetWindowPlacement(MainWindow mainWnd)
        {
            // Field order: showCmd, minimized X and Y, maximized X and Y, then the normal
            // rectangle's Left, Top, Right and Bottom.
            string[] strs = App.Property.GetString("WindowPlacement").Split(',');
            // With fewer than nine fields, as when the property is empty, the window stays where
            // it is.
            if (strs.Length < 9) return;

            WINDOWPLACEMENT wp = new();

            try
            {
                // The structure's size goes into length, which the Win32 call requires.
                wp.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                wp.flags = 0;
                wp.showCmd = int.Parse(strs[0]);
                wp.minPosition.X = int.Parse(strs[1]);
                wp.minPosition.Y = int.Parse(strs[2]);
                wp.maxPosition.X = int.Parse(strs[3]);
                wp.maxPosition.Y = int.Parse(strs[4]);
                wp.normalPosition.Left = int.Parse(strs[5]);
                wp.normalPosition.Top = int.Parse(strs[6]);
                wp.normalPosition.Right = int.Parse(strs[7]);
                wp.normalPosition.Bottom = int.Parse(strs[8]);
            }
            catch
            {
                // Any field that is not an integer abandons the restore.
                return;
            }

            // A window saved while minimized reopens in its normal state.
            wp.showCmd = wp.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : wp.showCmd;
            _ = SetWindowPlacement(new WindowInteropHelper(mainWnd).Handle, ref wp);
        }


        /// <summary>
        /// ウインドウ位置情報を保存する
        /// </summary>
        public static void SaveWindowPlacement(MainWindow mainWnd)
        {
            WINDOWPLACEMENT wp;
            wp = new();
            _ = GetWindowPlacement(new WindowInteropHelper(mainWnd).Handle, out wp);

            // Builds the same nine-field order that SetWindowPlacement parses back.
            string str = wp.showCmd.ToString() + ","
                + wp.minPosition.X.ToString() + "," + wp.minPosition.Y.ToString() + ","
                + wp.maxPosition.X.ToString() + "," + wp.maxPosition.Y.ToString() + ","
                + wp.normalPosition.Left.ToString() + "," + wp.normalPosition.Top.ToString() + ","
                + wp.normalPosition.Right.ToString() + "," + wp.normalPosition.Bottom.ToString();

            App.Property.Set("WindowPlacement", str);
            // The property file is written at once.
            App.Property.Save();
        }

        /// <summary>
        /// フォーム位置情報の復元
        /// </summary>
        public static void SetWindowPlacement1(Window mainWnd, string str)
        {
            // Parses the same way as SetWindowPlacement, but the text comes from the caller and
            // the target can be any Window.
            string[] strs = str.Split(',');
            if (strs.Length < 9) return;

            WINDOWPLACEMENT wp = new();

            try
            {
                wp.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                wp.flags = 0;
                wp.showCmd = int.Parse(strs[0]);
                wp.minPosition.X = int.Parse(strs[1]);
                wp.minPosition.Y = int.Parse(strs[2]);
                wp.maxPosition.X = int.Parse(strs[3]);
                wp.maxPosition.Y = int.Parse(strs[4]);
                wp.normalPosition.Left = int.Parse(strs[5]);
                wp.normalPosition.Top = int.Parse(strs[6]);
                wp.normalPosition.Right = int.Parse(strs[7]);
                wp.normalPosition.Bottom = int.Parse(strs[8]);
            }
            catch
            {
                return;
            }

            wp.showCmd = wp.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : wp.showCmd;
            _ = SetWindowPlacement(new WindowInteropHelper(mainWnd).Handle, ref wp);
        }

        /// <summary>
        /// ウインドウ位置情報を文字列で返す
        /// </summary>
        public static string SaveWindowPlacement1(Window mainWnd)
        {
            WINDOWPLACEMENT wp;
            wp = new();
            _ = GetWindowPlacement(new WindowInteropHelper(mainWnd).Handle, out wp);

            string str = wp.showCmd.ToString() + ","
                + wp.minPosition.X.ToString() + "," + wp.minPosition.Y.ToString() + ","
                + wp.maxPosition.X.ToString() + "," + wp.maxPosition.Y.ToString() + ","
                + wp.normalPosition.Left.ToString() + "," + wp.normalPosition.Top.ToString() + ","
                + wp.normalPosition.Right.ToString() + "," + wp.normalPosition.Bottom.ToString();

            // The caller stores this text and later passes it back to SetWindowPlacement1.
            return str;
        }

        /// <summary>
        /// エラービープ
        /// </summary>
        public static void errBeep()
        {
            // Two 100 ms tones at 1080 Hz; each call blocks until its tone ends.
            Console.Beep(1080, 100);
            Console.Beep(1080, 100);
        }
    }
}
