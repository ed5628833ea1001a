/*
 * Shows progress toward the weight goal read through TargetClass. It covers the period, the start
 * and goal weights, and the calories the loss stands for at 7200 kcal a kg. It also shows where
 * the plan should stand today, the change so far measured by today's weight, and the summed daily
 * calorie surplus or deficit since the start. DataDisplay clears every label, then fills them in
 * order. It returns early when no goal is active, the end date has passed, today is the start day
 * or today's weight is missing, so the later labels stay empty. It runs on the first Loaded with
 * mainWind set, from Refresh, and after the goal dialog returns OK.
 */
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
				// At 7200 kcal a kg, a 3 kg goal is 21,600 kcal, and over 90 days that is 240 kcal
				// a day.
				double kcal = 減量 * 7200;
				label05.Content = kcal.ToString("#,###,###kcal");
				label07.Content = (kcal / 指導期間).ToString("##,###kcal");
			}

			DateTime day = DateTime.Today;
			TimeSpan span;
			// The planned position is shown only while the end date is still ahead; 3 kg over 90
			// days, 30 days in, gives 1.0 kg and 7,200 kcal.
			if (day2 > day)
			{
				span = day - day1;
				double nd = 減量 / 指導期間 * span.Days;
				label03.Content = nd.ToString("(##0.0Kg)");
				nd = 減量 * 7200 / 指導期間 * span.Days;
				label06.Content = nd.ToString("(##,##0kcal)");
			}

			// Past the end date nothing more is shown, but on the end date itself the rest still
			// runs.
			if (day2 < day) return;

			span = day - day1;
			label10.Content = span.Days.ToString("##0日経過");
			// On the start day only the elapsed days are shown, so the per-day figures below never
			// divide by zero days.
			if (span.Days == 0) return;

			// Today's record is looked up by its yyyy/MM/dd string, and an average of 0 means no
			// weight was entered.
			WeightClass weight = mainWind.wLog.GetRec(day.ToString("yyyy/MM/dd"));
			double temp = weight.average;
			if (temp == 0)
			{
				label10.Content = span.Days.ToString("##0日経過  <今日の体重を入力してください。>");
				return;
			}
			// Both branches give the same figures, labelled as a loss or a gain; equal weights
			// take the gain branch.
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
			// Walks from the start date up to yesterday, span.Days days in all, counting only days
			// that have a weight.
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
						// Maintenance calories for that day's weight and holiday flag, less what
						// was eaten; a positive value is a deficit. A day with no total recorded
						// counts as 0.
						過不足 = calc.GetMaintain(weight.average, data.holiday) - data.total;
						if (data.total == 0) 過不足 = 0;
					}
					else
					{
						// On a skipped day only the exercise is counted.
						過不足 = data.exercise;
					}
					n計 += 過不足;
					n++;
				}
				day0 = day0.AddDays(1);
			}
			label21.Content = n計.ToString("#,###,###kcal");
			label22.Content = (n計 / 7200).ToString("####0.0") + "kg";
			// The average is taken over the days that have a weight, not over every elapsed day.
			label23.Content = (n計 / n).ToString("#,###,###") + "kcal";
		}
		//------------------------------------------------------------------------------
		// 目標変更
		//------------------------------------------------------------------------------
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			TabGrid5_2_目標設定 目標設定 = new TabGrid5_2_目標設定();
			// The dialog is owned by the window that holds this control.
			目標設定.Owner = Window.GetWindow(this);
			目標設定.mainWind = mainWind;
			if (目標設定.ShowDialog() == true)
			{
				DataDisplay();
				mainWind.DataUpdate();
			}
		}
	}
}
