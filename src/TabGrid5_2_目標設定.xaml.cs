/*
 * A dialog for setting a weight-loss goal: a start date, an end date or a day count, and a loss in
 * kilograms. Loading reads any saved goal from the "目標" section of the main window's profile into
 * the controls. Edits to the dates, the day count or the loss recompute the day count or the end
 * date and refresh the results through 集計. The set button checks every value before writing the
 * goal back to the profile and closing. The owner must assign mainWind before the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ウエイト日誌
{
	//==============================================================================
	// TabGrid5_2_目標設定.xaml
	//==============================================================================
	public partial class TabGrid5_2_目標設定 : Window
	{
		/// <summary>
		/// Supplies the profile, which holds the saved goal, and the weight log, which gives the
		/// start weight.
		/// </summary>
		public MainWindow mainWind;
		/// <summary>
		/// Days between the start and end dates, as last computed or typed.
		/// </summary>
		int 日数 = 0;
		/// <summary>
		/// Planned loss in kilograms. It is set to -1 when the text does not parse, so the 0 to 50
		/// range check rejects it.
		/// </summary>
		double 減体重 = 0;
		CalorieCulateClass calcal;
		/// <summary>
		/// Stays 0 until loading is done, so the date handlers ignore the values that loading
		/// itself assigns.
		/// </summary>
		int iniFlag;

		//------------------------------------------------------------------------------
		// 表示
		//------------------------------------------------------------------------------
		public TabGrid5_2_目標設定()
		{
			InitializeComponent();
		}
		//------------------------------------------------------------------------------
		// 起動
		//------------------------------------------------------------------------------
		private void Window_Loaded_1(object sender, RoutedEventArgs e)
		{
			// Without a main window there is no profile or log, and the controls keep their
			// defaults.
			if (mainWind == null) return;

			calcal = new CalorieCulateClass(mainWind.profile);

			datePicker1.Value = DateTime.Today;
			datePicker2.Value = DateTime.Today;

			// The start date is limited to the past year up to today. The end date is limited to
			// today up to one year ahead.
			datePicker1.SetRange(DateTime.Today, DateTime.Today.AddYears(-1), DateTime.Today);
			datePicker2.SetRange(DateTime.Today, DateTime.Today, DateTime.Today.AddYears(1));

			String s1 = mainWind.profile.ReadString("目標", "開始日", "");
			String s2 = mainWind.profile.ReadString("目標", "終了日", "");
			DateTime day1 = DateTime.Today;
			DateTime day2 = DateTime.Today;
			// An empty or unparsable stored date leaves the picker on today.
			if (s1 != "")
			{
				if (DateTime.TryParse(s1, out day1))
				{
					datePicker1.Value = day1;
				}
			}
			if (s2 != "")
			{
				if (DateTime.TryParse(s2, out day2))
				{
					datePicker2.Value = day2;
				}
			}
			iniFlag = 1;
			日数 = 0;
			// This also checks that the start date has a weight record. If today has none, the
			// error message appears as soon as the window opens.
			DateUpdate(0);

			// A stored loss of 0, the default, leaves the loss box empty.
			減体重 = mainWind.profile.ReadDouble1("目標", "目標減量", "0.0");
			if (減体重 > 0)
			{
				textBox2.Text = 減体重.ToString("#0.0");
			}
		}
		//------------------------------------------------------------------------------
		// 日付の変更(開始日)
		//------------------------------------------------------------------------------
		private void datePicker1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
		{
			if (iniFlag == 0) return;

			DateUpdate(0);
		}
		//------------------------------------------------------------------------------
		// 日付の変更(終了日)
		//------------------------------------------------------------------------------
		private void datePicker2_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<int> e)
		{
			if (iniFlag == 0) return;

			DateUpdate(0);
		}
		private void DateUpdate(int mode)
		{
			DateTime? day1 = null;
			DateTime? day2 = null;

			if (mode == 1)
			{
				DateTime temp;
				// Both texts must parse or nothing changes.
				if (DateTime.TryParse(datePicker1.Text, out temp) == false) return;
				day1 = temp;
				if (DateTime.TryParse(datePicker2.Text, out temp) == false) return;
				day2 = temp;
			}
			else
			{
				day1 = datePicker1.Value;
				day2 = datePicker2.Value;
				if (day1 == null || day2 == null) return;

				// A start date with no recorded weight (an average of 0) is refused. The picker
				// steps back, and the day count is not updated.
				WeightClass weight = mainWind.wLog.GetRec(datePicker1.Text);
				if (weight.average == 0)
				{
					datePicker1.Back();
					MessageBox.Show("開始日を体重の設定してある日付を指定してください", "開始日", MessageBoxButton.OK, MessageBoxImage.Error);
					datePicker1.FocusSet();
					return;
				}
			}
			if (day1 == null || day2 == null)
			{
				日数 = 0;
			}
			else
			{
				// Whole days between the two dates. For example, the 1st to the 31st of a month
				// gives 30.
				TimeSpan span = (DateTime)day2 - (DateTime)day1;
				日数 = span.Days;
			}
			textBox1.Text = 日数.ToString("####0");
		}
		//------------------------------------------------------------------------------
		// 日数の変更
		//------------------------------------------------------------------------------
		private void textBox1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
		{
			int n;
			if (int.TryParse(textBox1.Text, out n) == false) return;

			DateTime? day = datePicker1.Value;
			if (day == null) return;
			DateTime start = (DateTime)day;
			// A count that would place the end date more than a year after the start is ignored.
			// For example, 366 days from a start in a non-leap year is ignored.
			if (start.AddDays(n) > start.AddYears(1)) return;

			日数 = n;
			// Moving the end date keeps it in step with the typed day count.
			datePicker2.Value = start.AddDays(n);
			集計();
		}
		//------------------------------------------------------------------------------
		// 体重変更
		//------------------------------------------------------------------------------
		private void textBox2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (double.TryParse(textBox2.Text, out 減体重) == false)
			{
				減体重 = -1;
			}
			if (減体重 < 0 || 減体重 > 50) return;

			集計();
		}
		private void 集計()
		{
			DateTime day;
			if (DateTime.TryParse(datePicker1.Text, out day) == false) return;

			// The start weight is the average recorded for the start date. A value of 0 means
			// there is no record, and the results are left as they were.
			double weight = mainWind.wLog.GetRec(datePicker1.Text).average;
			if (weight == 0) return;
			label01.Content = weight.ToString("##0.0");
			// For example, 70 kg with a 3 kg loss gives a target of 67.0 and a loss of 4.3
			// percent.
			double 目標 = weight - 減体重;
			label02.Content = 目標.ToString("##0.0");
			double perdent = 減体重 / weight * 100;
			label03.Content = perdent.ToString("##0.0");
			int.TryParse(textBox1.Text, out int day1);
			// This is the percentage of body weight to lose, scaled to a 31-day month. For
			// example, 3 kg from 70 kg is 4.3%: over 31 days the band is yellow, over 62 days
			// (2.1%) it is hidden, and 5% or more is red. With no days there is no band.
			double dd = perdent * 31 / day1;
			if (day1 <= 0 || dd < 3)
			{
				rect03.Visibility = Visibility.Hidden;
			}
			else if (dd < 5)
			{
				rect03.Visibility = Visibility.Visible;
				rect03.Fill = Brushes.PaleGoldenrod;
				rect03.Stroke = Brushes.Yellow;
			}
			else
			{
				rect03.Visibility = Visibility.Visible;
				rect03.Fill = Brushes.Pink;
				rect03.Stroke = Brushes.Red;
			}

			// The start date goes to GetAge ahead of the figures for the start weight, and the end
			// date ahead of the figures for the target weight.
			calcal.GetAge(datePicker1.Text);
			double BMI = calcal.GetBMI(weight);
			label05.Content = BMI.ToString("##0.0");
			double BMR = calcal.GetBMR(weight);
			label10.Content = BMR.ToString("###0");
			double cal = calcal.GetMaintain(weight, false);
			label12.Content = cal.ToString("###0");

			DateTime day2;
			if (DateTime.TryParse(datePicker2.Text, out day2) == true)
			{
				calcal.GetAge(datePicker2.Text);
				BMI = calcal.GetBMI(目標);
				// A target BMI under 18.5 shows the red band.
				if (BMI < 18.5)
				{
					rect06.Visibility = Visibility.Visible;
					rect06.Fill = Brushes.Pink;
					rect06.Stroke = Brushes.Red;
				}
				else
				{
					rect06.Visibility = Visibility.Hidden;
				}
				label06.Content = BMI.ToString("##0.0");
				BMR = calcal.GetBMR(目標);
				label11.Content = BMR.ToString("###0");
				cal = calcal.GetMaintain(目標, false);
				label13.Content = cal.ToString("###0");
			}

			// The total is the loss times 7200. For example, 3 kg gives 21,600, and over 30 days
			// that is 720 per day.
			double 不足 = 減体重 * 7200;
			label18.Content = 不足.ToString("###,##0");
			TimeSpan span = day2 - day;
			// If the end date did not parse, day2 keeps its default value, the span is negative,
			// and the per-day figure is left unchanged.
			if (span.Days > 0)
			{
				不足 = 減体重 * 7200 / span.Days;
				label19.Content = 不足.ToString("##0");
			}
		}
		//------------------------------------------------------------------------------
		// クリア
		//------------------------------------------------------------------------------
		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			datePicker1.Text = "";
			datePicker2.Text = "";
			textBox1.Text = "";
			textBox2.Text = "";

			label01.Content = "";
			label02.Content = "";
			label03.Content = "";
			rect03.Visibility = Visibility.Hidden;
			label05.Content = "";
			label06.Content = "";
			label10.Content = "";
			label11.Content = "";
			label12.Content = "";
			label13.Content = "";
			label18.Content = "";
			label19.Content = "";

			// Clearing resets only the form. The saved goal stays in the profile until the set
			// button is used.
			減体重 = 0;
			日数 = 0;
		}
		//------------------------------------------------------------------------------
		// 設定
		//------------------------------------------------------------------------------
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			DateTime? day1 = datePicker1.Value;
			DateTime? day2 = datePicker2.Value;

			// With both dates empty, the goal is erased and the dialog closes as accepted.
			if (day1 == null && day2 == null)
			{
				mainWind.profile.WriteString("目標", "開始日", "");
				mainWind.profile.WriteString("目標", "終了日", "");
				mainWind.profile.WriteDouble1("目標", "開始体重", 0);
				mainWind.profile.WriteDouble1("目標", "目標減量", 0);
				mainWind.profile.Save("");
				DialogResult = true;
				return;
			}

			if (day1 == null)
			{
				MessageBox.Show("日付を指定してください", "開始日", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
			// The start date may not be later than today.
			if ((DateTime)day1 > DateTime.Today)
			{
				MessageBox.Show("日付を指定してください", "開始日", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}

			if (day2 == null)
			{
				MessageBox.Show("日付を指定してください", "終了日", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
			if (day1 > day2)
			{
				MessageBox.Show("日付を指定してください", "期間", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
			// Equal start and end dates also erase the goal instead of saving a zero-day period.
			if (day1 == day2)
			{
				mainWind.profile.WriteString("目標", "開始日", "");
				mainWind.profile.WriteString("目標", "終了日", "");
				mainWind.profile.WriteDouble1("目標", "開始体重", 0);
				mainWind.profile.WriteDouble1("目標", "目標減量", 0);
				mainWind.profile.Save("");
				DialogResult = true;
				return;
			}
			DateTime temp = (DateTime)day1;
			// The end may be at most exactly one year after the start. One day more is refused.
			if (temp.AddYears(1) < (DateTime)day2)
			{
				MessageBox.Show("1年以内で指定してください", "期間", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
			double weight = mainWind.wLog.GetRec(datePicker1.Text).average;
			if (weight == 0)
			{
				MessageBox.Show("体重の設定してある日付を指定してください", "開始日", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
			// An empty loss box counts as a loss of 0.
			if (textBox2.Text == "")
			{
				減体重 = 0;
			}
			else if (double.TryParse(textBox2.Text, out 減体重) == false)
			{
				減体重 = -1;
			}
			if (減体重 < 0 || 減体重 > 50)
			{
				MessageBox.Show("0～50Kgまでの体重を入力してください。", "体重", MessageBoxButton.OK, MessageBoxImage.Error);
				textBox2.Focus();
				return;
			}
			// The goal is written only once every value has passed, so a rejected loss leaves
			// the stored goal as it was.
			mainWind.profile.WriteString("目標", "開始日", ((DateTime)day1).ToShortDateString());
			mainWind.profile.WriteString("目標", "終了日", ((DateTime)day2).ToShortDateString());
			mainWind.profile.WriteDouble1("目標", "開始体重", weight);
			mainWind.profile.WriteDouble1("目標", "目標減量", 減体重);
			mainWind.profile.Save("");
			DialogResult = true;
		}
	}
}
