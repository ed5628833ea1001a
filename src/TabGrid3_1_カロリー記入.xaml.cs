/*
 * Edits one day's calorie record in `rec`, which the owner must assign before the window loads. On
 * load it fills the three meal lists (food1–food3) and the exercise list (exerc) from fLog slots
 * keyed by the record date and a time code. It also derives maintenance, target and basal calories
 * from the day's weight and the diet setting. Each list edit re-sums the lists into rec through
 * データ集計. 全体表示 redraws the summary labels and the two level bars, and balance works out a trial
 * plan from four text boxes. The OK button writes every list row back to fLog, computes rec.sub,
 * stores settings in the profile and closes with DialogResult true.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ウエイト日誌
{
    public partial class TabGrid3_1_カロリー記入 : Window
    {
        /// <summary>
        /// Day record shared with the owner. Its meal1–meal3 and exercise fields are overwritten by
        /// every データ集計 call, and rec.meal and rec.total are read only after such a call.
        /// </summary>
        public CalorieClass rec;
        CalorieCulateClass calcal;

        /// <summary>
        /// Diet calories subtracted from maintenance to get the target. It stays 0 when the
        /// target's DateCheck fails for this date, and 0 hides every target label.
        /// </summary>
        double 減量Cal;
        /// <summary>
        /// The day's average weight from wLog. A value of 0 makes 全体表示 blank the calorie labels and
        /// skip refreshing the cached figures below.
        /// </summary>
        double 体重;

        /// <summary>
        /// Basal, target and maintenance figures cached by 全体表示 and reused by the level logic and
        /// balance. They stay 0 until 全体表示 runs with a nonzero weight.
        /// </summary>
        Int32 c基礎;
        Int32 c目標;
        Int32 c生活;

        /// <summary>
        /// Comment suggestions, shared with the picker window in button20_Click.
        /// </summary>
        List<String> AutoCompleteData;
        List<String> 食品分類List;

        public TabGrid3_1_カロリー記入()
        {
            InitializeComponent();

        }
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The owner must be a MainWindow, because profile, logs and settings all come through
            // it.
            MainWindow mainWnd = (MainWindow)this.Owner;

            label1.Content = rec.date2.ToString("yyyy年MM月dd日(ddd)");
            checkBox1.IsChecked = rec.holiday;
            checkBox2.IsChecked = rec.skip;

            // For an empty record the skip checkbox takes the last saved default from the profile
            // instead of rec.skip.
            if (rec.IsEmpty == true)
            {
                checkBox2.IsChecked = mainWnd.profile.ReadBool("カロリ記入", "食計入力無効", false);
            }

            autoCompleteBox.Text = rec.Comment;

            AutoCompleteData = mainWnd.cLog.GetAutoComplete();
            autoCompleteBox.ItemsSource = AutoCompleteData;

            calcal = new CalorieCulateClass(mainWnd.profile);
            // GetAge runs with the record date before any BMR or maintenance value is requested
            // from calcal.
            calcal.GetAge(rec.date);

            WeightClass wRec = mainWnd.wLog.GetRec(rec.date);
            体重 = wRec.average;

            減量Cal = 0.0;
            TargetClass targetRec = new TargetClass(mainWnd.profile);
            if (targetRec.DateCheck(rec.date) == true)
            {
                減量Cal = targetRec.DietCal;
            }


            food1.MainWnd = mainWnd;
            food2.MainWnd = mainWnd;
            food3.MainWnd = mainWnd;
            exerc.MainWnd = mainWnd;

            // Reading and then writing the category array back stores the default list in the
            // profile the first time, so later runs can edit it there.
            string[] dat = mainWnd.profile.ReadStringArray("カロリ記入", "食品分類", "主食　,主菜　,副菜　,汁物　,乳製品,果物　,飲料　,菓子　,外食　,弁当類,酒類　,つまみ,その他");

            mainWnd.profile.WriteStringArray("カロリ記入", "食品分類", dat);

            食品分類List = new List<String>();

            for (int i = 0; i < dat.Length; i++)
            {
                食品分類List.Add(dat[i]);
            }

            food1.SetList1(食品分類List);
            food2.SetList1(食品分類List);
            food3.SetList1(食品分類List);

            FoodClass foodRec;
            // Slot layout is list offset plus row index: breakfast rows use 10–19, lunch 20–29,
            // dinner 30–39 and exercise 40–49. For example the third breakfast row (i = 2) is time
            // 12. Button_Click_1 writes back with the same offsets.
            for (int i = 0; i < 10; i++)
            {
                foodRec = mainWnd.fLog.Get(rec.date, i + 10);
                food1.SetData(i + 1, foodRec.name, foodRec.cal);

                foodRec = mainWnd.fLog.Get(rec.date, i + 20);
                food2.SetData(i + 1, foodRec.name, foodRec.cal);

                foodRec = mainWnd.fLog.Get(rec.date, i + 30);
                food3.SetData(i + 1, foodRec.name, foodRec.cal);

                foodRec = mainWnd.fLog.Get(rec.date, i + 40);
                exerc.SetData(i + 1, foodRec.name, foodRec.cal);
            }

            List<String> foodAc = mainWnd.fLog.GetAutoComplete();
            food1.SetList2(foodAc);
            food2.SetList2(foodAc);
            food3.SetList2(foodAc);

            exerc.weight = wRec.average;
            exerc.BMR = calcal.GetBMR(wRec.average);

            List<String> foodAc4 = mainWnd.fLog.GetAutoComplete4();
            exerc.SetList2(foodAc4);

            // 全体表示 runs only after the weight, diet value and lists are loaded, because it sums
            // the lists and fills c基礎, c目標 and c生活 from them.
            全体表示();

            autoCompleteBox.Focus();

            // The saved trial values are restored only when exactly four are stored. Otherwise the
            // boxes keep their XAML contents.
            String[] t試算 = mainWnd.profile.ReadStringArray("カロリ記入", "試算", "700,700,700,400");
            if (t試算.Length == 4)
            {
                textBox01.Text = t試算[0];
                textBox02.Text = t試算[1];
                textBox03.Text = t試算[2];
                textBox04.Text = t試算[3];
            }
            tab01.SelectedIndex = 1;
        }



        /// <summary>
        /// Copies all 40 rows back into fLog in the slot layout used on load, saves the log, then
        /// updates rec and the profile settings.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            String name;
            int cal;
            for (int i = 0; i < 10; i++)
            {
                food1.GetData(i + 1, out name, out cal);
                foodItemSet(i + 10, name, cal);
                food2.GetData(i + 1, out name, out cal);
                foodItemSet(i + 20, name, cal);
                food3.GetData(i + 1, out name, out cal);
                foodItemSet(i + 30, name, cal);
                exerc.GetData(i + 1, out name, out cal);
                foodItemSet(i + 40, name, cal);
            }
            ((MainWindow)this.Owner).fLog.Save("");

            rec.holiday = false;
            if (checkBox1.IsChecked == true) { rec.holiday = true; }

            rec.skip = false;
            if (checkBox2.IsChecked == true) { rec.skip = true; }

            // A zero total counts as no entry and gives sub 0. Otherwise sub is total minus the
            // target intake: maintenance 2000 with diet 500 gives 1500, so a total of 1800 gives
            // sub 300.
            if(rec.total == 0)
            {
                rec.sub = 0;
            }
            else
            {
                Int32 in一日 = calcal.GetMaintain(体重, rec.holiday) - (Int32)減量Cal;
                rec.sub = rec.total - in一日;
            }
            rec.Comment = autoCompleteBox.Text.Trim();

            String[] wk = new String[4];
            wk[0] = textBox01.Text;
            wk[1] = textBox02.Text;
            wk[2] = textBox03.Text;
            wk[3] = textBox04.Text;

            MainWindow mainWnd = (MainWindow)Owner;
            // The skip flag becomes the default for the next empty record, and the trial boxes are
            // saved as raw text.
            mainWnd.profile.WriteBool("カロリ記入", "食計入力無効", rec.skip);
            mainWnd.profile.WriteStringArray("カロリ記入", "試算", wk);

            this.DialogResult = true;
        }

        /// <summary>
        /// Builds a new entry for this dialog's date. The local `rec` shadows the field, which is
        /// why the date is read through this.rec.
        /// </summary>
        private void foodItemSet(int time, string name, int cal)
        {

            FoodClass rec = new FoodClass();
            rec.date = this.rec.date;

            rec.time = time;
            rec.name = name;
            rec.cal = cal;

            ((MainWindow)this.Owner).fLog.Set(rec);
        }

        private void button20_Click(object sender, RoutedEventArgs e)
        {
            Windowアイテム選択1 window = new Windowアイテム選択1();
            window.Owner = this;
            window.item = AutoCompleteData;
            // The comment box changes only when the picker returns true, but focus goes back to it
            // either way.
            if (window.ShowDialog() == true)
            {
                autoCompleteBox.Text = window.name;
            }
            autoCompleteBox.Focus();

        }

        /// <summary>
        /// Holiday changes the maintenance value from GetMaintain, so the whole summary is
        /// recomputed.
        /// </summary>
        private void checkBox1_Click(object sender, RoutedEventArgs e)
        {
            rec.holiday = false;
            if (checkBox1.IsChecked == true) { rec.holiday = true; }

            全体表示();
        }

        /// <summary>
        /// Skip only updates rec and does not affect the summary.
        /// </summary>
        private void checkBox2_Click(object sender, RoutedEventArgs e)
        {
            rec.skip = false;
            if (checkBox2.IsChecked == true) { rec.skip = true; }
        }

        /// <summary>
        /// Every value change re-sums the lists into rec and the tab headers, then saves fLog.
        /// </summary>
        private void food1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            データ集計();
            ((MainWindow)this.Owner).fLog.Save("");

        }

        private void exerc_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            データ集計();
            ((MainWindow)this.Owner).fLog.Save("");
        }

        /// <summary>
        /// Any tab switch re-sums the lists, and only the summary tab (index 1) is also redrawn.
        /// </summary>
        private void tab01_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            データ集計();
            if (tab01.SelectedIndex == 1)
            {
                全体表示();
            }
        }


        private void 全体表示()
        {
            if (体重 != 0.0)
            {
                c生活 = calcal.GetMaintain(体重, rec.holiday);
                label01.Content = c生活.ToString("(#,##0kcal) ");
                label04.Content = c生活.ToString(" (#,##0kcal)");

                c目標 = c生活 - (Int32)減量Cal;

                c基礎 = calcal.GetBMR(体重);
                label02.Content = c基礎.ToString("(#,##0kcal) ");

                // With a diet value, the target goes on the upper label pair when it is at or
                // above basal and on the lower pair otherwise. For example, maintenance 2000 minus
                // 500 gives 1500, and with basal 1400 it shows on label05/label06.
                if (減量Cal == 0.0)
                {
                    label03.Content = "◀ 生活消費･目標";
                    label05.Content = "";
                    label06.Content = "";
                    label07.Content = "";
                    label08.Content = "";
                }
                else
                {
                    label03.Content = "◀ 生活消費";
                    if (c目標 >= c基礎)
                    {
                        label05.Content = "◀ 目標";
                        label06.Content = c目標.ToString(" (#,##0kcal)");
                        label07.Content = "";
                        label08.Content = "";
                    }
                    else
                    {
                        label05.Content = "";
                        label06.Content = "";
                        label07.Content = "◀ 目標";
                        label08.Content = c目標.ToString(" (#,##0kcal)");
                    }
                }
            }
            else
            {
                label01.Content = "";
                label02.Content = "";
                label03.Content = "◀ 生活消費";
                label04.Content = "";
                label05.Content = "";
                label06.Content = "";
                label07.Content = "";
                label08.Content = "";
            }

            データ集計();
            label10.Content = rec.meal.ToString("食事カロリー #,##0kcal");
            // A shortfall shows only when the meal total is above 0 but below basal. For example,
            // basal 1400 and meal 1100 show 300kcal摂取不足.
            if (rec.meal < c基礎)
            {
                if (rec.meal == 0)
                {
                    label11.Content = "";
                }
                else
                {
                    label11.Content = (c基礎 - rec.meal).ToString("#,##0kcal摂取不足");
                }
            }
            else
            {
                label11.Content = "";
            }
            label12.Content = "総カロリー " + rec.total.ToString("#,##0kcal");
            if (rec.total < 0)
            {
                label12.Foreground = System.Windows.Media.Brushes.DarkGreen;
            }
            else
            {
                label12.Foreground = System.Windows.Media.Brushes.Black;
            }
            // A total equal to maintenance shows 生活消費まで 0kcal in blue.
            if (rec.total > c生活)
            {
                label13.Content = (rec.total - c生活).ToString("生活消費オーバー #,##0kcal");
                label13.Foreground = System.Windows.Media.Brushes.DarkOrange;
            }
            else
            {
                label13.Content = (c生活 - rec.total).ToString("生活消費まで #,##0kcal");
                label13.Foreground = System.Windows.Media.Brushes.Blue;
            }
            if (減量Cal == 0.0)
            {
                label14.Content = "";
            }
            else
            {
                if (rec.total > c目標)
                {
                    label14.Content = (rec.total - c目標).ToString("目標オーバー #,##0kcal");
                }
                else
                {
                    label14.Content = (c目標 - rec.total).ToString("目標まで #,##0kcal");
                }
            }

            // Meal level bands run 0–5: 0 means no meals, 2 is below basal, and 1 applies when it
            // is also under a positive target that is itself below basal. 4 is below maintenance,
            // and 3 applies when it is also under a positive target at or above basal. 5 is
            // maintenance or more. With basal 1400, target 1500, maintenance 2000 and meal 1450,
            // the level is 3.
            Int32 meal = 0;
            if (rec.meal <= 0)
            {
                meal = 0;
            }
            else if (rec.meal < c基礎)
            {
                meal = 2;
                if (c目標 > 0 && c目標 < c基礎 && rec.meal < c目標)
                {
                    meal = 1;
                }
            }
            else if (rec.meal < c生活)
            {
                meal = 4;
                if (c目標 > 0 && c目標 >= c基礎 && rec.meal < c目標)
                {
                    meal = 3;
                }
            }
            else
            {
                meal = 5;
            }

            Leve(0, meal);

            // The total uses the same bands doubled (0, 2, 4, 6, 8, 10) on the ten-cell bar,
            // leaving odd steps for the exercise adjustment below.
            Int32 total = 0;
            if (rec.total <= 0)
            {
                total = 0;
            }
            else if (rec.total < c基礎)
            {
                total = 4;
                if (c目標 > 0 && c目標 < c基礎 && rec.total < c目標)
                {
                    total = 2;
                }
            }
            else if (rec.total < c生活)
            {
                total = 8;
                if (c目標 > 0 && c目標 >= c基礎 && rec.total < c目標)
                {
                    total = 6;
                }
            }
            else
            {
                total = 10;
            }

            // When the total falls in the same band as the meals and there is exercise, it moves
            // one cell lower. For example, meal level 3 and total 6 with 200 kcal of exercise
            // gives 5.
            if (meal * 2 == total)
            {
                if (rec.exercise > 0)
                {
                    total--;
                }

            }

            Leve(1, total);
            balance();

        }

        /// <summary>
        /// Clears every cell of the chosen bar, then fills at most one. Mode 0 is the five-cell
        /// meal bar and any other mode is the ten-cell total bar, and an out-of-range lv leaves the
        /// bar empty.
        /// </summary>
        private void Leve(int mode, int lv)
        {
            if (mode == 0)
            {
                level11.Fill = Brushes.Transparent;
                level12.Fill = Brushes.Transparent;
                level13.Fill = Brushes.Transparent;
                level14.Fill = Brushes.Transparent;
                level15.Fill = Brushes.Transparent;

                if (lv == 0) return;
                if (lv == 1) level11.Fill = Brushes.LightBlue;
                if (lv == 2) level12.Fill = Brushes.LightBlue;
                if (lv == 3) level13.Fill = Brushes.LightBlue;
                if (lv == 4) level14.Fill = Brushes.LightBlue;
                if (lv == 5) level15.Fill = Brushes.LightBlue;
            }
            else
            {
                level21.Fill = Brushes.Transparent;
                level22.Fill = Brushes.Transparent;
                level23.Fill = Brushes.Transparent;
                level24.Fill = Brushes.Transparent;
                level25.Fill = Brushes.Transparent;
                level26.Fill = Brushes.Transparent;
                level27.Fill = Brushes.Transparent;
                level28.Fill = Brushes.Transparent;
                level29.Fill = Brushes.Transparent;
                level30.Fill = Brushes.Transparent;

                if (lv == 0) return;
                if (lv == 1) level21.Fill = Brushes.LightGreen;
                if (lv == 2) level22.Fill = Brushes.LightGreen;
                if (lv == 3) level23.Fill = Brushes.LightGreen;
                if (lv == 4) level24.Fill = Brushes.LightGreen;
                if (lv == 5) level25.Fill = Brushes.LightGreen;
                if (lv == 6) level26.Fill = Brushes.LightGreen;
                if (lv == 7) level27.Fill = Brushes.LightGreen;
                if (lv == 8) level28.Fill = Brushes.LightGreen;
                if (lv == 9) level29.Fill = Brushes.LightGreen;
                if (lv == 10) level30.Fill = Brushes.LightGreen;
            }


        }


        /// <summary>
        /// Sums the calories of rows 1–10 of each list into rec, ignoring names, then puts nonzero
        /// sums into the tab headers.
        /// </summary>
        private void データ集計()
        {
            rec.meal1 = 0;
            rec.meal2 = 0;
            rec.meal3 = 0;
            rec.exercise = 0;

            String name;
            int cal;
            for (int i = 0; i < 10; i++)
            {
                food1.GetData(i + 1, out name, out cal);
                rec.meal1 += cal;

                food2.GetData(i + 1, out name, out cal);
                rec.meal2 += cal;

                food3.GetData(i + 1, out name, out cal);
                rec.meal3 += cal;

                exerc.GetData(i + 1, out name, out cal);
                rec.exercise += cal;
            }

            if (rec.meal1 != 0)
            {
                header2.Header = "朝食" + rec.meal1.ToString(" (#)");
            }
            else
            {
                header2.Header     = "朝食";
            }

            if (rec.meal2 != 0)
            {
                header3.Header = "昼食" + rec.meal2.ToString(" (#)");
            }
            else
            {
                header3.Header = "昼食";
            }

            if (rec.meal3 != 0)
            {
                header4.Header = "夕食" + rec.meal3.ToString(" (#)");
            }
            else
            {
                header4.Header = "夕食";
            }

            if (rec.exercise != 0)
            {
                header5.Header = "運動消費" + rec.exercise.ToString(" (#)");
            }
            else
            {
                header5.Header = "運動消費";
            }

            // Refreshes the tab items only when a tab is showing, so the new header text is drawn.
            if (tab01.SelectedContent != null)
            {
                tab01.Items.Refresh();
            }

        }

        private void button11_Click(object sender, RoutedEventArgs e)
        {
            // Copies the record's stored value into the trial box, and the same applies to the
            // three handlers below.
            textBox01.Text = rec.w1;
        }

        private void button12_Click(object sender, RoutedEventArgs e)
        {
            textBox02.Text = rec.w2;
        }

        private void button13_Click(object sender, RoutedEventArgs e)
        {
            textBox03.Text = rec.w3;
        }

        private void button14_Click(object sender, RoutedEventArgs e)
        {
            textBox04.Text = rec.ex;
        }



        private void textBox_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            balance();
        }

        /// <summary>
        /// Recalculates on every key release so the trial figures track typing.
        /// </summary>
        private void textBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            balance();
        }

        private void balance()
        {
            // Returns early while any box is still null, which can happen when change events fire
            // during XAML loading.
            if (textBox01 == null) { return; }
            if (textBox02 == null) { return; }
            if (textBox03 == null) { return; }
            if (textBox04 == null) { return; }

            int i1, i2, i3, i4;

            // Text that fails to parse counts as 0.
            int.TryParse(textBox01.Text, out i1);
            int.TryParse(textBox02.Text, out i2);
            int.TryParse(textBox03.Text, out i3);
            int.TryParse(textBox04.Text, out i4);

            // Trial intake is the three meal boxes minus the exercise box. The defaults 700 + 700
            // + 700 − 400 give 1700.
            int i食事 = i1 + i2 + i3 - i4;

            textBox05.Text = i食事.ToString();
            // Uses the c生活 cached by the last 全体表示, so it shows 0 if the weight was 0.
            textBox06.Text = c生活.ToString();

            int i目標 = c生活 - (Int32)減量Cal;
            textBox07.Text = i目標.ToString();

            // The margin to maintenance is shown plainly when within it and with ▲ when over. For
            // example, maintenance 2000 and intake 1700 show 300, while a target of 1500 shows
            // ▲200 in the next block.
            if (c生活 >= i食事)
            {
                textBox08.Text = (c生活 - i食事).ToString();
            }
            else
            {
                textBox08.Text = "▲" + (i食事 - c生活).ToString();
            }

            if (i目標 >= i食事)
            {
                textBox09.Text = (i目標 - i食事).ToString();
            }
            else
            {
                textBox09.Text = "▲" + (i食事 - i目標).ToString();
            }
        }
    }
}
