/*
 * Shows two charts (canvas1 and canvas2) of records fetched from mainWind.wLog, with their
 * settings kept in mainWind.profile under "体重グラフ". Reset runs once from Loaded: it reads every
 * setting, refills recArray, sets dayTracker's range and draws both charts. Chart and Chart2 copy
 * the current control state into their canvas and call Display. Each handler writes its changed
 * setting back to the profile and then redraws the chart or charts it affects. mainWind must be
 * assigned before Loaded fires, or nothing is initialized.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid2.xaml の相互作用ロジック
    /// </summary>
    public partial class TabGrid2 : UserControl
    {
        /// <summary>
        /// Loaded, DayTracker_ValueChanged and Closing check this for null, but the other handlers
        /// dereference it directly.
        /// </summary>
        public MainWindow mainWind;

        /// <summary>
        /// Set when Reset first runs, so later Loaded events do not reload settings or records.
        /// </summary>
        public bool initial;

        /// <summary>
        /// One list shared by reference with dayTracker, canvas1 and canvas2; GetAllRec refills it
        /// through ref.
        /// </summary>
        List<WeightClass> recArray = new List<WeightClass>();

        bool weightMode = true;

        /// <summary>
        /// The slider handlers nudge these offsets and persist them; each is clamped to its own
        /// range (0..300, 10..140, 0..280).
        /// </summary>
        int 体重位置;
        int 脂肪位置;
        int サブ位置;

        public TabGrid2()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (mainWind == null) return;

            if (canvas4 == null) return;
            // With zero height, initialization is skipped and initial stays false, so a later
            // Loaded event can retry it.
            if (canvas4.ActualHeight == 0) return;

            if (initial == false)
            {
                initial = true;

               Reset();
            }
        }

        //-------------------------------------------------
        // 再描画

        public void Reset()
        {
            // ReadInt takes its default as a string, while ReadBool takes a bool.
            vScale1.Value = mainWind.profile.ReadInt("体重グラフ", "体重幅", "1");
            dayTracker.week = mainWind.profile.ReadInt("体重グラフ", "週幅", "1");
            体重位置 = mainWind.profile.ReadInt("体重グラフ", "体重位置", "1");

            checkBox1.IsChecked = mainWind.profile.ReadBool("体重グラフ", "体脂肪率", true);
            vScale2.Value = mainWind.profile.ReadInt("体重グラフ", "脂肪幅", "4");
            脂肪位置 = mainWind.profile.ReadInt("体重グラフ", "脂肪位置", "50");

            サブ位置 = mainWind.profile.ReadInt("体重グラフ", "サブ位置", "50");

            vScale4.Value = mainWind.profile.ReadInt("体重グラフ", "サブ幅", "4");



            weightMode = mainWind.profile.ReadBool("体重グラフ", "体重平均", true);

            checkBox2.IsChecked = mainWind.profile.ReadBool("体重グラフ", "体重移動平均", false);
            checkBox3.IsChecked = mainWind.profile.ReadBool("体重グラフ", "体脂肪移動平均", false);
            checkBox4.IsChecked = mainWind.profile.ReadBool("体重グラフ", "BMI", true);
            checkBox10.IsChecked = mainWind.profile.ReadBool("体重グラフ", "サブ移動平均", true);

            mainWind.wLog.GetAllRec(ref recArray);
            dayTracker.recMode = 0;
            dayTracker.wArry = recArray;
            dayTracker.recMin = 0;
            dayTracker.recMax = recArray.Count;
            // This starts the visible window at the last week*7 records. For example, 100 records
            // and week 2 give rp = 100 - 14 = 86.
            dayTracker.rp = recArray.Count - dayTracker.week * 7;

            // Sets vScale2's visibility before the charts read the checkboxes.
            FatScale();
            Chart();
            Chart2();

        }

        //-------------------------------------------------
        // 再描画

        public void Refresh()
        {
            // Only canvas1 is redrawn here, and dayTracker's recMax and rp are left as they were.
            mainWind.wLog.GetAllRec(ref recArray);

            Chart();
        }

        //-------------------------------------------------
        // チャート

        void Chart()
        {
            canvas1.mainWind = mainWind;

            canvas1.n日数 = dayTracker.week * 7;

            canvas1.n縦数 = (int)vScale1.Value;

            canvas1.体重位置 = 体重位置;
            canvas1.脂肪位置 = 脂肪位置;
            canvas1.脂肪倍率 = (int)vScale2.Value;

            canvas1.switch0 = weightMode;
            canvas1.switch1 = (bool)checkBox1.IsChecked;
            canvas1.switch2 = (bool)checkBox2.IsChecked;
            canvas1.switch3 = (bool)checkBox3.IsChecked;
            canvas1.switch4 = (bool)checkBox4.IsChecked;

            canvas1.recArray = recArray;

            canvas1.topRp = dayTracker.rp;
            // canvas1 gets Count as its end, while Chart2 passes Count - 1 to canvas2.
            canvas1.endRp = recArray.Count;

            canvas1.Display();

        }

        private void DayTracker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (mainWind == null) return;
            mainWind.profile.WriteInt("体重グラフ", "週幅", dayTracker.week);

            Chart();

            Chart2();
        }


        private void UserControl_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            Chart();
            Chart2();
        }

        private void VScale1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // A NewValue of 0 stores the current scale width. A positive or negative value instead
            // moves 体重位置 up or down.
            if (e.NewValue == 0)
            {
                mainWind.profile.WriteInt("体重グラフ", "体重幅", (int)vScale1.Value);
            }
            else if (e.NewValue > 0)
            {
                // The step is 2 when canvas1.補助線 is false and 1 otherwise. For example, 50 becomes
                // 52 without 補助線 and 51 with it, capped at 300.
                if (canvas1.補助線 == false) 体重位置 += 1;
                体重位置 += 1;
                if (体重位置 > 300) 体重位置 = 300;
                mainWind.profile.WriteInt("体重グラフ", "体重位置", 体重位置);
            }
            else
            {
                if (canvas1.補助線 == false) 体重位置 -= 1;
                体重位置 -= 1;
                if (体重位置 < 0) 体重位置 = 0;
                mainWind.profile.WriteInt("体重グラフ", "体重位置", 体重位置);
            }

            Chart();
        }

        private void VScale2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // This follows the same pattern as VScale1, but for 脂肪位置, clamped to 10..140 and
            // stepped by canvas1.補助線.
            if (e.NewValue == 0)
            {
                mainWind.profile.WriteInt("体重グラフ", "脂肪幅", (int)vScale2.Value);
            }
            else if (e.NewValue > 0)
            {
                if (canvas1.補助線 == false) 脂肪位置 += 1;
                脂肪位置 += 1;
                if (脂肪位置 > 140) 脂肪位置 = 140;
                mainWind.profile.WriteInt("体重グラフ", "脂肪位置", 脂肪位置);
            }
            else
            {
                if (canvas1.補助線 == false) 脂肪位置 -= 1;
                脂肪位置 -= 1;
                if (脂肪位置 < 10) 脂肪位置 = 10;
                mainWind.profile.WriteInt("体重グラフ", "脂肪位置", 脂肪位置);
            }

            Chart();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The label and the mode flip together. Reset restores weightMode but does not set
            // button3.Content.
            if (weightMode)
            {
                button3.Content = "体重(平均)";
                weightMode = false;
            }
            else
            {
                button3.Content = "体重";
                weightMode = true;
            }
            mainWind.profile.WriteBool("体重グラフ", "体重平均", weightMode);
            Chart();
        }

        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            // The fat checkbox also controls vScale2's visibility and canvas2.switch1, so all
            // three are refreshed.
            mainWind.profile.WriteBool("体重グラフ", "体脂肪率", checkBox1.IsChecked);
            FatScale();
            Chart();
            Chart2();
        }

        private void CheckBox_Click_2(object sender, RoutedEventArgs e)
        {
            mainWind.profile.WriteBool("体重グラフ", "体重移動平均", checkBox2.IsChecked);
            Chart();
        }

        private void CheckBox_Click_3(object sender, RoutedEventArgs e)
        {
            mainWind.profile.WriteBool("体重グラフ", "体脂肪移動平均", checkBox3.IsChecked);
            // checkBox3 also takes part in FatScale's test and in canvas2.switch1, so it triggers
            // the same full refresh as checkBox1.
            FatScale();
            Chart();
            Chart2();
        }

        private void CheckBox_Click_4(object sender, RoutedEventArgs e)
        {
            mainWind.profile.WriteBool("体重グラフ", "BMI", checkBox4.IsChecked);
            Chart();
        }

        private void CheckBox10_Click(object sender, RoutedEventArgs e)
        {
            mainWind.profile.WriteBool("体重グラフ", "サブ移動平均", checkBox10.IsChecked);
            Chart2();
        }

        void FatScale()
        {
            // The fat scale is hidden only when both checkBox1 and checkBox3 are unchecked.
            if (checkBox1.IsChecked == false && checkBox3.IsChecked == false)
            {
                vScale2.Visibility = Visibility.Hidden;
            }
            else
            {
                vScale2.Visibility = Visibility.Visible;
            }
        }


        //---------------------------------------------------------
        // チャート２

        void Chart2()
        {
            canvas2.mainWind = mainWind;

            canvas2.recArray = recArray;
            canvas2.switch1 = true;
            // This uses the same test as FatScale, so canvas2.switch1 is false exactly when
            // vScale2 is hidden.
            if (checkBox1.IsChecked == false && checkBox3.IsChecked == false)
            {
                canvas2.switch1 = false;
            }
            canvas2.switch2 = (bool)checkBox10.IsChecked;

            canvas2.topRp = dayTracker.rp;
            // canvas2's end index is one less than canvas1's endRp.
            canvas2.endRp = recArray.Count - 1;

            canvas2.n日数 = dayTracker.week * 7;

            canvas2.n縦数 = (int)vScale4.Value;

            canvas2.サブ位置 = サブ位置;

            canvas2.Display();

        }

        private void VScale4_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // This follows the same pattern as VScale1 and VScale2, but uses canvas2.補助線 and
            // clamps サブ位置 to 0..280.
            if (e.NewValue == 0)
            {
                mainWind.profile.WriteInt("体重グラフ", "サブ幅", (int)vScale4.Value);
            }
            else if (e.NewValue > 0)
            {
                if (canvas2.補助線 == false) サブ位置 += 1;

                サブ位置 += 1;
                if (サブ位置 > 280) サブ位置 = 280;
                mainWind.profile.WriteInt("体重グラフ", "サブ位置", サブ位置);
            }
            else
            {
                if (canvas2.補助線 == false) サブ位置 -= 1;

                サブ位置 -= 1;
                if (サブ位置 < 0) サブ位置 = 0;
                mainWind.profile.WriteInt("体重グラフ", "サブ位置", サブ位置);
            }

            Chart2();
        }

        public void Closing()
        {
            // The profile is saved only when mainWind has been set.
            if (mainWind == null) return;

            mainWind.profile.Save("");
        }



    }
}
