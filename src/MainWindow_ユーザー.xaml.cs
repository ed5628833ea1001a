/*
 * Lets the user choose whose data to open. The combo box lists users in the order given by
 * User.index. Whichever way the dialog closes, the selection is turned back into a user slot, made
 * current, and that user's profile is loaded into the owner window. A nested registration dialog
 * can add users; after an OK the settings are reread and the list rebuilt.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// MainWindow_ユーザー.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow_ユーザー : System.Windows.Window
    {
        public int currentUser = 0;
        public int mode = 0;
        private MainWindow mainWnd;

        public MainWindow_ユーザー()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            this.mainWnd = (MainWindow)this.Owner;
            this.listDataSet();
            this.comboBox1.SelectedIndex = this.mainWnd.User.nSel;

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            MainWindow_ユーザー登録 Window = new MainWindow_ユーザー登録();
            Window.Owner = this;
            bool? result = Window.ShowDialog();
            if (result == true)
            {
                if (this.mainWnd == null) return;
                this.mainWnd?.User.GetSetting();
                this.listDataSet();
                this.comboBox1.SelectedIndex = this.mainWnd.User.nSel;
            }
        }

        private void Window_Closed_1(object sender, EventArgs e)
        {
            int n;
            n = this.comboBox1.SelectedIndex;
            // Only five positions are accepted; -1 (nothing selected) or anything above 4 falls
            // back to the first entry.
            if (n < 0 || n > 4) n = 0;

            if(this.mainWnd == null) return;

            this.mainWnd.User.nSel = n;
            // index maps a list position to a user slot. For example, index {2, 0} lists
            // UserData[2] first, so position 0 selects slot 2.
            int ss = mainWnd.User.index[n];
            if (ss < 0) ss = 0; 
            this.mainWnd.User.SetCurrentUser(ss);
            this.mainWnd.User.ProfileLoad(this.mainWnd);
        }

        private int listDataSet()
        {
            int i;

            this.comboBox1.Items.Clear();
            if (this.mainWnd == null) return 0;
            for (i = 0; i < this.mainWnd.User.cnt; i++)
            {
                string str = this.mainWnd.User.UserData[this.mainWnd.User.index[i]];
                this.comboBox1.Items.Add(str);
            }
            return this.mainWnd.User.cnt;
        }
    }
}
