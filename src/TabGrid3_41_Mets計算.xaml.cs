/*
 * Lets the user choose an activity by category, enter minutes and distance, and work out calories
 * from the activity's METs and the hosting window's weight. ListSet supplies tab-separated lines:
 * field 1 holds METs, field 4 the category and field 5 the activity name. Choosing a category
 * fills itemList2 with names and itemList3 with whole lines in the same order, so one listBox2
 * index addresses both. A change of distance or time selects the activity whose speed range holds
 * the computed speed, then recomputes calories. The OK button writes a code and the calories into
 * parent, and SelectList reads such a code back.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
	/// <summary>
	/// TabGrid3_41_Mets計算.xaml の相互作用ロジック
	/// </summary>
	public partial class TabGrid3_41_Mets計算 : UserControl
	{
		public TabGrid3_4_Mets計算 parent;          // 親Window
		public MainWindow mainWind;                 // 最上位

		List<string> itemList  = new();
		List<string> itemList1 = new();
		List<string> itemList2 = new();
		List<string> itemList3 = new();

		// Constructors //
		public TabGrid3_41_Mets計算()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Null texts become empty, so the Trim calls in the keypad handlers get a string.
		/// </summary>
		private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
		{
			if (integerUpDown.Text == null)
			{
				integerUpDown.Text = "";
			}
			if (doubleUpDown.Text == null)
			{
				doubleUpDown.Text = "";
			}
		}

		/// <summary>
		/// Collects the distinct trimmed categories in first-seen order and skips lines with fewer
		/// than six fields. Selecting index 0 brings up the first category's activities through
		/// listBox1_SelectionChanged.
		/// </summary>
		public void ListSet(List<string> lst)
		{
			itemList = lst;
			itemList1.Clear();
			foreach (string s in itemList)
			{
				string[] sp = s.Split('\t');
				if (sp.Length < 6) continue;
				if (itemList1.IndexOf(sp[4].Trim()) == -1)	// 重複検出
				{
					itemList1.Add(sp[4].Trim());
				}
			}
			listBox1.ItemsSource = itemList1;
			listBox1.SelectedIndex = 0;
		}

		private void listBox1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			int sel = listBox1.SelectedIndex;
			if (sel == -1) return;

			string select = (string)listBox1.Items[sel];
			textBox1.Text = select;
			SetList2(select);
			listBox2.SelectedIndex = 0;
		}

		private void SetList2(string cate)
		{
			itemList2.Clear();
			itemList3.Clear();
			if (cate == "") return;

			foreach (string s in itemList)
			{
				string[] sp = s.Split('\t');
				if (sp.Length < 6) continue;
				if (sp[4].Trim().Equals(cate))
				{
					itemList2.Add(sp[5]);
					itemList3.Add(s);
				}
			}

			// ItemsSource receives the same List object every time, and List<T> raises no change
			// notifications, so Refresh is what makes listBox2 show the new contents.
			listBox2.ItemsSource = itemList2;
			listBox2.Items.Refresh();
			return;
		}

		private void ListBox2_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			int sel = listBox2.SelectedIndex;
			if (sel == -1) return;

			textBox2.Text = (string)listBox2.Items[sel];
			textBox3.Text = "";

			string[]	sp;
			double		tmp1;
			// Because itemList3 runs parallel to listBox2, sel finds the full line. A METs value
			// that fails to parse or is not positive leaves textBox3 blank and nothing is
			// recomputed.
			sp = itemList3[sel].Split('\t');
			if ((double.TryParse(sp[1], out tmp1)) && (tmp1 > 0.0))
			{
				textBox3.Text = tmp1.ToString("#0.0");
				GetSpeed();
				GetCalorie();
			}
		}

		public void SelectList(string data, int cal)
		{
			integerUpDown.Focus();

			// The shortest code, with both names empty, is 13 characters.
			if (data.Length < 13) return;

			// The expected form is "0,time,distance,category:activity". The last field runs to
			// the end, so a comma inside the category or activity stays in it.
			string[] sp = data.Split(',', 4);
			if (sp.Length < 4) return;

			if (sp[0] != "0") return;
			string[] sp1 = sp[3].Split(":", 2);
			if (sp1.Length < 2) return;
			textBox1.Text = sp1[0];
			textBox2.Text = sp1[1];

			int tmptime;
			if (!int.TryParse(sp[1], out tmptime)) tmptime = 0;
			if (tmptime > 0)
			{
				integerUpDown.Text = tmptime.ToString();
			}

			double tmpdist;
			if (!double.TryParse(sp[2], out tmpdist)) tmpdist = 0.0;
			if (tmpdist > 0.0)
			{
				doubleUpDown.Text = tmpdist.ToString("##0.0");
			}

			// Example: 30 minutes and 5.0 give 5.0 / 0.5 = 10.0 per hour.
			double speed = tmpdist / (tmptime / 60.0);
			textBox5.Text = speed.ToString("#0.0");

			if (cal != 0)
			{
				textBox4.Text = cal.ToString();
			}

			string select = textBox1.Text;
			if (select == "") return;

			// Filling listBox2 here covers the case where listBox1 already has this category
			// selected, because then its handler does not run.
			SetList2(select);

			// 最初の表示
			int index = itemList1.IndexOf(select);
			listBox1.SelectedIndex = index;

			// list1の選択により、list2を表示する 
			string select2 = sp1[1];
			index = itemList2.IndexOf(select2);
			if (index > 0)
			{
				listBox2.ScrollIntoView(itemList2[index]);
			}

			listBox2.SelectedIndex = index;

			// The selection changes above run ListBox2_SelectionChanged, which can overwrite
			// textBox4, so the stored calories are written again last.
			if (cal != 0)
			{
				textBox4.Text = cal.ToString();
			}

			return;
		}

		/// <summary>
		/// Calories = (METs − 1) × hours × weight × 1.05, rounded to a whole number; for example,
		/// METs 3.0, 60 minutes and weight 50 give 2 × 1 × 50 × 1.05 = 105. textBox4 is cleared
		/// first, so any failed check leaves it blank, and Button_Click_1 treats blank as no entry.
		/// </summary>
		private void GetCalorie()
		{
			textBox4.Text = "";
			double mets;
            if (!double.TryParse(textBox3.Text, out mets))
			{
				return;
			}
			if (mets == 0.0)           return;
			if (parent == null)        return;

			int time;
			if (!int.TryParse(integerUpDown.Text, out time)) return;
			if ((time <= 0) || (time > 720)) return;

            double cal = (mets - 1) * (time / 60.0) * parent.weight * 1.05;
			textBox4.Text = cal.ToString("#0");
            return;
		}

		/// <summary>
		/// Takes a distance over 0 and up to 500 and a time of 1 to 720 minutes; for example, 5.0
		/// in 40 minutes gives 7.5. It selects the first activity whose range holds that speed, or
		/// the last activity when none does.
		/// </summary>
		private void GetSpeed()
		{
			int items = listBox2.Items.Count;
			if (items == 0)		return;
			double time;
			double dist;
			double speed;
            if (!double.TryParse(doubleUpDown.Text, out dist))
            {
                return;
            }
			if ((dist <= 0.0) || (dist > 500.0))	return;
            if (!double.TryParse(integerUpDown.Text, out time))
			{
                return;
            }
			if ((time <= 0) || (time > 720))		return;

            speed = dist / ((double)time / 60.0);
			// The range test below uses this rounded value, read back from the box.
			textBox5.Text = speed.ToString("#0.0");
            // 上に出力するspeedは小数点第一位とする。
            speed = double.Parse(textBox5.Text);

			// 範囲検索
			for (int i = 0; i < listBox2.Items.Count; i++)
			{
				double lspeed;
				// The low and high bounds are four characters at fixed offsets 11 and 16 of the
				// raw line; a bound that fails to parse counts as 0.
				if (!double.TryParse(itemList3[i].Substring(11, 4), out lspeed)) lspeed = 0.0;
				double hspeed;
                if (!double.TryParse(itemList3[i].Substring(16, 4), out hspeed)) hspeed = 0.0;
				if ((lspeed <= speed) && (speed <= hspeed))
				{
					listBox2.ScrollIntoView(itemList2[i]);
					// This selection runs ListBox2_SelectionChanged, which reloads METs and calls
					// here again; that nested call finds the same row, so the selection stays put.
					listBox2.SelectedIndex = i;
					return;
				}
			}

			// 最後の選択
			int last = listBox2.Items.Count - 1;
			listBox2.ScrollIntoView(itemList2[last]);
			listBox2.SelectedIndex = last;
			return;
		}

		/// <summary>
		/// The OK button recomputes calories first. If both names are blank or textBox4 is blank,
		/// parent gets an empty name and 0 and closes as confirmed with no entry.
		/// </summary>
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
            GetCalorie();

			parent.name = "";
			parent.cal = 0;
			string t1 = textBox1.Text.Trim();
			string t2 = textBox2.Text.Trim();
			if((t1 == "")&&(t2 == ""))		// 2003/05/29 2004-1-19
			{
				parent.DialogResult = true;	// 2004-1-19
				return;		// 2003/05/29 2004-1-19
			}
			if(textBox4.Text == "")	// 2004-1-20
			{
				parent.DialogResult = true;	// 2004-1-19
				return;		// 2003/05/29 2004-1-19
			}

			int cal1;

			if (int.TryParse(textBox4.Text, out cal1))
			{
				double tmp1;
				if (!double.TryParse(doubleUpDown.Text, out tmp1))
				{
					tmp1 = 0.0;
				}
				int tmp2;
				if (!int.TryParse(integerUpDown.Text, out tmp2))
				{
					tmp2 = 0;
				}

				// Time is padded to three characters and distance is written as 000.0, so for
				// times up to 999 and distances below 1000 the category starts at index 12, for
				// example "0, 30,005.0,Walk:Brisk".
				parent.name	= "0,"
					+ string.Format("{0,3},{1:000.0},", tmp2, tmp1)
					+ t1 + ":" + t2;
				parent.cal		= cal1;
				parent.DialogResult = true;			// terminate dialog
			}
		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			textBox3.Text = "";
			textBox4.Text = "";
			textBox5.Text = "";
            doubleUpDown.Text = "";
            integerUpDown.Text = "";
		}

		/// <summary>
		/// Keypad for the distance; on OK the new text goes through the same recalculation as a
		/// typed change.
		/// </summary>
		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			Window10キー win = new();

			win.Owner = parent;		// 親ウインドウとして設定

			win.SetDefault(doubleUpDown.Text.Trim());
			if (win.ShowDialog() == true)				// true処理なら
			{
				doubleUpDown.Text = win.dat;
				GetSpeed();
				GetCalorie();
			}
			doubleUpDown.Focus();
		}

		/// <summary>
		/// Same keypad flow for the time in minutes.
		/// </summary>
		private void Button_Click_4(object sender, RoutedEventArgs e)
		{
			Window10キー win = new();

			win.Owner = parent;		// 親ウインドウとして設定

			win.SetDefault(integerUpDown.Text.Trim());
			if (win.ShowDialog() == true)				// true処理なら
			{
				integerUpDown.Text = win.dat;
				GetSpeed();
				GetCalorie();
			}
			integerUpDown.Focus();
		}

		/// <summary>
		/// 距離が入力された場合
		/// </summary>
		private void doubleUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			GetSpeed();
			GetCalorie();
		}

		/// <summary>
		/// 時間が入力された場合
		/// </summary>
		private void integerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
		{
			GetSpeed();
			GetCalorie();
		}
	}
}
