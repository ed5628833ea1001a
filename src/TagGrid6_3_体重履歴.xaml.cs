/*
 * Lets the user pick a weight-history period on one of three tabs and opens TagGrid6_4 as a modal
 * print preview for it. Tab 0 is the last 30 days, tab 1 one month from monthSpin1, and tab 2 the
 * dates in dateSpin1 and dateSpin2. The selected tab is saved to 印刷/体重Tab when Closed is called
 * and restored on the first load.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// TagGrid6_3_体重履歴.xaml の相互作用ロジック
    /// </summary>
    public partial class TagGrid6_3_体重履歴 : UserControl
    {
        public MainWindow mainWind;     //管理クラス
        private bool initial = false;

        public TagGrid6_3_体重履歴()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree, so the initial flag
        /// limits setup to the first load. Nothing happens until mainWind is assigned, and a load
        /// before that does not set the flag.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainWind == null) return;
            if (initial == false)
            {
                initial = true;
                label1.Content = mainWind.today.AddDays(-30).ToString("yyyy年MM月dd日 ～ ") + mainWind.today.ToString("yyyy年MM月dd日");

                //コンボボックス
                monthSpin1.SetRange(mainWind.today, mainWind.today.AddYears(-10), mainWind.today);
                dateSpin1.SetRange(mainWind.today, mainWind.today.AddYears(-10), mainWind.today);
                dateSpin2.SetRange(mainWind.today, mainWind.today.AddYears(-10), mainWind.today);

                //前回のタブを先に表示
                tab1.SelectedIndex = mainWind.profile.ReadInt("印刷", "体重Tab", "0");
            }
        }

        //このコントロールが非表示される直前
        public void Closed() 
        {
            if (mainWind == null) return;
            //最後に選んだタブを保存
            mainWind.profile.WriteInt("印刷", "体重Tab", tab1.SelectedIndex);
        }

        private void button23_Click(object sender, RoutedEventArgs e)
        {
            //日付を指定
            int n = tab1.SelectedIndex;
            // Only tabs 0 to 2 have a period defined.
            if (0 > n || n> 2) return;

            TagGrid6_4 tag64 = new TagGrid6_4();
            tag64.Owner = mainWind;
            tag64.mainWind = mainWind;
            tag64.mode = n;
            
            if (n == 0)
            {       //最近１か月
                tag64.day1 = mainWind.today.AddDays(-30);
                tag64.day2 = mainWind.today;
            }
            else if (n == 1)
            {       //１月分
                tag64.day1 = new DateTime(monthSpin1.date.Year, monthSpin1.date.Month, 1);
                //当月なら今日まで
                int day;
                if(monthSpin1.date.Year == mainWind.today.Year && monthSpin1.date.Month == mainWind.today.Month)
                {
                    day = mainWind.today.Day;
                }
                else 
                { 
                    day = DateTime.DaysInMonth(monthSpin1.date.Year, monthSpin1.date.Month);
                }
                tag64.day2 = new DateTime(monthSpin1.date.Year, monthSpin1.date.Month, day);
            }
            else
            {       //指定期間
                tag64.day1 = dateSpin1.date;
                tag64.day2 = dateSpin2.date;
            }

            //履歴一覧
            tag64.ShowDialog();
        }
    }
}
