/*
 * Builds a one-month check sheet: a 31-row list of dates with coloured weekday names, the sub-item
 * column header and ten goal lines read from the profile. DataSet does all the filling and needs
 * mainWind set first. It runs from Loaded when the window is shown, and TagGrid6_1 also calls it
 * directly while only borrowing canvas1 for printing. Row selection is cancelled as soon as it
 * happens, so the list acts as a printed form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ウエイト日誌
{
    /// <summary>
    /// TagGrid6_2.xaml の相互作用ロジック
    /// </summary>
    public partial class TagGrid6_2 : Window
    {
        public MainWindow mainWind;
        public DateTime day;
        private List<lvdata> ldata;

        /// <summary>
        /// One row of the sheet; a row with an empty date is padding and shows no check numbers.
        /// </summary>
        public class lvdata
        {
            public string date { get => _date; set => _date = value; }
            public string checkNo
            {
                get
                {
                    if (_date == "") return "";
                    else return "1234567890";
                }
            }
            /// <summary>
            /// Saturday (DayOfWeek 6) is blue and Sunday (0) salmon; padded rows keep week 1 and so
            /// draw black.
            /// </summary>
            public System.Windows.Media.Brush weekcolor
            {
                get
                {
                    if (week == 6) return System.Windows.Media.Brushes.Blue;
                    if (week == 0) return System.Windows.Media.Brushes.Salmon;
                    return System.Windows.Media.Brushes.Black;
                }
            }
            private string _date = "";
            public int week = 1;
        }

        public TagGrid6_2()
        {
            InitializeComponent();
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            DataSet(day);
        }

        //初期化
        public void DataSet(DateTime dt)
        {
            // Counting starts at the first day of the month, whatever the day of dt.
            DateTime dt1 = new DateTime(dt.Year, dt.Month, 1);
            int daysInMonth = DateTime.DaysInMonth(dt1.Year, dt1.Month);

            lable1.Content = dt.ToString("yyyy年MM月");

            //サブ項目
            gridViewColum7.Header = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");

            ldata = new List<lvdata>();

            //日付
            for (int i = 0; i < 31; i++)
            {
                lvdata dat = new lvdata();
                if (i < daysInMonth)
                {
                    // ddd gives the abbreviated weekday name of the current culture.
                    dat.date = dt1.ToString("MM/dd(ddd)");
                    dat.week = (int)dt1.DayOfWeek;
                    dt1 = dt1.AddDays(1);
                }
                ldata.Add(dat);
            }

            listView.DataContext = ldata;
            listView.UnselectAll();
            listView.Items.Refresh();

            //努力目標
            textBlock01.Text = "1." + mainWind.profile.ReadString("パーソナル", "努力目標1", "バランスの取れた食事");
            textBlock02.Text = "2." + mainWind.profile.ReadString("パーソナル", "努力目標2", "間食しない");
            textBlock03.Text = "3." + mainWind.profile.ReadString("パーソナル", "努力目標3", "ゆっくり食事をする");
            textBlock04.Text = "4." + mainWind.profile.ReadString("パーソナル", "努力目標4", "21時以降食事をしない");
            textBlock05.Text = "5." + mainWind.profile.ReadString("パーソナル", "努力目標5", "規則正しい生活");
            textBlock06.Text = "6." + mainWind.profile.ReadString("パーソナル", "努力目標6", "ストレスをためない");
            textBlock07.Text = "7." + mainWind.profile.ReadString("パーソナル", "努力目標7", "十分な睡眠");
            textBlock08.Text = "8." + mainWind.profile.ReadString("パーソナル", "努力目標8", "適度な運動");
            textBlock09.Text = "9." + mainWind.profile.ReadString("パーソナル", "努力目標9", "お通じ");
            // Goal 10 defaults to an empty string, so unless it is set it prints as just "10.".
            textBlock10.Text = "10." + mainWind.profile.ReadString("パーソナル", "努力目標10", "");
        }

        //選択時に非選択
        private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            listView.UnselectAll();
        }
    }
}
