/*
 * Shows one month of calorie records in listView and opens an editing dialog for a chosen day. On
 * first load it takes mainWind.today as the reference date rp. That path and the date tracker both
 * reload mainWind.CalorieArray for rp's month through mainWind.cLog. They then fill each record's
 * BMR and maintenance figures from that date's average weight and, where the target applies, its
 * diet calorie goal. mainWind must be assigned before the control loads and before Closing, which
 * stores the comment column width in the profile.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid3.xaml の相互作用ロジック
    /// </summary>
    public partial class TabGrid3 : UserControl
    {
        public MainWindow mainWind;             //Closingで参照するので、呼ぶ側で代入しておく。
        /// <summary>
        /// Set on first load so later Loaded events do not reset the date chosen in the tracker.
        /// </summary>
        public bool initial = false;
        /// <summary>
        /// Last list height mode applied, 0 stretched and 1 fixed at 780; since it starts at 0,
        /// nothing changes until the control first reaches 780 pixels.
        /// </summary>
        int lvWidthFlag;

        DateTime rp = DateTime.Now;
        //--------------------------------

        //初期化処理
        public TabGrid3()
        {
            InitializeComponent();
        }

        private void Grid_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (mainWind == null) return;

            if(initial==false)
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
            GetMonthData();

            //ArratyListをListViewに設定する。
            listView.DataContext = mainWind.CalorieArray;

            gridViewColum12.Width = mainWind.profile.ReadInt("パーソナル", "カロリコメント幅","250");

            // Rows are taken to run one per day from the first of the month, so day 15 selects
            // index 14.
            int nRec = rp.Day-1;
            CalorieClass ccr = mainWind.CalorieArray[nRec];
            listView.ScrollIntoView(ccr);
            listView.SelectedIndex = nRec;

            listView.Items.Refresh();
        }

        private void tracker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            rp = tracker.rp;
            GetMonthData();
            listView.Items.Refresh();
        }

        //指定月分データを取り出す。
        private void GetMonthData()
        {
            mainWind.cLog.GetMonthData(0,rp, ref mainWind.CalorieArray);

            CalorieCulateClass cclass = new CalorieCulateClass(mainWind.profile);
            TargetClass tclass = new TargetClass(mainWind.profile);

            foreach (CalorieClass cr in mainWind.CalorieArray)
            {
                // The weight for the record's date drives both BMR and maintenance calories;
                // maintenance also depends on the holiday flag.
                double weight = mainWind.wLog.GetRec(cr.date).average;
                cr._BMR = cclass.GetBMR(weight);
                cr._Maintain = cclass.GetMaintain(weight, cr.holiday);
                // The target figure is set only for dates that pass DateCheck.
                if (tclass.DateCheck(cr.date)) cr._TgetCal = (int)tclass.DietCal;
            }
        }

        private void Grid_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            // At 780 pixels or more the list is held at 780 and top aligned, below that it
            // stretches; lvWidthFlag stops the same settings being reapplied on every resize.
            if (this.ActualHeight >= 780 )
            {
                if (lvWidthFlag == 1) return;
                lvWidthFlag = 1;
                listView.Height = 780;
                listView.VerticalAlignment = VerticalAlignment.Top;
            }
            else
            {
                if (lvWidthFlag == 0) return;
                lvWidthFlag = 0;
                listView.Height = Double.NaN;
                listView.VerticalAlignment = VerticalAlignment.Stretch;
            }
        }

        //鉛筆ボタンで「入力ダイアログの起動」
        private void button99_Click(object sender, RoutedEventArgs e)
        {
            int Nsel = listView.SelectedIndex;
            if (Nsel < 0) return;

            DataEntry(Nsel);
        }

        //マウスダブルクリックで「入力ダイアログの起動」
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int Nsel = ((ListView)sender).SelectedIndex;
            if (Nsel < 0) return;

            ListView lv = (ListView)sender;
            // Opens the dialog only when the double click lands on the selected row's container,
            // so clicks elsewhere in the list are ignored.
            UIElement visibleUIelement = (UIElement)lv.ItemContainerGenerator.ContainerFromItem(lv.SelectedItem);
            if (visibleUIelement == null) return;

            if (visibleUIelement.InputHitTest(e.GetPosition(visibleUIelement)) == null) return;

            DataEntry(Nsel);
        }

        //データ入力画面の呼び出し
        private void DataEntry(int nSel)
        {
            // Rows past the loaded array, or rows whose button is hidden, beep instead of opening
            // the dialog.
            if (nSel >= mainWind.CalorieArray.Count)
            {
                errBeep();
                return;
            }
            if (mainWind.CalorieArray[nSel].IsBtn == Visibility.Hidden)
            {
                errBeep();
                return;
            }

            TabGrid3_1_カロリー記入 winDlg = new TabGrid3_1_カロリー記入();

            winDlg.Owner = mainWind;

            winDlg.rec = mainWind.CalorieArray[nSel];

            // Only a confirmed dialog writes back; Refresh runs last so the month is reloaded from
            // the log after saving and the figures are recomputed.
            if (winDlg.ShowDialog() == true)
            {
                mainWind.CalorieArray[nSel] = winDlg.rec;
                mainWind.cLog.SetRec(winDlg.rec);
                mainWind.cLog.Save("");
                listView.Items.Refresh();

                mainWind.DataUpdate();
                Refresh();
            }
        }

        //マウスイベントで、ListViewの行を選択する
        void LvMouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering a row selects it by finding the index of its container; leaving clears the
            // selection.
            ListViewItem item = e.Source as ListViewItem;
            if (item == null) return;

            CalorieClass cr = item.Content as CalorieClass;
            if (cr == null) return;
            int i;
            for (i = 0; i < listView.Items.Count; i++)
            {
                ListViewItem item1 = (ListViewItem)listView.ItemContainerGenerator.ContainerFromIndex(i);
                if (item == item1)
                {
                    listView.SelectedIndex = i;
                    return;
                }
            }
        }

        void LvMouseLeave(object sender, MouseEventArgs e)
        {
            listView.SelectedIndex = -1;
        }

        //終了処理
        public void Closing()
        {
            if (mainWind == null) return;

            mainWind.profile.WriteInt("パーソナル", "カロリコメント幅", (int)gridViewColum12.Width);
        }

        //誤操作警告
        private void errBeep()
        {
            // Two short 1080 Hz beeps mark a rejected edit request.
            Console.Beep(1080, 100);
            Console.Beep(1080, 100);
        }
    }//End Of class

}//End Of Namespace
