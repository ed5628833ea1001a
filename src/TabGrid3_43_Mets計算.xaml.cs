/*
 * Lets the user pick a category and item from comma-separated records of kind "2" in the list
 * passed to ListSet, and enter a calorie figure (integerUpDown1) and a time in minutes
 * (integerUpDown2). Category and item come from the fourth field, split at its first ':'.
 * Categories feed listBox1, and choosing one runs SetList2 to fill listBox2. Changing the minutes
 * shows a weight-based calorie in label4, and Button_Click_5 subtracts that amount from the
 * entered calorie. selectList restores a saved record; the OK button writes the same format and
 * the calorie into parent.name and parent.cal and closes the parent with a true result.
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
	/// TabGrid3_43_Mets計算.xaml の相互作用ロジック
	/// </summary>
	public partial class TabGrid3_43_Mets計算 : UserControl
	{
		public TabGrid3_4_Mets計算 parent;
		public MainWindow mainWind;

		/// <summary>
		/// Records shaped like "2, 30,999.9,category:item"; lines shorter than 13 characters, with
		/// fewer than four comma fields, or of another kind are ignored throughout.
		/// </summary>
		List<string> itemList = new List<string>();

		List<string> itemList1 = new List<string>();
		List<string> itemList2 = new List<string>();
		public TabGrid3_43_Mets計算()
		{
			InitializeComponent();
		}

		private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
		{
			// Null Text values become "" so the Trim calls in the keypad buttons don't throw.
			if (integerUpDown1.Text == null)
			{
				integerUpDown1.Text = "";
			}
			if (integerUpDown2.Text == null)
			{
				integerUpDown2.Text = "";
			}
		}

		public void ListSet(List<string> lst)
		{
			itemList = lst;
			itemList1.Clear();
			foreach (string data in itemList)
			{
				if (data.Length >= 13)
				{
					string[] d = data.Split(',', 4);
					if(d.Length >= 4)
					{
						if (d[0] != "2") continue;
						string[] p = d[3].Split(":", 2);
						if (p.Length >= 2)
						{
							string cat = p[0];
							// Each category is added once, in first-seen order.
							if(itemList1.IndexOf(cat) == -1)
								itemList1.Add(cat);
						}
					}
				}
			}
			listBox1.ItemsSource = itemList1;
		}

		private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int n = listBox1.SelectedIndex;
			if (n == -1) return;
			string cate = (string)listBox1.Items[n];
			textBox1.Text = cate;
			SetList2(cate);
		}

		private void SetList2(string cate)
		{
			itemList2.Clear();
			if (cate == "") return;
			foreach (string data in itemList)
			{
				if (data.Length >= 13)
				{
					string[] d = data.Split(',', 4);
					if (d.Length >= 4)
					{
						if (d[0] != "2") continue;
						string[] p = d[3].Split(":", 2);
						if (p.Length >= 2)
						{
							// Only items of the chosen category are kept, each name once, so
							// repeated records collapse to one entry.
							if (cate != p[0]) continue;
							string cat = p[1];
							if (itemList2.IndexOf(cat) == -1)
								itemList2.Add(cat);
						}
					}
				}
			}
			listBox2.ItemsSource = itemList2;
			// Needed because ItemsSource is given the same list object again, which WPF doesn't
			// see as a change.
			listBox2.Items.Refresh();
		}

		private void listBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int n = listBox2.SelectedIndex;
			if (n == -1) return;
			textBox2.Text = (string)listBox2.Items[n];
		}

		public void selectList(string data, int cal)
		{
			integerUpDown1.Focus();
			if (data.Length < 13) return;
			string[] d = data.Split(',', 4);
			if (d.Length < 4) return;
			if (d[0] != "2") return;
			string[] p = d[3].Split(":", 2);
			if (p.Length < 2) return;
			textBox1.Text = p[0];
			textBox2.Text = p[1];
			int t;
			if(!int.TryParse(d[1], out t)) t = 0;
			if (t > 0)
			{
				integerUpDown2.Text = t.ToString();
				// Shows the time's share of parent.BMR spread over the 1440 minutes of a day; for
				// example, BMR 1440 and 30 minutes give "30 Kcal".
				double cal2 = parent.BMR / (24.0 * 60) * t;
				label4.Content = cal2.ToString("###0 Kcal");
			}
			if (cal != 0)
			{
				integerUpDown1.Text = cal.ToString();
			}

			string cate = textBox1.Text;
			if (cate == "") return;
			SetList2(cate);
			int i = itemList1.IndexOf(cate);
			// Selecting the category runs listBox1_SelectionChanged, which writes the same
			// category into textBox1 and refills listBox2.
			listBox1.SelectedIndex = i;
			// The item name is read back from textBox2, which the handler above leaves alone; if
			// it isn't found, IndexOf gives -1 and listBox2 ends up with no selection.
			string mets = textBox2.Text;
			i = itemList2.IndexOf(mets);
			listBox2.SelectedIndex = i;
			listBox2.ScrollIntoView(mets);
		}

		private void integerUpDown2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
		{
			int t;
			if (int.TryParse(integerUpDown2.Text, out t))
			{
				// Example: 30 minutes at weight 70 give 0.5 × 70 × 1.05 = 36.75, shown as "37
				// Kcal"; unparsable text clears the label.
				double cal = t / 60.0 * parent.weight * 1.05;
				label4.Content = cal.ToString("###0 Kcal");
			}
			else
			{
				label4.Content = "";
			}
		}


		private void Button_Click_4(object sender, RoutedEventArgs e)
		{
			Window10キー w = new Window10キー();
			w.Owner = parent;
			w.SetDefault(integerUpDown2.Text.Trim());
			if (w.ShowDialog() == true)
			{
				integerUpDown2.Text = w.dat;
			}
			integerUpDown2.Focus();
		}

		private void Button_Click_5(object sender, RoutedEventArgs e)
		{
			//消費してないカロリー
			int cal;
			// Does nothing when either value is missing, unparsable or zero.
			if (!int.TryParse(integerUpDown1.Text, out cal))
			{
				return;
			}
			if (cal == 0) return;

			int t;
			if (!int.TryParse(integerUpDown2.Text, out t))
			{
				return;
			}
			if (t == 0) return;

			// Same expression as integerUpDown2_ValueChanged; for example, 300 kcal, 30 minutes
			// and weight 70 give 36.75, cut to 36, leaving 264, and the result never drops below
			// 0.
			double cal2 = t / 60.0 * parent.weight * 1.05;
			int i = cal - (int)cal2;
			if (i < 0) i = 0;
			integerUpDown1.Text = i.ToString();
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			parent.name = "";
			parent.cal = 0;
			string g = textBox1.Text.Trim();
			string d = textBox2.Text.Trim();
			if (g == "" && d == "")
			{
				parent.DialogResult = true;
				return;
			}
			if (integerUpDown1.Text == "")
			{
				parent.DialogResult = true;
				return;
			}
			int cal;
			if (int.TryParse(integerUpDown1.Text, out cal))
			{
				int t;
				if (!int.TryParse(integerUpDown2.Text, out t)) t = 0;
				// Minutes are padded to width 3, so 5 minutes give "2,  5,999.9,category:item",
				// which selectList reads back.
				parent.name = "2," + String.Format("{0,3}", t) + ",999.9," + g +":"+ d;
				parent.cal = cal;
				parent.DialogResult = true;
			}
			else
			{
				// Unlike the OK handler of the METs tab, an unparsable calorie still closes the
				// parent, with name "" and cal 0.
				parent.DialogResult = true;
			}
		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			textBox1.Text = "";
			textBox2.Text = "";
			integerUpDown1.Text = "";
			label4.Content = "";
			integerUpDown2.Text = "";
			int n = listBox1.SelectedIndex;
			// Setting -1 and then the old index makes listBox1_SelectionChanged fire again,
			// refilling textBox1 and listBox2 for the category still selected; with no selection,
			// neither assignment changes anything.
			listBox1.SelectedIndex = -1;
			listBox1.SelectedIndex = n;
		}

		private void Button_Click_3(object sender, RoutedEventArgs e)
		{
			Window10キー w = new Window10キー();
			w.Owner = parent;
			// Keypad dialog for the calorie, seeded with the current text; Button_Click_4 does the
			// same for the minutes.
			w.SetDefault(integerUpDown1.Text.Trim());
			if (w.ShowDialog() == true)
			{
				integerUpDown1.Text = w.dat;
			}
			integerUpDown1.Focus();
		}
	}
}
