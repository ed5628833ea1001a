/*
 * Provides a numeric up-down box for whole numbers, built from NUDTextBox and two buttons. The
 * buttons, the Up and Down keys and the mouse wheel each read the current text, step it by
 * Increment, clamp the result to Minvalue and Maxvalue, and write it back as plain digits. Every
 * write passes through NUDTextBox_TextChanged. That handler swaps unparsable text for Startvalue,
 * or otherwise raises the bubbling ValueChanged event with the parsed number as NewValue and 0 as
 * OldValue. Losing focus raises the same event again.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Controls.Primitives;

namespace ウエイト日誌
{
    /// <summary>
    /// IntegerUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class IntegerUpDown : UserControl
    {
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(IntegerUpDown));
        // 公開用のイベントとして宣言
        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public int Minvalue { get; set; }
        public int Maxvalue { get; set; }
        public int Startvalue { get; set; }
        public string Text
        {
            get
            {
                return NUDTextBox.Text;
            }
            set
            {
                NUDTextBox.Text = value;
            }
        }
        public int Increment { get; set; } = 1;
        public IntegerUpDown()
        {
            InitializeComponent();

            // Startvalue is still 0 here, because values set on a new control are assigned only
            // after the constructor, so the box starts as 0.
            NUDTextBox.Text = Startvalue.ToString();
        }

        private void NUDButtonUP_Click(object sender, RoutedEventArgs e)
        {
            int sdata;
            if (NUDTextBox.Text != "")
            {
                sdata = Convert.ToInt32(NUDTextBox.Text);
            }
            else
            {
                sdata = 0;
            }
            // Maxvalue always applies here, even when it is 0, so with Minvalue and Maxvalue left
            // at 0 every step lands on 0. Example: with Maxvalue 10, Increment 3 and text 8, the
            // sum is 11, so the text becomes 10; another click does nothing.
            if (sdata == Maxvalue) return;

            if (sdata + Increment >= Maxvalue)
            {
                NUDTextBox.Text = Convert.ToString(Maxvalue);
                return;
            }
            NUDTextBox.Text = Convert.ToString(sdata + Increment);
        }

        private void NUDButtonDown_Click(object sender, RoutedEventArgs e)
        {
            int sdata;
            if (NUDTextBox.Text != "")
            {
                sdata = Convert.ToInt32(NUDTextBox.Text);
            }
            else
            {
                sdata = 0;
            }

            if (sdata == Minvalue) return;
            // Example: with Minvalue 0, Increment 3 and text 2, the difference is -1, so the text
            // becomes 0.
            if (sdata - Increment <= Minvalue)
            {
                NUDTextBox.Text = Convert.ToString(Minvalue);
                return;
            }
            NUDTextBox.Text = Convert.ToString(sdata - Increment);
        }

        private void NUDTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The arrow keys click the matching button and set its non-public IsPressed through
            // reflection so it looks pressed; PreviewKeyUp clears it again.
            if (e.Key == Key.Up)
            {
                NUDButtonUP.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                typeof(Button).GetMethod("set_IsPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(NUDButtonUP, new Object[] { true });
            }
            if (e.Key == Key.Down)
            {
                NUDButtonDown.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                typeof(Button).GetMethod("set_IsPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(NUDButtonDown, new Object[] { true });
            }
        }

        private void NUDTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                typeof(Button).GetMethod("set_IsPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(NUDButtonUP, new Object[] { false });
            }
            if (e.Key == Key.Down)
            {
                typeof(Button).GetMethod("set_IsPressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(NUDButtonDown, new Object[] { false });
            }

        }

        private void NUDTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int ivalue = 0;
            // Assigning Startvalue raises TextChanged again, so the nested call reports the
            // restored value and this call reports nothing. Empty text reports 0.
            if ((NUDTextBox.Text != "") && (!int.TryParse(NUDTextBox.Text, out ivalue)))
            {
                NUDTextBox.Text = Startvalue.ToString();
                return;
            }
            // Keeps the caret at the end after a step rewrites the text, so typing continues after
            // the last digit.
            NUDTextBox.SelectionStart = NUDTextBox.Text.Length; //カーソルを文字列の末尾へ移動

            // iEvenetArgs型の変数argsにオブジェクトを代入したときに発生させるイベントを引数にしてインスタンス化
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, ivalue, IntegerUpDown.ValueChangedEvent);

            // Raised on every text change, including each keystroke, and OldValue is always 0, so
            // handlers use only NewValue.
            RaiseEvent(args);  // イベントを  実行する
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            int sdata;
            // Empty or unparsable text counts as 0; up and down wheel steps clamp exactly as the
            // buttons do.
            int.TryParse(NUDTextBox.Text, out sdata);
            if (e.Delta >= 0)
            {
                if (sdata == Maxvalue) return;

                if (sdata + Increment >= Maxvalue)
                {
                    NUDTextBox.Text = Convert.ToString(Maxvalue);
                    return;
                }
                NUDTextBox.Text = Convert.ToString(sdata + Increment);
            }
            else
            {
                if (sdata == Minvalue) return;
                if (sdata - Increment <= Minvalue)
                {
                    NUDTextBox.Text = Convert.ToString(Minvalue);
                    return;
                }
                NUDTextBox.Text = Convert.ToString(sdata - Increment);
            }

        }
        /// <summary>
        /// Writing the text triggers TextChanged, so callers also receive ValueChanged for the new
        /// value.
        /// </summary>
        public void SetValue(int v)
        {
            NUDTextBox.Text = v.ToString();
        }
        /// <summary>
        /// Returns 0 for empty text or for text that int.TryParse rejects.
        /// </summary>
        public int GetValue()
        {
            int ivalue;
            int.TryParse(NUDTextBox.Text, out ivalue);
            return ivalue;
        }

        private void NUDTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            int ivalue = 0;
            // As in TextChanged, replaced text is reported by the nested TextChanged alone.
            if ((NUDTextBox.Text != "") && (!int.TryParse(NUDTextBox.Text, out ivalue)))
            {
                NUDTextBox.Text = Startvalue.ToString();
                return;
            }
            NUDTextBox.SelectionStart = NUDTextBox.Text.Length; //カーソルを文字列の末尾へ移動

            // iEvenetArgs型の変数argsにオブジェクトを代入したときに発生させるイベントを引数にしてインスタンス化
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, ivalue, IntegerUpDown.ValueChangedEvent);

            // Raised on each loss of focus, even when the text is unchanged.
            RaiseEvent(args);  // イベントを  実行する
        }
    }
}
