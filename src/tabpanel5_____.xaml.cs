using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ウエイト日誌
{
	//==============================================================================
	// TabGrid5_1_目標データ
	//==============================================================================
	public partial class TabGrid5_1_目標データ : UserControl
	{
		/// <summary>
		/// The owner must set this before the control loads. Every entry point returns early while
		/// it is null.
		/// </summary>
		public MainWindow mainWind;
		public bool initial = false;

		//------------------------------------------------------------------------------
		// 初期化
		//------------------------------------------------------------------------------
		public TabGrid5_1_目標データ()
		{
			InitializeComponent();
		}
		//------------------------------------------------------------------------------
		// グリッド初期化
		//------------------------------------------------------------------------------
		private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
		{
			if (mainWind == null) return;

			// Loaded fires again each time the tab is shown. The flag limits the automatic display
			// to the first load, and Refresh covers later updates.
			if (initial == false)
			{
				initial = true;
				DataDisplay();
			}
		}
		//------------------------------------------------------------------------------
		// 再表示
		//------------------------------------------------------------------------------
		public void Refresh()
		{
			if (mainWind == null) return;

			DataDisplay();
		}
		//------------------------------------------------------------------------------
		// 表示
		//------------------------------------------------------------------------------
		public void DataDisplay()
		{
			if (mainWind == null) return;

			CalorieCulateClass calc = new CalorieCulateClass(mainWind.profile);

			// All labels are blanked first, so any early return below leaves empty rows rather
			// than figures from an earlier display.
			label01.Content = "";
			label02.Content = "";
			label03.Content = "";
			label05.Content = "";
			label06.Content = "";
			label07.Content = "";
			label10.Content = "";
			label11.Content = "";
			label12.Content = "";
			label13.Content = "";
			label21.Content = "";
			label22.Content = "";
			label23.Content = "";

			TargetClass target = new TargetClass(mainWind.profile);
			if (target.IsActive() == false) return;

			DateTime day1 = target.開始日;
			DateTime day2 = target.終了日;
			int 指導期間 = target.nDay;
			label01.Content = day1.ToShortDateString() + " ～ " + day2.ToShortDateString() + 指導期間.ToString("  ###") + "日間";

			double 開始時 = target.開始体重;
			double 減量 = target.目標減量;
			label02.Content = 開始時.ToString("##0.0kg → ") + (開始時 - 減量).ToString("#0.0kg  ") + 減量.ToString("#0.0kg減");
			if (減量 > 0)
			{
				// Each kg of loss counts as 7200 kcal. For example, 3.0 kg is 21,600 kcal, which
				// over a 90-day period is 240 kcal per day.
				double kcal = 減量 * 7200;
				label05.Content = kcal.ToString("#,###,###kcal");
				label07.Content = (kcal / 指導期間).ToString("##,###kcal");
			}

			DateTime day = DateTime.Today;
			TimeSpan span;
			if (day2 > day)
			{
				// This is the expected loss so far, prorated by days since the start, and is shown
				// only while the end date is still ahead.
				span = day - day1;
				double nd = 減量 / 指導期間 * span.Days;
				label03.Content = nd.ToString("(##0.0Kg)");
				nd = 減量 * 7200 / 指導期間 * span.Days;
				label06.Content = nd.ToString("(##,##0kcal)");
			}

			// Once the end date has passed, the progress rows stay blank.
			if (day2 < day) return;

			span = day - day1;
			label10.Content = span.Days.ToString("##0日経過");
			// On the start day itself nothing is shown, which keeps span.Days out of the per-day
			// divisions below.
			if (span.Days == 0) return;

			WeightClass weight = mainWind.wLog.GetRec(day.ToString("yyyy/MM/dd"));
			double temp = weight.average;
			if (temp == 0)
			{
				label10.Content = span.Days.ToString("##0日経過  <今日の体重を入力してください。>");
				return;
			}
			// The difference is shown as a positive amount labelled 減 or 増, never as a negative
			// number.
			if (開始時 - temp > 0)
			{
				label11.Content = (開始時 - temp).ToString("####0.0kg減");
				label12.Content = ((開始時 - temp) * 7200).ToString("#,###,###kcal");
				label13.Content = ((開始時 - temp) * 7200 / span.Days).ToString("#,###kcal");
			}
			else
			{
				label11.Content = (temp - 開始時).ToString("####0.0kg増");
				label12.Content = ((temp - 開始時) * 7200).ToString("#,###,###kcal");
				label13.Content = ((temp - 開始時) * 7200 / span.Days).ToString("#,###kcal");
			}

			DateTime day0 = day1;
			CalorieClass data;
			double 過不足;
			String date;
			int n = 0;
			double n計 = 0;
			// This covers the start day through yesterday. Days with no logged weight are left out
			// of both the sum and the count n.
			for (int h = 0; h < span.Days; h++)
			{
				date = day0.ToString("yyyy/MM/dd");
				weight = mainWind.wLog.GetRec(date);
				if (weight.average != 0)
				{
					data = mainWind.cLog.GetRec(date);
					calc.GetAge(date);
					if (data.skip == false)
					{
						// A positive value means intake was below maintenance. For example,
						// maintenance of 2100 with 1800 eaten gives +300.
						過不足 = calc.GetMaintain(weight.average, data.holiday) - data.total;
						// A day with a weight but no meal total adds zero but is still counted in
						// n, so it lowers the average.
						if (data.total == 0) 過不足 = 0;
					}
					else
					{
						// On a skipped day the exercise value stands in for the balance.
						過不足 = data.exercise;
					}
					n計 += 過不足;
					n++;
				}
				day0 = day0.AddDays(1);
			}
			label21.Content = n計.ToString("#,###,###kcal");
			label22.Content = (n計 / 7200).ToString("####0.0") + "kg";
			label23.Content = (n計 / n).ToString("#,###,###") + "kcal";
		}
		//------------------------------------------------------------------------------
		// 目標変更
		//------------------------------------------------------------------------------
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			TabGrid5_2_目標設定 目標設定 = new TabGrid5_2_目標設定();
			目標設定.Owner = Window.GetWindow(this);
			目標設定.mainWind = mainWind;
			// The display and the main window are refreshed only when the dialog was confirmed
			// with 設定.
			if (目標設定.ShowDialog() == true)
			{
				DataDisplay();
				mainWind.DataUpdate();
			}
		}
	}
	//==============================================================================
	// TabGrid5_2_目標設定.xaml
	//==============================================================================
	public partial class TabGrid5_2_目標設定 : Window
	{
		public MainWindow mainWind;
		int 日数 = 0;
		double 減体重 = 0;
		CalorieCulateClass calcal;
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
			if (mainWind == null) return;

			calcal = new CalorieCulateClass(mainWind.profile);

			datePicker1.Value = DateTime.Today;
			datePicker2.Value = DateTime.Today;

			// The start date can be at most one year back and never after today. The end date can
			// be today up to one year ahead.
			datePicker1.SetRange(DateTime.Today, DateTime.Today.AddYears(-1), DateTime.Today);
			datePicker2.SetRange(DateTime.Today, DateTime.Today, DateTime.Today.AddYears(1));

			String s1 = mainWind.profile.ReadString("目標", "開始日", "");
			String s2 = mainWind.profile.ReadString("目標", "終了日", "");
			DateTime day1 = DateTime.Today;
			DateTime day2 = DateTime.Today;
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
			// iniFlag is still 0 while the pickers are filled above, so their ValueChanged
			// handlers return without running DateUpdate.
			iniFlag = 1;
			日数 = 0;
			DateUpdate(0);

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

				// A start day needs a logged weight, because both 集計 and saving take the start
				// weight from that day.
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
			DateTime neko = (DateTime)day;
			// A day count that would put the end date more than one year past the start is
			// ignored, and 日数 and the end date stay as they were.
			if (neko.AddDays(n) > neko.AddYears(1)) return;

			日数 = n;
			datePicker2.Value = neko.AddDays(n);
			集計();
		}
		//------------------------------------------------------------------------------
		// 体重変更
		//------------------------------------------------------------------------------
		private void textBox2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (double.TryParse(textBox2.Text, out 減体重) == false)
			{
				// Text that does not parse becomes -1, so the range check below rejects it.
				減体重 = -1;
			}
			if (減体重 < 0 || 減体重 > 50) return;

			集計();
		}
		private void 集計()
		{
			DateTime day;
			if (DateTime.TryParse(datePicker1.Text, out day) == false) return;

			double weight = mainWind.wLog.GetRec(datePicker1.Text).average;
			if (weight == 0) return;
			label01.Content = weight.ToString("##0.0");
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
				// The target figures use the end date and the target weight. A BMI under 18.5 is
				// the standard underweight threshold.
				calcal.GetAge(datePicker2.Text);
				BMI = calcal.GetBMI(目標);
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

			double 不足 = 減体重 * 7200;
			label18.Content = 不足.ToString("###,##0");
			// If the end date did not parse, day2 holds DateTime.MinValue, the span is negative,
			// and label19 keeps its previous text.
			TimeSpan span = day2 - day;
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

			// With both dates empty, the stored goal is erased and the dialog is closed as
			// confirmed.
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
			// A zero-length period erases the goal in the same way as empty dates.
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
			if (temp.AddYears(1) < (DateTime)day2)
			{
				MessageBox.Show("1年以内で指定してください", "期間", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
			// The start weight is taken from the log on the start date. The goal screen measures
			// progress against this stored value.
			double weight = mainWind.wLog.GetRec(datePicker1.Text).average;
			if (weight == 0)
			{
				MessageBox.Show("体重の設定してある日付を指定してください", "開始日", MessageBoxButton.OK, MessageBoxImage.Error);
				datePicker1.FocusSet();
				return;
			}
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
