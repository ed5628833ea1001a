/*
 * A dialog window that hosts three tabs, loads their activity lists and carries the result back in
 * name and cal. The constructor gives each tab this window as its parent, and the tabs read its
 * weight and BMR in their calculations. On load, METs.txt and SPEED.txt are read from
 * App.DocumentPath, and tab1 and tab2 receive those lines while tab3 receives itemList. An
 * incoming name starting with "0,", "1," or "2," then prefills and selects the matching tab.
 */
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ウエイト日誌
{
	/// <summary>
	/// TabGrid3_4_Mets計算.xaml の相互作用ロジック
	/// </summary>
	public partial class TabGrid3_4_Mets計算 : Window
	{
		public string name = "";
		public int cal;
		public int mode;
		public double weight;
		public int BMR;

		public List<string> MetsList = new List<string>();
		public List<string> MetsSpeedList = new List<string>();
		public List<string> itemList = new List<string>();


		public TabGrid3_4_Mets計算()
		{
			InitializeComponent();
			tab1.parent = this;
			tab2.parent = this;
			tab3.parent = this;
		}

		private void Window_Loaded_1(object sender, RoutedEventArgs e)
		{
			LoadMETSlist(ref MetsList);
			LoadMETsSpeedList(ref MetsSpeedList);
			tab1.ListSet(MetsSpeedList);
			tab2.ListSet(MetsList);
			tab3.ListSet(itemList);


			// The length check guards Substring; a name of any other kind opens on the default
			// tab.
			if (name.Length >= 3)
			{
				if (name.Substring(0, 2) == "0,")
				{
					tab1.SelectList(name, cal);
					tab.SelectedIndex = 0;
				}
				else if (name.Substring(0, 2) == "1,")
				{
					tab2.SelectList(name, cal);
					tab.SelectedIndex = 1;
				}
				else if (name.Substring(0, 2) == "2,")
				{
					tab3.selectList(name, cal);
					tab.SelectedIndex = 2;
				}
			}
		}

		private void LoadMETSlist(ref List<string> List)
		{
			string FileName = System.IO.Path.Combine(App.DocumentPath, "METs.txt");

			string data = "";
			List.Clear();
			// Any failure, such as a missing file or an unavailable encoding, is swallowed and
			// leaves the list empty or only partly read.
			try
			{
				using (StreamReader reader = new StreamReader(FileName, Encoding.GetEncoding("Shift_JIS")))
				{
					while ((data = reader.ReadLine()) != null)
					{
						// Comment lines starting with '#' and lines under 12 characters are
						// skipped.
						if (data.Length >= 12 && data[0] != '#')
						{
							List.Add(data);	
						}
					}
				}
			}
			catch
			{ }
		}

		private void LoadMETsSpeedList(ref List<string> List)
		{
			string FileName = System.IO.Path.Combine(App.DocumentPath, "SPEED.txt");

			string data = "";
			List.Clear();
			try
			{
				using (StreamReader reader = new StreamReader(FileName, Encoding.GetEncoding("Shift_JIS")))
				{
					while ((data = reader.ReadLine()) != null)
					{
						// SPEED.txt lines need at least 21 characters to be kept.
						if (data.Length >= 21 && data[0] != '#')
						{
							List.Add(data);
						}
					}
				}
			}
			catch
			{ }
		}
	}
}
