using System.Windows;

namespace ウエイト日誌
{
    /// <summary>
    /// MainWindow_ユーザー登録.xaml の相互作用ロジック: the names of the five user slots, User1..User5.
    /// An empty name is a free slot.
    /// </summary>
    public partial class MainWindow_ユーザー登録 : System.Windows.Window
    {
        public MainWindow_ユーザー登録()
        {
            this.InitializeComponent();
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            this.textBox1.Text = App.Property.GetString("User1");
            this.textBox2.Text = App.Property.GetString("User2");
            this.textBox3.Text = App.Property.GetString("User3");
            this.textBox4.Text = App.Property.GetString("User4");
            this.textBox5.Text = App.Property.GetString("User5");
        }

        /// <summary>
        /// Only OK stores the names; closing the dialog any other way changes nothing.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            App.Property.Set("User1", this.textBox1.Text.Trim());
            App.Property.Set("User2", this.textBox2.Text.Trim());
            App.Property.Set("User3", this.textBox3.Text.Trim());
            App.Property.Set("User4", this.textBox4.Text.Trim());
            App.Property.Set("User5", this.textBox5.Text.Trim());
            App.Property.Save();
            this.DialogResult = true;
        }
    }
}
