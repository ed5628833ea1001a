/*
 * Numeric keypad dialog that builds up to eight characters of input and mirrors it on label01 and
 * label02. On OK it returns label01's text in dat with DialogResult true. An operator button
 * stores the shown value and an operator code. The next entry becomes the right operand, and
 * btnE_Click, OK or another operator combines the two.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// Window10キー.xaml の相互作用ロジック
    /// </summary>
    public partial class Window10キー : Window
    {
        public string dat;

        /// <summary>
        /// Left operand captured by an operator button; reset to 0 after each evaluation.
        /// </summary>
        double soc;
        /// <summary>
        /// Pending operator: 0 none, 1 divide, 2 multiply, 3 subtract, 4 add.
        /// </summary>
        int op;

        public Window10キー()
        {
            InitializeComponent();
            dat = "";

            label01.Content = dat;
            label02.Content = dat;
        }

        public void SetDefault(string dat)
        {
            // The parameter hides the field, so dat stays unchanged: the first digit typed
            // replaces the shown default, while OK without typing returns the default.
            label01.Content = dat;
            label02.Content = dat;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            dat = "";
            label01.Content = dat;
            label02.Content = dat;
            op = 0;
            soc = 0;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // A pending operator is applied before closing, an empty right operand counting as 0,
            // so "12+3" then OK returns "15" and "12+" then OK returns "12".
            if (op != 0) {
                btnE_Click(sender, e);
            }
            dat = (string)label01.Content;
            if (dat == "") {
                DialogResult = true;
                return;
            }
            DialogResult = true;
        }
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Input stops silently at eight characters; a sender matching no digit button appends
            // nothing.
            if (dat.Length >= 8) {
                return;
            }
            string q="";
            if (sender == btn0) q = "0";
            if (sender == btn1) q = "1";
            if (sender == btn2) q = "2";
            if (sender == btn3) q = "3";
            if (sender == btn4) q = "4";
            if (sender == btn5) q = "5";
            if (sender == btn6) q = "6";
            if (sender == btn7) q = "7";
            if (sender == btn8) q = "8";
            if (sender == btn9) q = "9";
            dat = dat + q;

            label01.Content = dat;
            label02.Content = dat;
        }
        private void btnP_Click(object sender, RoutedEventArgs e)
        {
            if (dat.Length >= 8) {
                errBeep();
                return;
            }
            // A second decimal point is ignored, and a point typed first becomes "0.".
            if (dat.IndexOf('.') >= 0) {
                return;
            }
            if (dat.Length == 0) {
                dat = "0";
            }
            dat = dat + ".";
            label01.Content = dat;
            label02.Content = dat;
        }
        private void btnC_Click(object sender, RoutedEventArgs e)
        {
            // Chains operations: with "2+3" pending, pressing another operator first shows 5 and
            // then stores 5 as the new left operand.
            if (op != 0) {
                btnE_Click(sender, e);
            }

            // Reads the display, not dat, because evaluation leaves dat empty after showing its
            // result; an empty display leaves no operator pending.
            dat = (string)label01.Content;
            if (dat == "") {
                return;
            }
            if (!double.TryParse(dat, out soc)) {
                soc = 0;
            }
            op = 0;
            if (sender==btn11) op = 1;
            if (sender==btn12) op = 2;
            if (sender==btn13) op = 3;
            if (sender==btn14) op = 4;
            // Emptying dat makes the next digit start the right operand while the left value stays
            // on screen.
            dat = "";
        }
        private void btnE_Click(object sender, RoutedEventArgs e)
        {
            if (op == 0) {
                soc = 0;
                return;
            }

            double n;
            // An empty or unparseable right operand counts as 0.
            if (!double.TryParse(dat, out n)) {
                n = 0;
            }
            double w;
            if (op == 1) {
                w = soc / n;
            } else if (op == 2) {
                w = soc * n;
            } else if (op == 3) {
                w = soc - n;
            } else if (op == 4) {
                w = soc + n;
            } else {
                op = 0;
                soc = 0;
                return;
            }
            op = 0;
            soc = 0;
            // One decimal place, dropped when it is zero: 7÷2 gives "3.5", while 6÷2 gives "3.0"
            // and then "3".
            dat = w.ToString("#0.0");
            if (dat.IndexOf(".0") >=0) {
                dat = w.ToString("#0");
            }

            // Results longer than eight characters beep and blank the display.
            if (dat.Length > 8) {
                errBeep();
                dat = "";
            }

            label01.Content = dat;
            label02.Content = dat;
            // Cleared so the next digit starts a fresh entry instead of appending to the result.
            dat = "";
        }

        private void errBeep()
        {
            System.Console.Beep(1080, 100);
            System.Console.Beep(1080, 100);
        }
    }
}
