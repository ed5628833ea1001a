/*
 * Fills one printable page of weight history: a 31-row list taken from recArray starting at index
 * top, a month title, ten goal lines, and two graphs drawn by canvas1 and canvas2. The caller must
 * set mainWind, recArray, day1, day2 and endRp before calling DataSet. DataSet reads the graph
 * settings from the profile, passes recArray, topRp and endRp to both canvases and then calls
 * their Display. recList is the list bound to listView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ウエイト日誌
{
    /// <summary>
    /// タググリッド６＿５.xaml の相互作用ロジック
    /// </summary>
    public partial class TagGrid6_5 : Window
    {
        public MainWindow mainWind;     //管理クラス
        public List<WeightClass> recArray;       //体重情報配列
        /// <summary>
        /// Rebuilt by each DataSet call and holds 31 entries once filled.
        /// </summary>
        public List<WeightClass> recList;        //表示用体重情報配列

        public DateTime day1;   //開始日
        public DateTime day2;   //終了日
        public int topRp;       //リストの先頭
        public int endRp;       //リストの末尾

        public TagGrid6_5()
        {
            InitializeComponent();
            recList = new List<WeightClass>();
        }

        public void DataSet(int top)
        {
            //項目
            if(mainWind.profile.ReadBool("体重グラフ","体重平均", true) == true)
            {
                label1.Content = "体重(平均)";
            }
            else
            {
                label1.Content = "体重";
            }

            // The sub-item name labels both the sub graph and column 7, and is read from the same
            // profile key.
            label2.Content = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");

            topRp = top;

            //サブ項目
            gridViewColum7.Header = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");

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
            textBlock10.Text = "10." + mainWind.profile.ReadString("パーソナル", "努力目標10", "");

            //リストビューの用紙表示
            DateTime day100 = DateTime.Today;
            DateTime day200 = DateTime.Today;
            // One empty record is shared by every padded row.
            WeightClass rec0 = new WeightClass();
            recList.Clear();
            for (int i = 0; i < 31; i++)
            {
                // Rows before the start or past the end of recArray, or past endRp, are padded;
                // e.g. with top 380 and endRp 399, rows 0 to 19 are real and 20 to 30 are blank.
                if (top + i < 0 || top + i >= recArray.Count)
                {
                    recList.Add(rec0);
                    continue;
                }
                if (top + i > endRp)
                {
                    recList.Add(rec0);
                    continue;
                }
                WeightClass rec1 = recArray[top + i];
                // day100 is taken only from row 0, so when row 0 is padding it keeps today's date.
                if (i == 0)
                {
                    day100 = rec1.date2;
                }
                day200 = rec1.date2;
                recList.Add(rec1);
            }

            listView.DataContext = recList;
            listView.Items.Refresh();

            // The title shows one month when the first and last real rows fall in the same month,
            // and a range otherwise; e.g. rows from January 20 to February 19 of 2024 give
            // 2024年01月～2024年02月.
            if (day100.Year == day200.Year && day100.Month == day200.Month)
            {
                lable1.Content = day100.ToString("yyyy年MM月");
            }
            else
            {
                lable1.Content = day100.ToString("yyyy年MM月～") + day200.ToString("yyyy年MM月");
            }

            //グラフ表示
            canvas1.mainWind = mainWind;

            // Both graphs are laid out for 31 days to match the 31 list rows, whatever the number
            // of real records.
            canvas1.n日数 = 31;
            canvas1.n縦数 = mainWind.profile.ReadInt("体重グラフ", "体重幅", "1");

            canvas1.体重位置 = mainWind.profile.ReadInt("体重グラフ", "体重位置", "1");
            canvas1.脂肪位置 = mainWind.profile.ReadInt("体重グラフ", "脂肪位置", "50");
            canvas1.脂肪倍率 = mainWind.profile.ReadInt("体重グラフ", "脂肪幅", "4");

            canvas1.switch0 = mainWind.profile.ReadBool("体重グラフ", "体重平均", true);
            canvas1.switch1 = mainWind.profile.ReadBool("体重グラフ", "体脂肪率", true);
            canvas1.switch2 = mainWind.profile.ReadBool("体重グラフ", "体重移動平均", true);
            canvas1.switch3 = mainWind.profile.ReadBool("体重グラフ", "体脂肪移動平均", true);
            canvas1.switch4 = mainWind.profile.ReadBool("体重グラフ", "BMI", true);

            canvas1.recArray = recArray;
            // canvas1 and canvas2 get the same topRp and endRp as the list, so the graphs cover
            // the same records as the rows.
            canvas1.topRp = topRp;
            canvas1.endRp = endRp;

            canvas1.Display();

            //サブ
            canvas2.mainWind = mainWind;
            canvas2.recArray = recArray;
            canvas2.topRp = topRp;
            canvas2.endRp = endRp;

            canvas2.n日数 = 31;
            canvas2.n縦数 = mainWind.profile.ReadInt("体重グラフ", "サブ幅", "4");

            canvas2.サブ位置 = mainWind.profile.ReadInt("体重グラフ", "サブ位置", "50");

            canvas2.switch2 = mainWind.profile.ReadBool("体重グラフ", "サブ移動平均", true);

            canvas2.Display();
        }
    }
}
