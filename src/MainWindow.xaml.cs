/*
 * Runs the main diary window. On load it hands itself to each tab grid, picks the active user
 * through UserChang and starts the information ticker in the background. UserChang loads today's
 * weight, calorie and food logs, resets tabs 2, 4 and 5, and refreshes tabs 1 to 5 through
 * DataUpdate. The settings dialog also triggers DataUpdate after an OK. The profile and logs are
 * public fields that the tab grids and dialogs reach through this window. On closing, tabs 1 to 3
 * and the window placement are saved first, then tab 6 and the profile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net.Http;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Holds the personal settings; the settings dialog reads and writes it through its owner,
        /// and it is saved when this window closes.
        /// </summary>
        public ProfileClass profile = new ProfileClass();
        /// <summary>
        /// Stays at the default DateTime until Window_Loaded_1 sets it, so the logs are only
        /// created after that point.
        /// </summary>
        public DateTime today = new DateTime();
        public UserClass User = new UserClass();
        public WeightLogClass wLog = new WeightLogClass();
        public CalorieLogClass cLog = new CalorieLogClass();
        public FoodLogClass fLog = new FoodLogClass();

        public List<WeightClass> WeightArray = new List<WeightClass>();
        public List<CalorieClass> CalorieArray = new List<CalorieClass>();

        public Win32Class win32 = new Win32Class();
        private bool tab3Refreshed = false;

        public MainWindow()
        {
            this.InitializeComponent();

            Cursor cursor_backup = this.Cursor;
            this.Cursor = System.Windows.Input.Cursors.Wait;

            // A culture whose calendar is not Gregorian would format and parse dates differently.
            // So a copy of the culture with a Gregorian calendar is installed on the UI thread.
            if (!(Thread.CurrentThread.CurrentCulture.Calendar is GregorianCalendar))
            {
                CultureInfo newCultureInfo = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                GregorianCalendar newGregorianCalendar = new GregorianCalendar();
                newGregorianCalendar.CalendarType = GregorianCalendarTypes.Localized;
                newCultureInfo.DateTimeFormat.Calendar = newGregorianCalendar;
                Thread.CurrentThread.CurrentCulture = newCultureInfo;
            }
            this.Cursor = cursor_backup;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized fires once the window handle exists but before the window is
            // shown, so the saved placement is applied before first display.
            Win32Class.SetWindowPlacement(this);
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            today = System.DateTime.Today;
            // The grids use this reference to reach the shared logs and profile, so it must be set
            // before UserChang refreshes them.
            tabGrid1.mainWind = this;
            this.tabGrid2.mainWind = this;
            this.tabGrid3.mainWind = this;
            this.tabGrid4.mainWind = this;
            this.tabGrid5.mainWind = this;
            this.tabGrid6.mainWind = this;

            User = new UserClass();
            // Startup path: with at most one user the profile loads directly; otherwise the user
            // dialog opens with button1 hidden.
            this.UserChang(0);
            this.InformationStart();
        }

        /// <summary>
        /// Reads the maker's information text (one item a line, the newest version number first)
        /// without holding up the window, then starts the ticker with its messages.
        /// </summary>
        private async void InformationStart()
        {
            InformationClass info = new InformationClass();
            try
            {
                using HttpClient client = new HttpClient();
                string text = await client.GetStringAsync("http://www.homepage.example/cm/info.txt");
                info.WebTxData = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // Split always returns at least one element, so index 0 exists even for an empty
                // response. A failed download or any exception from VersionCheck lands in the
                // catch.
                if (InformationClass.VersionCheck(info.WebTxData[0]))
                {
                    info.msg2 = "新しいバージョン (Ver." + info.WebTxData[0] + ") が公開されています";
                }
            }
            catch (Exception)
            {
                info.errLevel = 1;
                info.msg1 = "お知らせを取得できませんでした";
            }
            // The ticker starts in both the success and the failure case, showing whichever
            // messages were set.
            this.marquee.dataSet(info.msg1, info.msg2);
            this.marquee.start();
        }



        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            MainWindowセッティング Window = new MainWindowセッティング();
            Window.Owner = this;
            bool? result = Window.ShowDialog();
            if (result == true)
            {
                // Only an OK result refreshes the tabs; by then the dialog has already saved the
                // profile.
                this.DataUpdate();
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.UserChang(1);
        }

        /// <summary>
        /// Mode 2 reloads the profile silently and clears the title. Mode 0 with at most one user
        /// skips the dialog. Every other case opens the user dialog, whose close handler applies
        /// the chosen user. All paths then reload the three logs for today and refresh the tabs.
        /// </summary>
        private void UserChang(int mode)
        {
            if (mode == 2)
            {
                this.User.ProfileLoad(this);
                this.Title = "";
            }
            else if (mode == 0 && this.User.cnt <= 1)
            {
                this.User.ProfileLoad(this);
                this.Title = "ウエイト日誌";
            }
            else
            {
                MainWindow_ユーザー Window = new MainWindow_ユーザー();
                Window.mode = mode;
                if (mode == 0)
                {
                    Window.button1.Visibility = Visibility.Hidden;
                }
                Window.Owner = this;
                Window.ShowDialog();
                if (this.User.cnt <= 1)
                {
                    this.Title = "ウエイト日誌 ";
                }
                else
                {
                    this.Title = "ウエイト日誌 (" + this.User.UserData[this.User.currentUser] + " )";
                }
            }
            this.wLog.Create(this.today);
            this.wLog.Load("");
            this.cLog.Create(this.today);
            this.cLog.Load("");
            this.fLog.Create(this.today);
            this.fLog.Load("");
            this.tabGrid2.Reset();
            this.tabGrid4.Reset();
            this.tabGrid5.Reset();
            this.DataUpdate();
        }

        public void DataUpdate()
        {
            this.tabGrid1.Refresh();
            this.tabGrid2.Refresh();
            this.tabGrid3.Refresh();
            this.tabGrid4.Refresh();
            this.tabGrid5.Refresh();
        }
        private void Tab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tab 3 is refreshed only the first time it is selected; tab3Refreshed blocks repeats.
            // DataUpdate refreshes it again later.
            if (this.tab.SelectedIndex == 2 && this.tab3Refreshed == false)
            {
                this.tab3Refreshed = true;
                this.tabGrid3.Refresh();
            }
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            this.tabGrid6.Closed();
            this.profile.Save("");
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Closing runs before Closed, so the grids and the placement are saved while the
            // window still exists.
            this.tabGrid1.Closing();
            this.tabGrid2.Closing();
            this.tabGrid3.Closing();
            Win32Class.SaveWindowPlacement(this);
        }
    }
}
