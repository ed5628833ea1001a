/*
 * Shows up to ten exercise rows and the total of their calories. Each row keeps a name code and a
 * calorie count in dataName and dataCal, using slots 1 to 10, and displays them in three labels.
 * The Btn01–Btn10 buttons add a row: the user picks an item in Windowアイテム選択3, then
 * TabGrid3_4_Mets計算 works out the calories. The Btn20–Btn29 buttons reopen that dialog on the
 * stored row. Each confirmed dialog stores the row, redraws it through SetData and raises
 * ValueChanged, passing MainWnd, weight, BMR and the SetList2 list to the dialogs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
	/// <summary>
	/// TabGrid3_3_運動記入.xaml の相互作用ロジック
	/// </summary>
	public partial class TabGrid3_3_運動記入 : UserControl
	{
		/// <summary>
		/// Bubbles up after a dialog changes a row; old and new value are both 0, so handlers learn
		/// only that something changed and must read rows through GetData.
		/// </summary>
		public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",	RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>),	typeof(TabGrid3_3_運動記入));
		public event RoutedPropertyChangedEventHandler<int> ValueChanged { add { AddHandler(ValueChangedEvent, value); } remove { RemoveHandler(ValueChangedEvent, value); } }

		public MainWindow	MainWnd;									// 親MainWindow
		public double		weight;                                     // 体重
		public int			BMR;                                        // 基礎代謝量

		List<string> itemList	= new List<string>();
		/// <summary>
		/// Indexed by row number 1 to 10; element 0 is never used.
		/// </summary>
		string[]	dataName	= new string[11];
		int[]		dataCal		= new int[11];

		public TabGrid3_3_運動記入()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Row i maps to labels label1{i-1}, label2{i-1} and label3{i-1}, so row 1 uses label10,
		/// label20 and label30. The category starts after a 12-character prefix, so "0,
		/// 30,005.0,Walk:Brisk" shows "Walk", "Brisk" and the calories.
		/// </summary>
		public void SetData(int i, string name, int cal)
		{
			Debug.Assert((0 < i) && (i < 11));
			// Debug.Assert is compiled out of release builds, so this check is what keeps row 0
			// and rows above 10 from being written.
			if ((i < 1) || (10 < i))	return;
			dataName[i] = name;
			dataCal[i] = cal;

			string name1 = string.Format("label1{0:0}", i - 1);
			Label label1 = FindName(name1) as Label;
			name1 = string.Format("label2{0:0}", i - 1);
			Label label2 = FindName(name1) as Label;
			name1 = string.Format("label3{0:0}", i - 1);
			Label label3 = FindName(name1) as Label;

			// These are cleared first, so an empty name or a calorie of 0 or less leaves the row
			// blank, and the total is worked out again without it.
			label1.Content = "";
			label2.Content = "";
			label3.Content = "";

			if ((name == "") || (cal <= 0))	{ 集計(); return; }
			if (name.Length < 13)			{ 集計(); return; }

			// Searching from index 12 skips the prefix, and the first colon after it splits
			// category from activity. Without a colon, both name labels stay blank but the
			// calories still show.
			int findPos = name.IndexOf(':', 12);
			if (0 <= findPos)
			{
				label1.Content = name.Substring(12, findPos-12);
				label2.Content = name.Substring(findPos + 1);
			}
			if (cal != 0)
			{
				label3.Content = cal.ToString();
			}
			集計();
		}

		/// <summary>
		/// Returns the stored values, not the label text; a row never set gives null and 0.
		/// </summary>
		public void GetData(int i, out string name, out int cal)
		{
			Debug.Assert((0 < i) && (i < 11));
			name = dataName[i];
			cal = dataCal[i];
		}

		/// <summary>
		/// Sums the calorie labels rather than dataCal, so only displayed rows count, and blank or
		/// non-numeric labels add 0. A total of 0 is shown as blank.
		/// </summary>
		private void 集計()
		{
			int cal = 0;
			int total = 0;
			for (int i = 1; i <= 10; i++)
			{
				string name1 = string.Format("label3{0:0}", i - 1);
				Label label3 = (Label)FindName(name1);
				cal = 0;
				if (!int.TryParse((string)label3.Content, out cal))
				{
					cal = 0;
				}
				total += cal;
			}
			if (total == 0)
			{
				合計label.Content = "";
				return;
			}
			合計label.Content = total.ToString("#0");
		}

		public void SetList1(List<string> soc)
		{

		}
		public void SetList2(List<string> soc)
		{
			itemList = soc;
		}

		private void Btn_Click(object sender, RoutedEventArgs e)
		{
			int Num = 10;

			if (sender == Btn01)
			{
				Num = 1;
			}
			else if (sender == Btn02)
			{
				Num = 2;
			}
			else if (sender == Btn03)
			{
				Num = 3;
			}
			else if (sender == Btn04)
			{
				Num = 4;
			}
			else if (sender == Btn05)
			{
				Num = 5;
			}
			else if (sender == Btn06)
			{
				Num = 6;
			}
			else if (sender == Btn07)
			{
				Num = 7;
			}
			else if (sender == Btn08)
			{
				Num = 8;
			}
			else if (sender == Btn09)
			{
				Num = 9;
			}
			else if (sender == Btn10)
			{
				Num = 10;
			}

			// Cancelling the picker leaves the row unchanged; the chosen name enters the
			// calculation dialog with cal 0.
			Windowアイテム選択3 win3 = new();
			win3.Owner = MainWnd;
			win3.item1 = itemList;

			if (win3.ShowDialog() != true)				return;

			TabGrid3_4_Mets計算 win4 = new();
			win4.Owner				= MainWnd;
			win4.name				= win3.name;
			win4.cal				= 0;
			win4.itemList			= itemList;
			win4.weight				= weight;
			win4.BMR				= BMR;
			if (weight == 0.0)
			{
				MessageBox.Show("METs計算には体重入力が必要です。", "注意", MessageBoxButton.OK, MessageBoxImage.Warning);
			}

			win4.mode				= 2;
			// On cancel the row keeps its old values and no event is raised.
			if (win4.ShowDialog() != true)				return;
			dataName[Num] = win4.name;
			dataCal[Num]  = win4.cal;
			SetData(Num, win4.name, win4.cal);
			集計();
			RoutedPropertyChangedEventArgs<int> e1 = new RoutedPropertyChangedEventArgs<int>(0, 0, ValueChangedEvent);
			RaiseEvent(e1);
		}

		/// <summary>
		/// Buttons Btn20–Btn29 edit rows 1–10, and any other sender falls to row 10. Unlike
		/// Btn_Click, this skips the picker and seeds the dialog with the stored code and calories.
		/// </summary>
		private void BtnM_Click(object sender, RoutedEventArgs e)
		{
			int Num = 10;

			if (sender == Btn20)
			{
				Num = 1;
			}
			else if (sender == Btn21)
			{
				Num = 2;
			}
			else if (sender == Btn22)
			{
				Num = 3;
			}
			else if (sender == Btn23)
			{
				Num = 4;
			}
			else if (sender == Btn24)
			{
				Num = 5;
			}
			else if (sender == Btn25)
			{
				Num = 6;
			}
			else if (sender == Btn26)
			{
				Num = 7;
			}
			else if (sender == Btn27)
			{
				Num = 8;
			}
			else if (sender == Btn28)
			{
				Num = 9;
			}
			else if (sender == Btn29)
			{
				Num = 10;
			}

			TabGrid3_4_Mets計算 win4 = new();
			win4.Owner					= MainWnd;
			win4.name					= dataName[Num];
			win4.cal					= dataCal[Num];
			win4.itemList				= itemList;
			win4.weight					= weight;
			win4.BMR					= BMR;
			if (weight == 0.0)
			{
				MessageBox.Show("METs計算には体重入力が必要です。", "注意", MessageBoxButton.OK, MessageBoxImage.Warning);
			}

			win4.mode					= 2;
			if (win4.ShowDialog() != true)				return;
			dataName[Num] = win4.name;
			dataCal[Num]  = win4.cal;
			SetData(Num, win4.name, win4.cal);
			集計();
			RoutedPropertyChangedEventArgs<int> e1 = new RoutedPropertyChangedEventArgs<int>(0, 0, ValueChangedEvent);
			RaiseEvent(e1);
		}
	}
}
