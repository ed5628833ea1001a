/*
 * Provides a numeric up-down box for decimal values, built from NUDTextBox and two buttons. The
 * buttons, the Up and Down keys and the mouse wheel each read the current text, add or subtract
 * Increment, clamp the result to Minvalue and to Maxvalue when Maxvalue is not 0, and write it
 * back with one decimal place. Every write lands in NUDTextBox_TextChanged. That handler replaces
 * unparsable text with startvalue, or otherwise raises the bubbling ValueChanged event with the
 * parsed number as NewValue and 0.0 as OldValue. Losing focus raises the same event again for the
 * current text.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ウエイト日誌
{
    /// <summary>
    /// DoubleUpDown.xaml の相互作用ロジック
    /// </summary>
    public partial class DoubleUpDown : UserControl
    {
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<double>), typeof(DoubleUpDown));
        // 公開用のイベントとして宣言
        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public double Minvalue { get; set; }
        public double Maxvalue { get; set; }
        public double startvalue { get; set; }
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
        public double Increment { get; set; } = 0.1;
        public string FormatString { get; set; } = "0.0";
        public DoubleUpDown()
        {
            InitializeComponent();

            // startvalue is still 0 here, because values set on a new control are assigned only
            // after its constructor runs, so the box starts as 0.
            NUDTextBox.Text = startvalue.ToString();
        }

        private void NUDButtonUP_Click(object sender, RoutedEventArgs e)
        {
            double sdata;
            if (NUDTextBox.Text != "")
            {
                sdata = Convert.ToDouble(NUDTextBox.Text);
            }
            else
            {
                sdata = 0;
            }
            // A Maxvalue of 0 means no upper limit. Example: with Maxvalue 10, text 9.95 and
            // Increment 0.1, the sum is 10.05, so the text becomes 10.0; the next click reads 10
            // and does nothing.
            if (Maxvalue != 0)
            {
                if (sdata == Maxvalue) return;

                if (sdata + Increment >= Maxvalue)
                {
                    NUDTextBox.Text = string.Format("{0:F1}", Maxvalue);
                    return;
                }
            }
            NUDTextBox.Text = string.Format("{0:F1}", (sdata + Increment));
        }

        private void NUDButtonDown_Click(object sender, RoutedEventArgs e)
        {
            double sdata;
            if (NUDTextBox.Text != "")
            {
                sdata = Convert.ToDouble(NUDTextBox.Text);
            }
            else
            {
                sdata = 0;
            }

            // Minvalue always applies, so with its default of 0 the value stays at or above 0:
            // text 0.05 minus 0.1 is clamped to 0.0.
            if (sdata == Minvalue) return;
            if (sdata - Increment <= Minvalue)
            {
                NUDTextBox.Text = string.Format("{0:F1}", Minvalue);
                return;
            }
            NUDTextBox.Text = string.Format("{0:F1}", (sdata - Increment));
        }

        private void NUDTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The arrow keys click the matching button and set its non-public IsPressed through
            // reflection, so the button looks pressed until PreviewKeyUp clears it. The key event
            // is not marked handled.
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
            double ivalue = 0.0;
            // Setting Text here raises TextChanged again, so the nested call reports startvalue
            // and this call reports nothing. Empty text reports 0.
            if ((NUDTextBox.Text != "") && (!double.TryParse(NUDTextBox.Text, out ivalue)))
            {
                NUDTextBox.Text = startvalue.ToString();
                return;
            }
            // Keeps the caret at the end after a button, key or wheel step rewrites the text.
            NUDTextBox.SelectionStart = NUDTextBox.Text.Length; //カーソルを文字列の末尾へ移動

            // iEvenetArgs型の変数argsにオブジェクトを代入したときに発生させるイベントを引数にしてインスタンス化
            RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>(0.0, ivalue, DoubleUpDown.ValueChangedEvent);

            // Raised on every text change, including each keystroke while typing, and OldValue is
            // always 0.0, so only NewValue carries information.
            RaiseEvent(args);  // イベントを  実行する
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            double sdata;
            // Empty or unparsable text counts as 0. Wheel up (Delta >= 0) steps up using the same
            // clamping as the buttons, where a Maxvalue of 0 means no upper limit.
            double.TryParse(NUDTextBox.Text, out sdata);
            if (e.Delta >= 0)
            {
                if (Maxvalue != 0 && sdata == Maxvalue) return;

                if (Maxvalue != 0 && sdata + Increment >= Maxvalue)
                {
                    NUDTextBox.Text = string.Format("{0:F1}", Maxvalue);
                    return;
                }
                NUDTextBox.Text = string.Format("{0:F1}", (sdata + Increment));
            }
            else
            {
                // Downward wheel steps clamp to Minvalue exactly as the down button does.
                if (sdata == Minvalue) return;
                if (sdata - Increment <= Minvalue)
                {
                    NUDTextBox.Text = string.Format("{0:F1}", Minvalue);
                    return;
                }
                NUDTextBox.Text = string.Format("{0:F1}", (sdata - Increment));

            }

        }

        /// <summary>
        /// Writes a whole number, so the box shows it without a decimal part until the next step
        /// reformats it.
        /// </summary>
        public void SetValue(int v)
        {
            NUDTextBox.Text = v.ToString();
        }
        /// <summary>
        /// Returns 0 for empty text or for text that int.TryParse rejects, which includes text with
        /// a decimal part such as 12.5.
        /// </summary>
        public int GetValue()
        {
            int ivalue;
            int.TryParse(NUDTextBox.Text, out ivalue);
            return ivalue;
        }

        private void NUDTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            double ivalue = 0.0;
            // As in TextChanged, replaced text is reported by the nested TextChanged alone.
            if ((NUDTextBox.Text != "") && (!double.TryParse(NUDTextBox.Text, out ivalue)))
            {
                NUDTextBox.Text = startvalue.ToString();
                return;
            }
            NUDTextBox.SelectionStart = NUDTextBox.Text.Length; //カーソルを文字列の末尾へ移動

            // iEvenetArgs型の変数argsにオブジェクトを代入したときに発生させるイベントを引数にしてインスタンス化
            RoutedPropertyChangedEventArgs<double> args = new RoutedPropertyChangedEventArgs<double>(0.0, ivalue, DoubleUpDown.ValueChangedEvent);

            // Raised on each loss of focus, even when the text has not changed since the last
            // ValueChanged.
            RaiseEvent(args);  // イベントを  実行する

        }
    }
}
