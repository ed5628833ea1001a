/*
 * List-picker dialog: the caller fills item before showing it, and Window_Loaded_1 binds the list
 * with nothing selected. The OK button or a double-click copies the chosen string into name and
 * closes with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌
{
    /// <summary>
    /// Windowアイテム選択1.xaml の相互作用ロジック
    /// </summary>
    public partial class Windowアイテム選択1 : Window
    {
        public string name;
        public List<string> item = new List<string> { };

        public Windowアイテム選択1()
        {
            InitializeComponent();
            name = "";
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            name = "";
            listBox.ItemsSource = item;
            listBox.SelectedIndex = -1;

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            int ix = listBox.SelectedIndex;
            // With no valid selection, OK closes with DialogResult false and name stays empty.
            if ( (ix < 0) || (ix >= item.Count) ) {
                DialogResult = false;
                return;
            }
            name = item[ix];
            DialogResult = true;
        }

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int ix = listBox.SelectedIndex;
            // A double-click with no valid selection is ignored and the dialog stays open.
            if ((ix < 0) || (ix >= item.Count)) {
                return;
            }
            name = item[ix];
            DialogResult = true;
        }
    }
}
