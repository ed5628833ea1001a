/*
 * Lets the user pick an activity by category and item from tab-separated lines, shows its METs
 * value, and turns that value, the minutes in integerUpDown and parent.weight into a calorie
 * figure in textBox4. ListSet fills the category list. Choosing a category runs SetList2 and
 * selects its first item, whose handler reads the METs and calls GetCalorie. SelectList restores
 * an earlier comma-separated record of kind "1". The OK button writes that record format and the
 * calorie back into parent.name and parent.cal and closes the parent with a true result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;


namespace ウエイト日誌
{
	/// <summary>
	/// TabGrid3_42_Mets計算.xaml の相互作用ロジック
	/// </summary>
	public partial class TabGrid3_42_Mets計算 : UserControl
	{
		public TabGrid3_4_Mets計算 parent;
		public MainWindow mainWind;

		/// <summary>
		/// The full tab-separated lines passed to ListSet: field 2 is the category, field 3 the
		/// item name and field 1 the METs value.
		/// </summary>
		List<string> itemList = new List<string>();

		List<string> itemList1 = new List<string>();
		/// <summary>
		/// itemList2 holds the item names for the shown category, and itemList3 holds the matching
		/// whole lines at the same index, so listBox2's selected index finds its METs line.
		/// </summary>
		List<string> itemList2 = new List<string>();
		List<string> itemList3 = new List<string>();

		public TabGrid3_42_Mets計算()
		{
			InitializeComponent();
		}

		private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
		{
			// Turns a null Text into "" so later Trim calls and comparisons on it don't throw.
			if (integerUpDown.Text == null)
			{
				integerUpDown.Text = "";
			}
		}

		public void ListSet(List<string> lst)
		{
			itemList = lst;
			itemList1.Clear();
			foreach (string data in lst)
			{
				string[] d = data.Split('\t');
				// Lines with fewer than four fields are skipped; categories are trimmed and each
				// is added once, in first-seen order.
				if (d.Length >= 4)
				{
					if(itemList1.IndexOf(d[2].Trim()) == -1)
						itemList1.Add(d[2].Trim());
				}
			}
			listBox1.ItemsSource = itemList1;
		}

		private void ListBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int n = listBox1.SelectedIndex;
			if (n == -1) return;
			string cate = (string)listBox1.Items[n];
			textBox1.Text = cate;
			SetList2(cate);
			// Selecting the first item runs ListBox2_SelectionChanged, which fills in the METs and
			// recalculates the calorie.
			listBox2.SelectedIndex = 0;
		}

		private void SetList2(string cate)
		{
			itemList2.Clear();
			itemList3.Clear();
			if (cate == "") return;
			foreach (string data in itemList)
			{
				string[] d = data.Split('\t');
				if (d.Length >= 4)
				{
					if (d[2].Trim().Equals(cate))
					{
						itemList2.Add(d[3]);
						itemList3.Add(data);
					}
				}
			}
			listBox2.ItemsSource = itemList2;
			// The same list object is assigned to ItemsSource again, which WPF doesn't treat as a
			// change, so Refresh is needed to show the new contents.
			listBox2.Items.Refresh();
		}

		private void ListBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int n = listBox2.SelectedIndex;
			if (n == -1) return;
			textBox2.Text = (string)listBox2.Items[n];
			textBox3.Text = "";
			double d;
			// Only a positive METs value is shown and used; otherwise textBox3 stays empty and
			// textBox4 keeps its previous value.
			if(double.TryParse(itemList3[n].Split('\t')[1],out d))
			{
				if (d > 0)
				{
					textBox3.Text = d.ToString("#0.0");
					GetCalorie();
				}

			}
		}

		public void SelectList(string data, int cal)
		{
			integerUpDown.Focus();
			// 13 is the length of the shortest record Button_Click_1 can build, "1,  0,999.9,:";
			// field 1 is the minutes padded to width 3, which int.TryParse reads despite the
			// leading spaces.
			if (data.Length < 13) return;
			string[] d = data.Split(',', 4);
			if (d.Length < 4) return;
			if (d[0] != "1") return;
			string[] p = d[3].Split(":", 2);
			if (p.Length < 2) return;
			textBox1.Text = p[0];
			textBox2.Text = p[1];
			int t;
			if (!int.TryParse(d[1], out t)) t = 0;
			if (t > 0)
			{
				integerUpDown.Text = t.ToString();
			} 
			if (cal != 0)
			{
				textBox4.Text = cal.ToString();
			}

			string cate = textBox1.Text;
			if (cate == "") return;
			SetList2(cate);
			int i = itemList1.IndexOf(cate);
			listBox1.SelectedIndex = i;
			string mets = p[1];
			i = itemList2.IndexOf(mets);
			listBox2.SelectedIndex = i;
			listBox2.ScrollIntoView(mets);
			// Selecting the item above runs GetCalorie, which overwrites textBox4, so the saved
			// calorie is put back here.
			if (cal != 0)
			{
				textBox4.Text = cal.ToString();
			}
			integerUpDown.Focus();
		}

		private void GetCalorie()
		{
			textBox4.Text = "";
			double mets;
			if (!double.TryParse(textBox3.Text, out mets))
			{
				return;
			}
			if (mets == 0) return;

			int t;
			if (!int.TryParse(integerUpDown.Text, out t))
			{
				return;
			}
			// Minutes outside 1 to 720 leave the calorie blank.
			if (t <= 0 || t > 720)
			{
				return;
			}
			// Example: METs 4.0, 30 minutes and weight 70 give 3 × 0.5 × 70 × 1.05 = 110.25, shown
			// as "110".
			double cal = (mets - 1) * (t / 60.0) * parent.weight * 1.05;
			textBox4.Text = cal.ToString("#0");
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// Recomputes first so textBox4 matches the current inputs; name and cal are reset so
			// that closing with nothing chosen reports nothing.
			GetCalorie();
			parent.name = "";
			parent.cal = 0;
			string g = textBox1.Text.Trim();
			string d = textBox2.Text.Trim();
			if (g == "" && d == "")
			{
				parent.DialogResult = true;
				return;
			}
			if (textBox4.Text == "")
			{
				parent.DialogResult = true;
				return;
			}
			int cal;
			// If the calorie text isn't an integer, nothing is stored and the parent stays open.
			if (int.TryParse(textBox4.Text, out cal))
			{
				int t;
				if (!int.TryParse(integerUpDown.Text, out t)) t = 0;
				// For 30 minutes this gives "1, 30,999.9,category:item", the format SelectList
				// parses.
				parent.name = "1," + String.Format("{0,3}", t) + ",999.9," + g +":"+ d;
				parent.cal = cal;
				parent.DialogResult = true;
			}
		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			textBox4.Text = "";
			integerUpDown.Text = "";
		}

		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			Window10キー w = new Window10キー();
			w.Owner = parent;
			// Opens the Window10キー dialog seeded with the current minutes; on a true result its
			// dat replaces them and the calorie is recalculated.
			w.SetDefault(integerUpDown.Text.Trim());
			if (w.ShowDialog() == true)
			{
				integerUpDown.Text = w.dat;
				GetCalorie();
			}
			integerUpDown.Focus();
		}

		private void integerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
		{
			GetCalorie();
		}
	}
}
