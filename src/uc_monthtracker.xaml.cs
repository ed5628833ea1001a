/*
 * Year-month picker that keeps rp inside a window running from ten years before today up to today,
 * where today is whatever SetDate last received. Four repeat-button handlers step rp back or
 * forward by a month or a year, beep at the window edges, and call EventSet, which redraws the
 * label and raises the bubbling ValueChanged event. The event carries no value, so listeners read
 * rp after it fires.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// 年月選択ユーザコントロールクラス
    /// </summary>
    public partial class MonthTracker : UserControl
    {
        //
        // 'ValueChanged'イベントの作成
        //
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(
            "ValueChanged",
            RoutingStrategy.Bubble, // イベント発生元のコントロールから親要素へイベントを送出
            typeof(RoutedPropertyChangedEventHandler<int>),
            typeof(MonthTracker));

        //
        // 'ValueChanged'イベントの追加
        //
        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        //*表示する年月*******************************************************
        public DateTime rp;                         //ここでの全ての処理はrp(現在の年月)に対して行う
        /// <summary>
        /// Upper bound of the window; the lower bound is always derived as today.AddYears(-10).
        /// </summary>
        public DateTime today;                      //制限用当日日付

        //*ユーザーコントロールが読み込まれた時****************************
        public MonthTracker()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {


        }

        //*初期化メソッド****************************************************
        //年月を変更するもの
        public void SetDate(DateTime dd)
        {
            // Both fields take dd, so the given date becomes both the start point and the newest
            // reachable month; no event is raised here.
            rp = dd;
            today = dd;

            label1.Content = string.Format("{0}年{1:00}月", rp.Year, rp.Month);
        }

        //*戻るボタンが押された時********************************************
        //月を前に変更するもの
        private void UserRepeatButton1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Refuses the step when the previous month would fall before the lower bound, so rp
            // sitting exactly on the bound is refused too.
            if (rp.AddMonths(-1) < today.AddYears(-10))
            {
                Win32Class.errBeep();
                return;
            }

            rp = rp.AddMonths(-1);

            EventSet();
        }

        //*進むボタンが押された時********************************************
        //月を後に変更する
        private void UserRepeatButton2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // AddMonths keeps the day or clips it to the month's last day, so rp on day 31 can
            // drift to day 30; later comparisons with today use the drifted day.
            if (rp.AddMonths(1) > today)
            {
                Win32Class.errBeep();
                return;
            }

            rp = rp.AddMonths(1);

            EventSet();
        }

        //*戻るボタンが押された時********************************************
        //年を前に変更する
        private void UserRepeatButton3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Exact equality only; an rp less than a year above the bound is snapped onto it by
            // the branch below, and the next press then beeps here.
            if (rp == today.AddYears(-10))//MinValue以前かどうか
            {
                Win32Class.errBeep();
                return;
            }

            if (rp.AddYears(-1) < today.AddYears(-10))
            {
                rp = today.AddYears(-10);
            }
            else
            {
                rp = rp.AddYears(-1);
            }

            EventSet();
        }

        //*進むボタンが押された時********************************************
        //年を後に変更する
        private void UserRepeatButton4_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (rp == today)//MaxValue以降かどうか
            {
                Win32Class.errBeep();
                return;
            }

            // Jumping past today clamps rp to today exactly, so the following press meets the
            // equality test above and beeps.
            if (rp.AddYears(1) > today)
            {
                rp = today;
            }
            else
            {
                rp = rp.AddYears(1);
            }

            EventSet();
        }

        //*イベント発生******************************************************
        public void EventSet()
        {
            // Month is padded to two digits, so month 3 shows as 03.
            label1.Content = string.Format("{0}年{1:00}月", rp.Year, rp.Month);

            // Old and new values are both 0; the event only signals that rp changed.
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, 0, ValueChangedEvent);
            RaiseEvent(args);
        }
    }
}
