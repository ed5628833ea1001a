/*
 * Edits the personal settings kept in the パーソナル section of the owner window's profile. On load,
 * each value is read with a default and pulled back into range. On OK, the height is validated,
 * every value is written back, and the profile is saved before the dialog returns true. Changing
 * the birth date shows the era date and the current age without keeping the change in the profile.
 * Two buttons open reference text files from App.DocumentPath, and a hyperlink opens a web page.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ウエイト日誌
{
    /// <summary>
    /// MainWindowセッティング.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindowセッティング : System.Windows.Window
    {
        private MainWindow mainWnd;
        public MainWindowセッティング()
        {
            InitializeComponent();
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            this.mainWnd = (MainWindow)this.Owner;

            if (this.mainWnd == null) return;

            double st = this.mainWnd.profile.ReadDouble1("パーソナル", "身長", "160.0");
            // Out-of-range heights are replaced silently here, while OK rejects the same
            // 100.0–220.0 range with an error.
            if (st < 100.0 || st > 220.0) st = 160.0;
            this.textBox1.Text = st.ToString("#0.0");

            int sex = this.mainWnd.profile.ReadInt("パーソナル", "性別", "0");
            if (sex == 0) this.radioButton1.IsChecked = true;
            else this.radioButton2.IsChecked = true;

            DateTime bay;
            // An unparsable stored date falls back to 1999/10/10, the same date the save path
            // writes when nothing is selected.
            if (!DateTime.TryParse(this.mainWnd.profile.ReadString("パーソナル", "生年月日", "1999/10/10"), out bay))
            {
                bay = new DateTime(1999, 10, 10);
            }
            this.datePicker1.SelectedDate = bay;
            // Dates after today cannot be picked from the calendar.
            this.datePicker1.DisplayDateEnd = System.DateTime.Today;

            double level;
            level = this.mainWnd.profile.ReadDouble1("パーソナル", "生活強度平日", "1.3");
            if (level < 1.2 || level > 1.9) level = 1.3;
            // Levels 1.2 to 1.9 in steps of 0.1 map onto combo indexes 0 to 7; for example, 1.5
            // gives 15 - 12 = index 3.
            this.comboBox2.SelectedIndex = (int)((level * 10.0) - 12.0);

            level = this.mainWnd.profile.ReadDouble1("パーソナル", "生活強度休日", "1.3");
            if (level < 1.2 || level > 1.9) level = 1.3;
            this.comboBox3.SelectedIndex = (int)((level * 10.0) - 12.0);

            this.textBox6.Text = this.mainWnd.profile.ReadString("パーソナル", "サブグラフ", "ウエスト");

            this.textBox10.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標1", "バランスの取れた食事");
            this.textBox11.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標2", "間食しない");
            this.textBox12.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標3", "ゆっくり食事をする");
            this.textBox13.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標4", "21時以降食事をしない");
            this.textBox14.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標5", "規則正しい生活");
            this.textBox15.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標6", "ストレスをためない");
            this.textBox16.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標7", "十分な睡眠");
            this.textBox17.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標8", "適度な運動");
            this.textBox18.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標9", "お通じ");
            this.textBox19.Text = this.mainWnd.profile.ReadString("パーソナル", "努力目標10", "");

            System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.Label_Version.Content = "ウエイト日誌 Ver." + ver.ProductVersion;
        }

        /// <summary>
        /// A bad height returns before any value is written, so the click either stores everything
        /// or nothing.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            double height;
            if (double.TryParse(this.textBox1.Text, out height) == false ||
                height < 100.0 || height > 220.0)
            {
                MessageBox.Show("100.0～220.0のまでの数値を入力してください", "身長", MessageBoxButton.OK, MessageBoxImage.Error);
                this.textBox1.Focus();
                return;
            }

            this.mainWnd.profile.WriteDouble1("パーソナル", "身長", height);
            // radioButton1 stores 0 and any other state stores 1, matching how the load step
            // checks the buttons.
            this.mainWnd.profile.WriteInt("パーソナル", "性別", this.radioButton1.IsChecked == true ? 0 : 1);
            var bday = this.datePicker1.SelectedDate;
            this.mainWnd.profile.WriteString("パーソナル", "生年月日", bday.HasValue ? bday.Value.ToString("yyyy/MM/dd") : new DateTime(1999, 10, 10).ToString("yyyy/MM/dd"));
            int index;
            index = this.comboBox2.SelectedIndex;
            if (index < 0) index = 2;
            // This reverses the load mapping: index 3 gives (12 + 3) / 10 = 1.5. With no
            // selection, index 2 is used, which stores 1.4 rather than the 1.3 load default.
            this.mainWnd.profile.WriteDouble1("パーソナル", "生活強度平日", (12 + index) / 10.0);
            index = this.comboBox3.SelectedIndex;
            if (index < 0) index = 2;
            this.mainWnd.profile.WriteDouble1("パーソナル", "生活強度休日", (12 + index) / 10.0);
            this.mainWnd.profile.WriteString("パーソナル", "サブグラフ", this.textBox6.Text);

            // Goals are trimmed so surrounding spaces are not stored; an empty box is stored as
            // empty text.
            this.mainWnd.profile.WriteString("パーソナル", "努力目標1", this.textBox10.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標2", this.textBox11.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標3", this.textBox12.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標4", this.textBox13.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標5", this.textBox14.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標6", this.textBox15.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標7", this.textBox16.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標8", this.textBox17.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標9", this.textBox18.Text.Trim());
            this.mainWnd.profile.WriteString("パーソナル", "努力目標10", this.textBox19.Text.Trim());
            // The main window refreshes its tabs after an OK result, relying on the profile
            // already being saved here.
            this.mainWnd.profile.Save("");
            this.DialogResult = true;
        }

        private void DatePicker1_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.DateCal();
        }

        private void DatePicker1_KeyUp(object sender, KeyEventArgs e)
        {
            this.DateCal();
        }

        /// <summary>
        /// Runs on every date change and key release, so it must tolerate partial input. Years
        /// before 1900, and from the current year on, are skipped and the label is left as it was.
        /// </summary>
        private void DateCal()
        {
            if (!datePicker1.SelectedDate.HasValue) return;
            DateTime birthday = datePicker1.SelectedDate.Value;

            if (birthday.Year < 1900) return;
            if (birthday.Year >= System.DateTime.Today.Year) return;
            try
            {
                var japaneseCalendar = new JapaneseCalendar();
                var culture = new CultureInfo("ja-jp");
                culture.DateTimeFormat.Calendar = japaneseCalendar;

                // gyy formats the year as the era name plus the year within that era, using the
                // JapaneseCalendar set on this culture.
                this.label4.Content = birthday.ToString("gyy年MM月dd日", culture);
                // CalorieCulateClass takes the age from the profile, so the new birth date is
                // written temporarily and the previously stored text is put back afterwards. Only
                // OK keeps the change.
                string text = this.mainWnd.profile.ReadString("パーソナル", "生年月日", "1999/10/10");
                this.mainWnd.profile.WriteString("パーソナル", "生年月日", birthday.ToString("yyyy/MM/dd"));

                CalorieCulateClass cal;
                cal = new CalorieCulateClass(this.mainWnd.profile);
                double age = cal.GetAge(System.DateTime.Today.ToString("yyyy/MM/dd"));
                this.label4.Content = birthday.ToString("gyy年 /", culture) + age.ToString(" 0.0歳");
                this.mainWnd.profile.WriteString("パーソナル", "生年月日", text);
            }
            catch
            {
                // Any failure in formatting or in the age calculation leaves the label empty.
                this.label4.Content = "";
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the shell open the address in the default browser; without it
            // Process.Start expects an executable.
            Process.Start(new ProcessStartInfo("http://www.weightdiary.example/FreeSoft/sub5.html") { UseShellExecute = true });
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            string filepath;
            // The file opens in whatever program is associated with .txt files. A missing file or
            // a failed start is ignored without any message.
            filepath = System.IO.Path.Combine(App.DocumentPath, "METs.txt");
            try
            {
                using var process = new Process();
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = filepath;
                process.Start();
            }
            catch (Exception) { }
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            string filepath;
            // Works the same way as the METs.txt button, but opens SPEED.txt.
            filepath = System.IO.Path.Combine(App.DocumentPath, "SPEED.txt");
            try
            {
                using var process = new Process();
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.FileName = filepath;
                process.Start();
            }
            catch (Exception) { }
        }
    }
}
