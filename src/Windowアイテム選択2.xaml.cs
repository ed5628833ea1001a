/*
 * Shows a list of names filtered by category and returns the chosen one. Each entry in item is a
 * "category:name" string. Picking a category in the combo box rebuilds item2 from the matching
 * name parts and binds the list box to it. OK or a double-click copies the selected item2 entry to
 * name and closes with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ウエイト日誌
{
    /// <summary>
    /// Windowアイテム選択2.xaml の相互作用ロジック
    /// </summary>
    public partial class Windowアイテム選択2 : Window
    {
        public string name;
        public List<string> item = new List<string>();
        public List<string> item2 = new List<string>();
        public List<string> 分類List = new List<string>();
        public int nSel = -1;

        public Windowアイテム選択2()
        {
            InitializeComponent();
            name = "";
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            name = "";
            listBox.ItemsSource = item;
            listBox.SelectedIndex = -1;

            comboBox1.ItemsSource = 分類List;
            // An unset index falls back to the first category. The forced handler call then builds
            // item2, which replaces the unfiltered item list bound just above.
            if (nSel == -1) nSel = 0;
            comboBox1.SelectedIndex = nSel;
            comboBox1_SelectionChanged(null, null);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            int n = listBox.SelectedIndex;
            if (n < 0 || n >= item.Count)
            {   // エラー
                DialogResult = false;
                return;
            }
            // The list box shows item2, so its selected index points into item2 rather than item.
            name = item2[n];
            DialogResult = true;
        }

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int n = listBox.SelectedIndex;
            if (n < 0 || n >= item.Count) return;
            name = item2[n];
            DialogResult = true;
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each entry is split at its first colon, so "a:b:c" has category "a" and name "b:c".
            // Entries with no colon are left out. The current index is written back to nSel.
            item2.Clear();

            nSel = comboBox1.SelectedIndex;

            // 属性が指定されていない？
            if (nSel == -1)
            {
                // With no category selected, the name part of every entry is listed.
                foreach (string s in item)
                {
                    int n = s.IndexOf(':');
                    if (n >= 0)
                    {
                        item2.Add(s.Substring(n + 1));
                    }
                }
            }
            else
            {
                string name = 分類List[nSel];
                foreach (string s in item)
                {
                    int n = s.IndexOf(':');
                    if (n < 0) continue;
                    if (s.Substring(0, n) != name) continue;
                    item2.Add(s.Substring(n + 1));
                }
            }

            listBox.ItemsSource = item2;
            // Refresh is needed because item2 is changed in place and may already be the bound
            // source.
            listBox.Items.Refresh();
        }
    }
}
