/*
 * Builds a pick list without duplicates from item1 and returns the full entry behind the chosen
 * row. On load, each usable entry becomes a display line in item2, and idx records which item1
 * index that row came from. OK or a double-click maps the selected row back through idx into name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;

namespace ウエイト日誌
{
    /// <summary>
    /// Windowアイテム選択3.xaml の相互作用ロジック
    /// </summary>
    public partial class Windowアイテム選択3 : Window
    {
        // 呼出し側から設定するもの
        public List<string> item1 = new List<string>();

        // ウィンドウ内で使うもの
        public List<string> item2 = new List<string>();
        /// <summary>
        /// Maps each list box row to the index of its source entry in item1.
        /// </summary>
        public int[] idx = new int[0];

        // 呼出し側へ返却
        public string name = string.Empty;


        public Windowアイテム選択3()
        {
            InitializeComponent();
        }


        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            item2 = new List<string>();
            idx = new int[item1.Count];
            name = "";

            int i = 0;
            for (int n = 0; n < item1.Count; n++)
            {
                //  1-XXXXXXX:資材
                if (item1[n].Length < 13) continue;

                string name = item1[n];
                var n2 = name.IndexOf(':',12);
                if (n2 <= 0) continue;

                var name2 = name.Substring(12, n2-12) + "\t" + name.Substring(n2 + 1);
                // Repeated display lines are dropped, so i counts only the kept rows and only the
                // first i slots of idx are filled.
                if (item2.IndexOf(name2) >= 0) continue;

                item2.Add(name2);
                idx[i++] = n;
            }

            listBox.ItemsSource = item2;
            listBox.SelectedIndex = -1;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            int nIdx = listBox.SelectedIndex;
            if (nIdx < 0 || nIdx >= item1.Count)
            {   // エラー
                DialogResult = false;
                return;
            }
            // The selected row is translated through idx so the caller gets the original,
            // unreformatted item1 string.
            name = item1[idx[nIdx]];
            DialogResult = true;
        }

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int n = listBox.SelectedIndex;
            if (n < 0 || n >= item1.Count) return;
            name = item1[idx[n]];
            DialogResult = true;
        }
    }
}
