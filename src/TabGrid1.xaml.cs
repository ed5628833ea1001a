/*
 * Shows one month of weight records in a list, one row per day, for the month that holds rp. On
 * the first Loaded event with mainWind set, it takes the main window's date, hands it to tracker
 * and fills the list through Refresh. After that, each ValueChanged from tracker moves rp and
 * refreshes the list again. A double-click on a row, or that row's pencil button, opens the entry
 * dialog for that day; OK stores and saves the record, then asks the main window to update.
 * Closing writes the comment column width back to the profile.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid1.xaml の相互作用ロジック: the month's weights, one row a day.
    /// </summary>
    public partial class TabGrid1 : UserControl
    {
        public MainWindow mainWind;             //Closingで参照するので、呼ぶ側で代入しておく。
        public bool initial = false;

        /// <summary>
        /// The date whose month is listed and whose day is selected.
        /// </summary>
        DateTime rp = DateTime.Now;

        public TabGrid1()
        {
            InitializeComponent();
        }

        private void Grid_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (mainWind == null) return;

            if (initial == false)
            {
                initial = true;
                rp = mainWind.today;
                tracker.SetDate(rp);

                Refresh();
            }
        }

        //全表示の再描画
        public void Refresh()
        {
            mainWind.wLog.GetMonthData(0, rp, ref mainWind.WeightArray);
            listView.DataContext = mainWind.WeightArray;

            gridViewColum7.Header = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");
            gridViewColum10.Width = mainWind.profile.ReadInt("パーソナル", "体重コメント幅", "250");

            // Rows count from 0, so the 15th of the month is row 14.
            int nRec = rp.Day - 1;
            listView.ScrollIntoView(mainWind.WeightArray[nRec]);
            listView.SelectedIndex = nRec;

            listView.Items.Refresh();
        }

        private void tracker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            rp = tracker.rp;
            Refresh();
        }

        //鉛筆ボタンで「入力ダイアログの起動」
        private void button99_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is its row's record, and its place in WeightArray is the
            // row number; IndexOf gives -1 when the record is not there.
            DataEntry(mainWind.WeightArray.IndexOf((WeightClass)((Button)sender).DataContext));
        }

        //マウスダブルクリックで「入力ダイアログの起動」
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double-click on a row opens the dialog, not one on the header or scroll bar.
            if (ItemsControl.ContainerFromElement(listView, e.OriginalSource as DependencyObject) is not ListViewItem item) return;

            DataEntry(listView.ItemContainerGenerator.IndexFromContainer(item));
        }

        //データ入力画面の呼び出し
        private void DataEntry(int nSel)
        {
            // A -1 from either caller, meaning no record or no row was found, opens nothing.
            if (nSel < 0) return;
            // Future days have no button and are not editable.
            if (mainWind.WeightArray[nSel].IsBtn == Visibility.Hidden)
            {
                Win32Class.errBeep();
                return;
            }

            TabGrid1_1_体重記入 winDlg = new TabGrid1_1_体重記入();
            winDlg.Owner = mainWind;
            winDlg.rec = mainWind.WeightArray[nSel];

            if (winDlg.ShowDialog() == true)
            {
                // The record is stored and written out before DataUpdate runs.
                mainWind.wLog.SetRec(winDlg.rec);
                mainWind.wLog.Save("");

                mainWind.DataUpdate();
            }
        }

        //終了処理
        public void Closing()
        {
            if (mainWind == null) return;

            // Stored as a whole number under the same keys that Refresh reads the width from.
            mainWind.profile.WriteInt("パーソナル", "体重コメント幅", (int)gridViewColum10.Width);
        }
    }
}
