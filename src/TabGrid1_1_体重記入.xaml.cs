/*
 * Edit dialog for one day's weight log entry. Window_Loaded_1 fills the combo boxes, comment box
 * and goal check boxes from the WeightClass in rec. It takes profile settings and the log from the
 * owning MainWindow. The average weight and BMI labels refresh whenever a weight box changes. The
 * OK handler checks every field before it writes back into rec and sets DialogResult to true. The
 * CLR handler empties the input boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌 {
	public partial class TabGrid1_1_体重記入:Window {
		/// <summary>
		/// The record being edited. The caller must set it before the window loads, and OK writes
		/// the results back into this same object.
		/// </summary>
		public WeightClass rec;
		/// <summary>
		/// Set from Owner in Window_Loaded_1, so the dialog must be opened with a MainWindow as its
		/// owner.
		/// </summary>
		private MainWindow mainWind;
		/// <summary>
		/// Stays null until Window_Loaded_1 runs, and 平均表示 skips BMI while it is null.
		/// </summary>
		private CalorieCulateClass calorieCal;
		public List<string> AutoCompleteData;
		List<string> weightList;
		public TabGrid1_1_体重記入() {
			InitializeComponent();
		}

		private void Window_Loaded_1(object sender, RoutedEventArgs e) {
			mainWind = ( MainWindow )Owner;

			// ddd puts the abbreviated weekday name after the date.
			label01.Content = rec.date2.ToString("yyyy年MM月dd日 (ddd)");

			calorieCal = new CalorieCulateClass(mainWind.profile);
			double age = calorieCal.GetAge(DateTime.Today.ToString("yyyy/MM/dd"));
			label02.Content = age.ToString("0.0歳");

			// Body fat choices are "0.0" followed by 5.0 to 70.0 in 0.1 steps (i runs 50..700 and
			// is divided by 10). This matches the range CheckFat accepts.
			combobox14.Items.Add("0.0");
			for ( double i = 50; i <= 700; i += 1 ) {
				string s = string.Format("{0:f1}", ( i / 10 ));
				combobox14.Items.Add(s);
			}
			// A stored 0 counts as no reading, so the box stays blank.
			if ( rec.bodyfat != 0 ) {
				combobox14.Text = rec.bodyfat.ToString("0.0");
			}

			// One shared list of "0.0" to "150.0" in 0.1 steps (1501 entries) feeds all four
			// weight boxes and the auxiliary box.
			weightList = new List<string>();
			for ( int i = 0; i <= 1500; i++ ) {
				double a = ( double )i / 10;
				weightList.Add(a.ToString("#0.0"));
			}

			combobox10.ItemsSource = weightList;
			combobox11.ItemsSource = weightList;
			combobox12.ItemsSource = weightList;
			combobox13.ItemsSource = weightList;
			combobox15.ItemsSource = weightList;

			combobox10.Text = rec.w1;
			combobox11.Text = rec.w2;
			combobox12.Text = rec.w3;
			combobox13.Text = rec.w4;
			combobox15.Text = rec.auxw;

			// Comment suggestions come from the log, and the same list is handed to the item
			// picker in button20_Click.
			AutoCompleteData = mainWind.wLog.GetAutoComplete();
			autoCBox7.ItemsSource = AutoCompleteData;
			autoCBox7.Text = rec.Comment;
			// The auxiliary measurement's label comes from the profile, with ウェスト as the default.
			// CheckAUX uses the same name as its message title.
			label03.Content = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");

			checkBox1.Content = mainWind.profile.ReadString("パーソナル", "努力目標1", "バランスの取れた食事");
			checkBox2.Content = mainWind.profile.ReadString("パーソナル", "努力目標2", "間食しない");
			checkBox3.Content = mainWind.profile.ReadString("パーソナル", "努力目標3", "ゆっくり食事をする");
			checkBox4.Content = mainWind.profile.ReadString("パーソナル", "努力目標4", "21時以降食事をしない");
			checkBox5.Content = mainWind.profile.ReadString("パーソナル", "努力目標5", "規則正しい生活");
			checkBox6.Content = mainWind.profile.ReadString("パーソナル", "努力目標6", "ストレスをためない");
			checkBox7.Content = mainWind.profile.ReadString("パーソナル", "努力目標7", "十分な睡眠");
			checkBox8.Content = mainWind.profile.ReadString("パーソナル", "努力目標8", "適度な運動");
			checkBox9.Content = mainWind.profile.ReadString("パーソナル", "努力目標9", "お通じ");
			checkBox10.Content = mainWind.profile.ReadString("パーソナル", "努力目標10", "");
			// Ten spaces of padding let st[0]..st[9] be read without overrunning a short, empty or
			// null effort string. A padded slot matches no symbol, so its box stays unticked.
			string st = rec.effort + "          ";
			// 0x2460 is ①, so position n is ticked only when it holds the circled digit n+1. These
			// are the symbols Button_Click_1 writes.
			if ( st[0] == 0x2460 ) { checkBox1.IsChecked = true; }
			if ( st[1] == 0x2460 + 1 ) { checkBox2.IsChecked = true; }
			if ( st[2] == 0x2460 + 2 ) { checkBox3.IsChecked = true; }
			if ( st[3] == 0x2460 + 3 ) { checkBox4.IsChecked = true; }
			if ( st[4] == 0x2460 + 4 ) { checkBox5.IsChecked = true; }
			if ( st[5] == 0x2460 + 5 ) { checkBox6.IsChecked = true; }
			if ( st[6] == 0x2460 + 6 ) { checkBox7.IsChecked = true; }
			if ( st[7] == 0x2460 + 7 ) { checkBox8.IsChecked = true; }
			if ( st[8] == 0x2460 + 8 ) { checkBox9.IsChecked = true; }
			if ( st[9] == 0x2460 + 9 ) { checkBox10.IsChecked = true; }

			平均表示();
		}

		/// <summary>
		/// 1.体重キー表示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void combobox10_DropDownOpened(object sender, EventArgs e) {
			ComboBox cb = ( ComboBox )sender;
			if ( cb.Text == "" && cb.Text == "" ) {
				// Prefills an empty weight box with the last weight in the log, so the user can
				// start from it when opening the list.
				double d = (( MainWindow )Owner).wLog.GetLastWeigth();
				cb.Text = d.ToString("0.0");
			}
		}
		private void combobox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			平均表示();
		}

		private void combobox10_DropDownClosed(object sender, EventArgs e) {
			平均表示();
		}


		private void combobox10_KeyUp(object sender, KeyEventArgs e) {
			平均表示();
		}

		private void comboBox14_DropDownOpened(object sender, EventArgs e) {
			// Prefills only when the box is empty and the record has no body fat yet.
			if ( combobox14.Text == "" && rec.bodyfat == 0 ) {
				double d = (( MainWindow )Owner).wLog.GetLastFat();
				combobox14.Text = d.ToString("0.0");
			}
		}
		private void combobox15_DropDownOpened(object sender, EventArgs e) {
			if ( combobox15.Text == "" && rec.aux == 0 ) {
				double d = (( MainWindow )Owner).wLog.GetLastAux();
				combobox15.Text = d.ToString("0.0");
			}

		}

		/// <summary>
		/// Shared handler for button11..button16, which map in order to combobox10..combobox15. Any
		/// other sender falls back to combobox10.
		/// </summary>
		private void button11_Click(object sender, RoutedEventArgs e) {
			ComboBox cb = combobox10;
			if ( sender == button11 ) {
				cb = combobox10;
			}
			if ( sender == button12 ) {
				cb = combobox11;
			}
			if ( sender == button13 ) {
				cb = combobox12;
			}
			if ( sender == button14 ) {
				cb = combobox13;
			}
			if ( sender == button15 ) {
				cb = combobox14;
			}
			if ( sender == button16 ) {
				cb = combobox15;
			}
			Window10キー Win10key = new Window10キー() { Owner = this };
			// Seeds the key-pad dialog with the box's current trimmed text.
			Win10key.SetDefault(cb.Text.Trim());
			if ( Win10key.ShowDialog() == true ) {
				cb.Text = Win10key.dat;

				// Each box is checked by its own rule: body fat, auxiliary, or weight.
				double wet;
				if ( sender == button15 ) {
					wet = CheckFat(cb);
				}
				else if ( sender == button16 ) {
					wet = CheckAUX(combobox15);
				}
				else {
					wet = CheckWeight(cb);
				}
				// Only a positive result is reformatted, e.g. "65" becomes "65.0". A blank (0) or
				// rejected (-1) entry keeps the text as typed.
				if ( wet > 0 ) {
					cb.Text = wet.ToString("#.0");
				}
			}
			cb.Focus();
		}

		/// <summary>
		/// Returns 0 for a blank box (no reading), the value when WeightClass.CheckWeight accepts
		/// it, or -1 after showing an error and focusing the box.
		/// </summary>
		private static double CheckWeight(ComboBox cbx) {
			if ( cbx.Text.Trim() == "" ) {
				return 0;
			}
			double w = WeightClass.CheckWeight(cbx.Text);
			if ( w < 0 ) {
				MessageBox.Show("0～150.0の数値を入力して下さい", "体重", MessageBoxButton.OK);
				cbx.Focus();
				return -1;
			}
			else {
				return w;
			}
		}


		private double CheckFat(ComboBox cbx) {
			if ( cbx.Text.Trim() == "" ) {
				return 0;
			}
			// Text that does not parse becomes -1, which fails the range test below and shows the
			// message.
			if ( !double.TryParse(combobox14.Text, out double fat) ) { fat = -1; ; }
			// An explicit 0 means no reading and is accepted, like a blank.
			if ( fat == 0 ) {
				return 0;
			}
			if ( fat < 5 || fat > 70 ) {
				MessageBox.Show("5.0～70.0の数値を入力して下さい", "体脂肪率", MessageBoxButton.OK);
				combobox14.Focus();
				return -1;
			}
			else {
				return fat;
			}
		}
		/// <summary>
		/// Accepts 0.0 to 150.0. Non-numeric or out-of-range text gives a message titled with the
		/// configured auxiliary name and returns -1.
		/// </summary>
		private double CheckAUX(ComboBox tx) {
			if ( tx.Text.Trim() == "" ) {
				return 0;
			}
			if ( !double.TryParse(tx.Text, out double aux) ) {
				string s = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");
				MessageBox.Show("数値を入力して下さい", s, MessageBoxButton.OK);
				combobox15.Focus();
				return -1;
			}
			if ( aux < 0 || aux > 150 ) {
				string s = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");
				MessageBox.Show("0.0～150.0の数値を入力して下さい", s, MessageBoxButton.OK);
				combobox15.Focus();
				return -1;
			}
			else {
				return aux;
			}
		}

		private void button20_Click(object sender, RoutedEventArgs e) {   //autocomp編集
			Windowアイテム選択1 w = new Windowアイテム選択1() { Owner = this, item = AutoCompleteData };
			if ( w.ShowDialog() == true ) {
				autoCBox7.Text = w.name;
			}
			autoCBox7.Focus();
		}

		/// <summary>
		/// Fields are checked and stored in order. The first rejected value returns without
		/// closing, and fields stored before it keep their new values in rec.
		/// </summary>
		private void Button_Click_1(object sender, RoutedEventArgs e) {   //OK
			double wet = CheckWeight(combobox10);
			if ( wet < 0 ) {
				return;
			}
			rec.weight1 = wet;
			wet = CheckWeight(combobox11);
			if ( wet < 0 ) {
				return;
			}
			rec.weight2 = wet;
			wet = CheckWeight(combobox12);
			if ( wet < 0 ) {
				return;
			}
			rec.weight3 = wet;
			wet = CheckWeight(combobox13);
			if ( wet < 0 ) {
				return;
			}
			rec.weight4 = wet;
			wet = CheckFat(combobox14);
			if ( wet < 0 ) {
				return;
			}
			rec.bodyfat = wet;
			wet = CheckAUX(combobox15);
			if ( wet < 0 ) {
				return;
			}
			rec.aux = wet;
			rec.Comment = autoCBox7.Text.Trim();

			// Builds a ten-character string with the circled digit for each ticked goal and －
			// otherwise. For example, goals 1 and 3 give ①－③－－－－－－－.
			string s = "";
			if ( checkBox1.IsChecked == true ) {
				s += "①";
			} else { s += "－"; }
			if ( checkBox2.IsChecked == true ) {
				s += "②";
			} else { s += "－"; }
			if ( checkBox3.IsChecked == true ) {
				s += "③";
			} else { s += "－"; }
			if ( checkBox4.IsChecked == true ) {
				s += "④";
			} else { s += "－"; }
			if ( checkBox5.IsChecked == true ) {
				s += "⑤";
			} else { s += "－"; }
			if ( checkBox6.IsChecked == true ) {
				s += "⑥";
			} else { s += "－"; }
			if ( checkBox7.IsChecked == true ) {
				s += "⑦";
			} else { s += "－"; }
			if ( checkBox8.IsChecked == true ) {
				s += "⑧";
			} else { s += "－"; }
			if ( checkBox9.IsChecked == true ) {
				s += "⑨";
			} else { s += "－"; }
			if ( checkBox10.IsChecked == true ) {
				s += "⑩";
			} else { s += "－"; }
			// Nothing ticked is saved as an empty string rather than ten dashes.
			if ( s == "－－－－－－－－－－" ) {
				s = "";
			}
			rec.effort = s;
			this.DialogResult = true;
		}

		/// <summary>
		/// Clears text and selection in every input box. The goal check boxes are left as they are.
		/// </summary>
		private void Button_Click_2(object sender, RoutedEventArgs e) {       //CLR
			combobox10.Text = "";
			combobox10.SelectedIndex = -1;
			combobox11.Text = "";
			combobox11.SelectedIndex = -1;
			combobox12.Text = "";
			combobox12.SelectedIndex = -1;
			combobox13.Text = "";
			combobox13.SelectedIndex = -1;
			combobox14.Text = "";
			combobox14.SelectedIndex = -1;
			combobox15.Text = "";
			combobox15.SelectedIndex = -1;
			autoCBox7.Text = "";

		}

		/// <summary>
		/// Averages the weight boxes that parse to a positive number. For example, 60.0 and 61.0
		/// with two blanks give 60.5, and BMI is then computed from that average.
		/// </summary>
		private void 平均表示() {
			double weight = 0;
			int count = 0;
			ComboBox cbx = null;
			for ( int i = 0; i < 4; i++ ) {
				if ( i == 0 ) { cbx = combobox10; }
				if ( i == 1 ) { cbx = combobox11; }
				if ( i == 2 ) { cbx = combobox12; }
				if ( i == 3 ) { cbx = combobox13; }
				// Each early return guards calls that arrive before the controls or calorieCal
				// exist. Selection events can fire before Window_Loaded_1 has run.
				if ( cbx == null ) {
					return;
				}
				if ( double.TryParse(cbx.Text, out double w) ) {
					if ( w > 0 ) {
						weight += w;
						count++;
					}
				}
			}
			if ( label10 == null ) {
				return;
			}
			if ( label11 == null ) {
				return;
			}
			double heikin = weight / count;
			// With no valid entries, 0/0 gives NaN, so the average is forced to 0.
			if ( count == 0 ) {
				heikin = 0;
			}
			label10.Content = heikin.ToString("平均体重 0.0 Kg");
			if ( calorieCal == null ) {
				return;
			}
			double bmi = calorieCal.GetBMI(heikin);
			label11.Content = bmi.ToString("BMI 0.0");
		}

	}
}
