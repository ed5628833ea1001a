/*
 * Handles app startup. Application_Startup first looks for another running copy of the same
 * executable; if one exists, it brings that copy's window forward and shuts this one down.
 * Otherwise it registers code-page encodings and makes sure the document folder under My Documents
 * exists. It then loads the static Property settings from that folder and copies METs.txt and
 * SPEED.txt there from the program folder when they are missing. The Win32 imports restore and
 * focus the earlier window, and the dispatcher handler reports any unhandled exception and then
 * closes the app.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.IO;
using System.Text;

namespace ウエイト日誌
{
	/// <summary>
	/// App.xaml の相互作用ロジック
	/// </summary>
	public partial class App : System.Windows.Application
	{
        public static readonly PropertyClass Property = new PropertyClass();
        public static readonly string DocumentName = "体重データ";
        public static string DocumentPath { set; get; }
        private void Application_Startup(object sender, StartupEventArgs e)
		{
            //実行中の同じアプリケーションのプロセスを取得
            Process prevPs = GetPreviousProcess();
            if (prevPs != null)
            {
                //そのウィンドウを起動
                WakeupWindow(prevPs.MainWindowHandle);

                //アプリケーションを終了
                this.Shutdown();
                // The return is needed because Shutdown only requests the exit; without it the
                // rest of startup would still run in this second copy.
                return;
            }
            // Registers the code-page provider so that Encoding.GetEncoding("Shift_JIS"), which
            // the CSV logs use, resolves on .NET Core and later.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            DocumentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DocumentName);
			if (!File.Exists(DocumentPath))
			{
				Directory.CreateDirectory(DocumentPath);
            }
            // Load is given the folder path. When it returns -1, each key below gets a fixed
            // starting value before a single Save: the first user is named and the other four are
            // blank.
            if(Property.Load(DocumentPath) == -1)
            {
                Property.Defualt("User1", "ユーザー1");
                Property.Defualt("User2", "");
                Property.Defualt("User3", "");
                Property.Defualt("User4", "");
                Property.Defualt("User5", "");
                Property.Defualt("currentUser", "0");
                Property.Defualt("WindowPlacement", "");
                Property.Defualt("CMPage", "0");
                Property.Defualt("Site", "0");
                Property.Defualt("infoRead", "");
                Property.Save("");
            }
            // The first command-line argument is the executable's path, so appPath is the folder
            // the bundled METs.txt and SPEED.txt are copied from.
            string appPath = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
            string file1 = Path.Combine(DocumentPath, "METs.txt");
            if(File.Exists(file1) == false)
            {
                string file2 = Path.Combine(appPath, "METs.txt");
                // An existing copy is never overwritten, and a failed copy, such as one with a
                // missing source, is swallowed so startup continues without the file.
                try
                {
                    File.Copy(file2, file1);
                }
                catch (Exception) { }
            }
            file1 = Path.Combine(DocumentPath, "SPEED.txt");
            if(File.Exists(file1) == false)
            {
                string file2 = Path.Combine(appPath, "SPEED.txt");
                try
                {
                    File.Copy(file2, file1);
                }
                catch(Exception) { }
            }
        }

        /// <summary>
        /// 実行中の同じアプリケーションのプロセスを取得する
        /// </summary>
        public static Process GetPreviousProcess()
        {
            //実行中の同じアプリケーションのプロセスを取得
            Process mainPs = Process.GetCurrentProcess();
            foreach (Process p in Process.GetProcessesByName(mainPs.ProcessName))
            {
                // Skips this process itself; the full-path check below keeps a same-named program
                // run from another folder from counting as a duplicate.
                if(p.Id != mainPs.Id)
                {
                    //同じファイル名を持つか調べる
                    if (string.Compare
                        (p.MainModule.FileName, mainPs.MainModule.FileName, true)
                        == 0)
                    {
                        //取得できた時
                        return p;
                    }
                }
            }
            //取得できない時はnullを返す
            return null;
        }

        /// <summary>
        /// 指定されたハンドルのウィンドウを起動する
        /// </summary>
        public static void WakeupWindow(IntPtr hWnd)
        {
            //IsIconicでウィンドウが最小化されているか調べる
            if (IsIconic(hWnd))
            {
                //最小化されている時は、元に戻す
                ShowWindowAsync(hWnd, SW_RESTORE);
            }

            //ウィンドウを最前面に表示する
            SetForegroundWindow(hWnd);
        }
        /// <summary>
        /// Win32 show command that restores a minimized window to its former size and position.
        /// </summary>
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>未処理の例外の発生したとき</summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            _ = MessageBox.Show("回復不可能なエラーが発生しました\n製造元に連絡ください。\n" +
                            e.Exception.Message, "System", MessageBoxButton.OK, MessageBoxImage.Error);
            // Marking the exception handled stops WPF's default crash, and Shutdown then ends the
            // app once the message box is closed.
            e.Handled = true;
            Shutdown();
        }
    }
}
