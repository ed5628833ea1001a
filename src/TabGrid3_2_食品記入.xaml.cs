/*
 * Manages a ten-row food entry panel, where each row has a category combo box, an auto-complete
 * name box, a calorie text box, a picker button and a keypad button, all found by two-digit names
 * or compared against the sender. Items travel as "category:name" strings. SetList1 fills every
 * category box. SetList2 then splits the full item list into per-row suggestion lists, filtered by
 * the row's selected category. SetData and GetData move one row in or out in that string form.
 * Name or category changes look up calories through MainWnd.fLog. Every calorie change recomputes
 * the total label, and calorie text edits also raise ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Resources;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid3_2_食品記入.xaml の相互作用ロジック
    /// </summary>
    public partial class TabGrid3_2_食品記入 : UserControl
    {
        public TabGrid3_2_食品記入()
        {
            // The rows' controls must exist before the per-row suggestion lists are built, because
            // later steps look them up by name.
            InitializeComponent();
        
            // Holds one suggestion list per row, at index row-1. SetList2 and
            // ComboBox_SelectionChanged reuse these lists and refill them in place.
            アイテムList = new List<string>[10];
            for (int i = 0; i < 10; i++)
            {
                アイテムList[i] = new List<string>() ;
            }
        }

        /// <summary>
        /// Must be set by the owner before a picker, keypad or calorie lookup runs. It serves as
        /// the dialogs' owner and supplies fLog.GetCalorie.
        /// </summary>
        public MainWindow MainWnd;
        /// <summary>
        /// Full item list in "category:name" form, set by SetList2. While it is null, category
        /// changes do not rebuild suggestions.
        /// </summary>
        List<string> autoCompleteBoxList;
        List<string>[] アイテムList;

        /// <summary>
        /// Category names in combo-box order, so a row's SelectedIndex indexes straight into this
        /// list.
        /// </summary>
        List<string> 分類List;
        /// <summary>
        /// Gives all ten category boxes the same list and clears their selection, then refreshes
        /// the total. Call it before SetList2, because SetList2 reads 分類List for any row that has a
        /// selection.
        /// </summary>
        public void SetList1(List<string> soc)
        {
            分類List = soc;
            for (int i = 1; i <= 10; i++)
            {
                string name = string.Format("comboBox{0:00}", i);
                ComboBox tx = FindName(name) as ComboBox;
                tx.ItemsSource = soc;
                tx.SelectedIndex = -1;
            }
            集計();
        }
        
        /// <summary>
        /// Rebuilds each row's suggestions from soc by keeping the entries whose text before the
        /// first ':' equals the row's category, and stripping that prefix. For example, with
        /// category 果物 and soc ["果物:りんご", "肉:鶏肉", "水"], the row gets ["りんご"]. An entry with no ':'
        /// is skipped, and "a:b:c" yields "b:c" under category "a". A row with no category gets an
        /// empty list.
        /// </summary>
        public void SetList2(List<string> soc)
        {
            autoCompleteBoxList = soc;
            for (int i = 1; i <= 10; i++)
            {
                string name = string.Format("textBoxName{0:00}", i);
                AutoCompleteBox tx = FindName(name) as AutoCompleteBox;

                name = string.Format("comboBox{0:00}", i);
                ComboBox box = FindName(name) as ComboBox;

                アイテムList[i-1].Clear();
                int nSel = box.SelectedIndex;
                if (nSel != -1)
                {
                    string cate = 分類List[nSel];
                    foreach (string a in soc)
                    {
                        int n = a.IndexOf(':');
                        if (n < 0) continue;
                        if (a.Substring(0, n) != cate) continue;

                        アイテムList[i-1].Add(a.Substring(n + 1));
                    }
                }
                // Set to something else first, as in the category handler, so that a second call,
                // which assigns the same list again, still refreshes the box.
                tx.ItemsSource = "";
                tx.ItemsSource = アイテムList[i - 1];
            }
        }

        /// <summary>
        /// Puts the caret in the first food name when the panel loads.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            textBoxName01.Focus();
        }

        #region ValueChanged
        /// <summary>
        /// Wraps the routed event so handlers attach and detach through ValueChangedEvent.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<Int32> ValueChanged
        {
            add { AddHandler(TabGrid3_2_食品記入.ValueChangedEvent, value); }
            remove { RemoveHandler(TabGrid3_2_食品記入.ValueChangedEvent, value); }
        }

        /// <summary>
        /// Bubbling event registered under the name "ValueChanged2". It is raised with old and new
        /// values of 0, so listeners must read the rows themselves, for example through GetData.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent =
        EventManager.RegisterRoutedEvent("ValueChanged2", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Int32>), typeof(TabGrid3_2_食品記入));
        #endregion

        /// <summary>
        /// Fills row item, from 1 to 10, and ignores other numbers. An empty name or a calorie of 0
        /// or less clears the whole row. Otherwise name splits at its first ':' into category text
        /// and food name. If name has no ':', the row's category and name are left as they were and
        /// only the calorie is written.
        /// </summary>
        public void SetData(int item, string name, int cal)
        {
            if (item < 1 || item > 10) return;

            string b = string.Format("textBoxName{0:00}", item);
            AutoCompleteBox tx = FindName(b) as AutoCompleteBox;

            b = string.Format("textBoxCal{0:00}", item);
            TextBox tx2 = FindName(b) as TextBox;

            b = string.Format("comboBox{0:00}", item);
            ComboBox box = FindName(b) as ComboBox;

            if (name == "" || cal <= 0)
            {
                tx2.Text = "";
                box.SelectedIndex = -1;
                tx.Text = "";
            }
            else
            {
                int n = name.IndexOf(':');
                if (n >= 0)
                {
                    box.Text = name.Substring(0, n);
                    tx.Text = name.Substring(n + 1);
                }
                
                tx2.Text = cal.ToString();
            }
            集計();
        }

        /// <summary>
        /// Reads row item back as "category:name" plus calories, and gives "" and 0 for an
        /// out-of-range row. A blank name gives name "". A row with no selected category is labeled
        /// "その他". Calorie text that does not parse gives 0; for example, "abc" gives 0 and "150"
        /// gives 150.
        /// </summary>
        public void GetData(int item, out string name, out int cal)
        {
            name = "";
            cal = 0;

            if (item < 1 || item > 10) return;

            string b = string.Format("comboBox{0:00}", item);
            ComboBox box = FindName(b) as ComboBox;

            name = box.Text;

            b = string.Format("textBoxName{0:00}", item);
            AutoCompleteBox tx = FindName(b) as AutoCompleteBox;

            if (tx.Text.Trim() == "")
            {
                name = "";
            }
            else
            {
                string cate = "";
                if (box.SelectedIndex == -1)
                {
                    cate = "その他";
                }
                else
                {
                    cate = box.Text;
                }
                name = cate + ":" + tx.Text.Trim();
            }

            b = string.Format("textBoxCal{0:00}", item);
            TextBox tx2 = FindName(b) as TextBox;
            cal = 0;
            if (int.TryParse(tx2.Text, out cal) == false)
            {
                cal = 0;
            }
        }

        ////////////////////////////////////////////// テキストボックス van

        private void TextBoxName_DropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            // Matches the closed drop-down to its row so the calorie lookup uses that row's
            // category and calorie box.
            if (sender == textBoxName01)
            {
                SearchCal(comboBox01,textBoxName01, textBoxCal01) ;
            }
            else if (sender == textBoxName02)
            {
                SearchCal(comboBox02,textBoxName02, textBoxCal02);
            }
            else if (sender == textBoxName03)
            {
                SearchCal(comboBox03,textBoxName03, textBoxCal03);
            }
            else if (sender == textBoxName04)
            {
                SearchCal(comboBox04,textBoxName04, textBoxCal04);
            }
            else if (sender == textBoxName05)
            {
                SearchCal(comboBox05,textBoxName05, textBoxCal05);
            }
            else if (sender == textBoxName06)
            {
                SearchCal(comboBox06,textBoxName06, textBoxCal06);
            }
            else if (sender == textBoxName07)
            {
                SearchCal(comboBox07,textBoxName07, textBoxCal07);
            }
            else if (sender == textBoxName08)
            {
                SearchCal(comboBox08, textBoxName08, textBoxCal08);
            }
            else if (sender == textBoxName09)
            {
                SearchCal(comboBox09,textBoxName09, textBoxCal09);
            }
            else if (sender == textBoxName10)
            {
                SearchCal(comboBox10,textBoxName10, textBoxCal10);
            }
        }

        /// <summary>
        /// Any edit to a calorie box refreshes the total and notifies listeners, including edits
        /// made by SetData, SearchCal or the keypad.
        /// </summary>
        private void TextBoxCal_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tx = sender as TextBox;
            Int32 n = 0;
            Int32.TryParse(tx.Text, out n);

            集計();
            RoutedPropertyChangedEventArgs<int> arg = new RoutedPropertyChangedEventArgs<int>(0, 0, ValueChangedEvent);
            RaiseEvent(arg);
        }

        ////////////////////////////////////////////// テキストボックス van

        ////////////////////////////////////////////// Button van

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // The three chains below map the pressed button to its row's name box, calorie box and
            // category box. All three must stay in the same row order.
            AutoCompleteBox tx = null;

            if (sender == Btn01)
            {
                tx = textBoxName01;
            }
            else if (sender == Btn02)
            {
                tx = textBoxName02;
            }
            else if (sender == Btn03)
            {
                tx = textBoxName03;
            }
            else if (sender == Btn04)
            {
                tx = textBoxName04;
            }
            else if (sender == Btn05)
            {
                tx = textBoxName05;
            }
            else if (sender == Btn06)
            {
                tx = textBoxName06;
            }
            else if (sender == Btn07)
            {
                tx = textBoxName07;
            }
            else if (sender == Btn08)
            {
                tx = textBoxName08;
            }
            else if (sender == Btn09)
            {
                tx = textBoxName09;
            }
            else if (sender == Btn10)
            {
                tx = textBoxName10;
            }

            TextBox tx2 = null;

            if (sender == Btn01)
            {
                tx2 = textBoxCal01;
            }
            else if (sender == Btn02)
            {
                tx2 = textBoxCal02;
            }
            else if (sender == Btn03)
            {
                tx2 = textBoxCal03;
            }
            else if (sender == Btn04)
            {
                tx2 = textBoxCal04;
            }
            else if (sender == Btn05)
            {
                tx2 = textBoxCal05;
            }
            else if (sender == Btn06)
            {
                tx2 = textBoxCal06;
            }
            else if (sender == Btn07)
            {
                tx2 = textBoxCal07;
            }
            else if (sender == Btn08)
            {
                tx2 = textBoxCal08;
            }
            else if (sender == Btn09)
            {
                tx2 = textBoxCal09;
            }
            else if (sender == Btn10)
            {
                tx2 = textBoxCal10;
            }

            ComboBox cbox = null;

            if (sender == Btn01)
            {
                cbox = comboBox01;
            }
            else if (sender == Btn02)
            {
                cbox = comboBox02;
            }
            else if (sender == Btn03)
            {
                cbox = comboBox03;
            }
            else if (sender == Btn04)
            {
                cbox = comboBox04;
            }
            else if (sender == Btn05)
            {
                cbox = comboBox05;
            }
            else if (sender == Btn06)
            {
                cbox = comboBox06;
            }
            else if (sender == Btn07)
            {
                cbox = comboBox07;
            }
            else if (sender == Btn08)
            {
                cbox = comboBox08;
            }
            else if (sender == Btn09)
            {
                cbox = comboBox09;
            }
            else if (sender == Btn10)
            {
                cbox = comboBox10;
            }

            // The picker receives the categories, the row's current selection and the full item
            // list. On OK, its chosen category and name are written back and the calories looked
            // up.
            Windowアイテム選択2 wnd = new Windowアイテム選択2();
            wnd.Owner = MainWnd;
            wnd.分類List = 分類List;
            wnd.nSel = cbox.SelectedIndex;
            wnd.item = autoCompleteBoxList;
            bool? result = wnd.ShowDialog();
            if (result == true)
            {
                cbox.SelectedIndex = wnd.nSel;
                tx.Text = wnd.name;
                SearchCal(cbox,tx, tx2);
            }
            // Focus returns to the name box whether the dialog was accepted or cancelled.
            tx.Focus();
            集計();
        }

        private void Btn0_Click(object sender, RoutedEventArgs e)
        {
            // Maps keypad buttons Btn21 to Btn30 onto calorie rows 1 to 10.
            TextBox tx = null;

            if (sender == Btn21)
            {
                tx = textBoxCal01;
            }
            else if (sender == Btn22)
            {
                tx = textBoxCal02;
            }
            else if (sender == Btn23)
            {
                tx = textBoxCal03;
            }
            else if (sender == Btn24)
            {
                tx = textBoxCal04;
            }
            else if (sender == Btn25)
            {
                tx = textBoxCal05;
            }
            else if (sender == Btn26)
            {
                tx = textBoxCal06;
            }
            else if (sender == Btn27)
            {
                tx = textBoxCal07;
            }
            else if (sender == Btn28)
            {
                tx = textBoxCal08;
            }
            else if (sender == Btn29)
            {
                tx = textBoxCal09;
            }
            else if (sender == Btn30)
            {
                tx = textBoxCal10;
            }

            // The keypad starts from the box's trimmed text, and its result replaces the text only
            // when the dialog returns true.
            Window10キー wnd = new Window10キー();
            wnd.Owner = MainWnd;
            wnd.SetDefault(tx.Text.Trim());
            bool? result = wnd.ShowDialog();
            if (result == true)
            {
                tx.Text = wnd.dat;
            }
            tx.Focus();
            集計();

            return;
        }

        /// <summary>
        /// Looks up calories for the row's "category:name" key, using "その他" when no category is
        /// selected, just as GetData builds the key. A blank name or a lookup result of 0 leaves
        /// the calorie box untouched, so a value typed by hand survives an unknown food.
        /// </summary>
        void SearchCal(ComboBox box, AutoCompleteBox tx, TextBox tx2)
        {
            string s = tx.Text.Trim();
            if (s == "")
            {
                return;
            }

            string cate = "";
            if (box.SelectedIndex == -1)
            {
                cate = "その他";
            }
            else
            {
                cate = box.Text;
            }

            s = cate + ":" + s;

            int n = MainWnd.fLog.GetCalorie(s);
            if (n == 0)
            {
                return;
            }
            tx2.Text = n.ToString();
            集計();
        }

        ////////////////////////////////////////////// Button van


        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes that occur before SetList2 has supplied items, such as the resets
            // in SetList1, do nothing here.
            if (autoCompleteBoxList == null) {
                return;
            }

            // The two chains map the changed combo box to its name box and to its 0-based row
            // index for アイテムList, and they must agree row for row.
            AutoCompleteBox tx = null;
            if (sender == this.comboBox01)
            {
                tx = this.textBoxName01;
            }
            else if (sender == this.comboBox02)
            {
                tx = this.textBoxName02;
            }
            else if (sender == this.comboBox03)
            {
                tx = this.textBoxName03;
            }
            else if (sender == this.comboBox04)
            {
                tx = this.textBoxName04;
            }
            else if (sender == this.comboBox05)
            {
                tx = this.textBoxName05;
            }
            else if (sender == this.comboBox06)
            {
                tx = this.textBoxName06;
            }
            else if (sender == this.comboBox07)
            {
                tx = this.textBoxName07;
            }
            else if (sender == this.comboBox08)
            {
                tx = this.textBoxName08;
            }
            else if (sender == this.comboBox09)
            {
                tx = this.textBoxName09;
            }
            else if (sender == this.comboBox10)
            {
                tx = this.textBoxName10;
            }

            Int32 index = 0;
            if (sender == this.comboBox01)
            {
                index = 0;
            }
            else if (sender == this.comboBox02)
            {
                index = 1;
            }
            else if (sender == this.comboBox03)
            {
                index = 2;
            }
            else if (sender == this.comboBox04)
            {
                index = 3;
            }
            else if (sender == this.comboBox05)
            {
                index = 4;
            }
            else if (sender == this.comboBox06)
            {
                index = 5;
            }
            else if (sender == this.comboBox07)
            {
                index = 6;
            }
            else if (sender == this.comboBox08)
            {
                index = 7;
            }
            else if (sender == this.comboBox09)
            {
                index = 8;
            }
            else if (sender == this.comboBox10)
            {
                index = 9;
            }

            ComboBox box = sender as ComboBox;

            // Uses the same filtering as SetList2, applied to this row alone.
            アイテムList[index].Clear();
            int nSel = box.SelectedIndex;
            if (nSel != -1)
            {
                string cate = 分類List[nSel];
                foreach (string a in autoCompleteBoxList)
                {
                    int n = a.IndexOf(':');
                    if (n < 0) continue;
                    if (a.Substring(0, n) != cate) continue;

                    アイテムList[index].Add(a.Substring(n + 1));
                }
            }
            // Assigning another source first forces the box to refresh, because the list object
            // itself is the same one that was cleared and refilled.
            tx.ItemsSource = "";
            tx.ItemsSource = アイテムList[index];
        }

        /// <summary>
        /// Adds up every calorie box, counting text that does not parse as 0. For example, "120",
        /// "abc" and "80" give 200. A sum of 0 shows an empty label instead of "0".
        /// </summary>
        private void 集計()
        {
            Int32 n = 0;
            Int32 m = 0;
            for (int i = 1; i <= 10; i++)
            {
                string b = string.Format("textBoxCal{0:00}", i);
                TextBox tx2 = FindName(b) as TextBox;

                n = 0;
                if (int.TryParse(tx2.Text, out n) == false)
                {
                    n = 0;
                }
                m += n;
            }
            if (m == 0)
            {
                this.合計label.Content = "";
                return;
            }

            this.合計label.Content = m.ToString("#0");
            return;
        }


    }


}
