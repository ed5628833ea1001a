/*
 * Moves a window of days over a list of weight records (recMode 0) or calorie records (any other
 * recMode) and tells the parent each time the window moves. rp is the index of the first record
 * shown, and the window covers _week * 7 records. The slider, the day buttons and the month
 * buttons each change rp or _week, keep rp between recMin and recMax, then call EventSet. The
 * lists, recMax and recMin must be filled before any navigation, because GetDate indexes the
 * chosen list at rp directly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace ウエイト日誌
{
    /// <summary>
    /// DayTrackerG.xaml の相互作用ロジック
    /// </summary>
    public partial class DayTrackerG : UserControl
    {
        //**** 外部との通信のための新規ルーティングイベントを生成 ****
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged3", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(DayTrackerG));
        // 公開用のイベントとして宣言
        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public DayTrackerG()
        {
            InitializeComponent();
            // Starts with a one-week window, because the forward checks read _week rather than the
            // slider.
            _week = 1;
        }

        public int recMode  = 0;    //  0 体重
                                    //  1 カロリー
        public int recMax = 0;      //  記録数
        public int recMin = 0;      //  開始位置
        public int rp =0;           //  現在の位置

        public List<WeightClass> wArry = new List<WeightClass>();  //  体重データ
        public List<CalorieClass> cArry = new List<CalorieClass>();//  カロリーデータ
        public int _week;
        public int week
        {
            get
            {
                _week = (int)slider1.Value;
                return _week;
            }
            set
            {
                _week = value;
                slider1.Value = value;
            }
        }

        /// <summary>
        /// Shows the month of record rp when loaded, without raising ValueChanged3.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            DateTime? da = GetDate(rp);
            if (da == null) return;
            label1.Content = da.Value.ToString("yyyy年MM月");

        }

        // 1日戻ボタン
        private void UserRepeatButton1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (rp <= recMin)
            {
                Win32Class.errBeep();
                return;
            }
            rp--;
            EventSet();

        }

        // 1日進むボタン
        private void UserRepeatButton2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // Refuses when the window's last index, rp + _week * 7 - 1, already reaches the last
            // record. Example: recMax 30, one week and rp 22 give 28, so rp moves to 23 and the
            // window is 23..29; at rp 23 the sum is 29 and it beeps.
            if (rp + _week * 7 - 1 >= recMax - 1)
            {
                Win32Class.errBeep();
                return;
            }
            rp++;
            EventSet();

        }

        // 前月に移動
        private void UserRepeatButton3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (rp <= recMin)
            {
                Win32Class.errBeep();
                return;
            }
            DateTime? da = GetDate(rp);
            if (da == null) return;

            // Goes back to the first day of the previous month and treats each index step as one
            // day. From 15 March, d2 is 1 February and df is 42 days, so rp drops by 42 and is
            // then clamped to recMin.
            DateTime d1 = da.Value.AddMonths(-1);
            DateTime d2 = new DateTime(d1.Year, d1.Month, 1);

            TimeSpan df = da.Value - d2;
            rp -= df.Days;
            if (rp < recMin)
            {
                rp = recMin;
            }

            EventSet();

        }

        // 翌月に移動
        private void UserRepeatButton4_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {

            if (rp + _week * 7 - 1 >= recMax - 1)
            {
                Win32Class.errBeep();
                return;
            }
            DateTime? da = GetDate(rp);
            if (da == null) return;

            // Moves to the first day of the next month: from 15 March, d2 is 1 April, so rp rises
            // by 17.
            DateTime d1 = da.Value.AddMonths(1);
            DateTime d2 = new DateTime(d1.Year, d1.Month, 1);

            TimeSpan df = d2 - da.Value;
            rp += df.Days;
            // Pulls the window back so it ends exactly on the last record: recMax 100, two weeks
            // and rp 90 give 104, so rp becomes 86 and the window is 86..99.
            if (rp + _week * 7 >= recMax -1)
            {
                rp = recMax - _week * 7;
            }
            EventSet();
        }

        private void Slider_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Keeps the window's end fixed while its length changes. With rp 10 and one week the
            // window ends at 17, so switching to two weeks gives rp 3; a result below recMin is
            // clamped.
            int orp = rp + _week * 7;
            _week = (int)e.NewValue;
            rp = orp - (_week * 7);
            if (rp < recMin)
            {
                rp = recMin;
            }
            EventSet();
        }

        /// <summary>
        /// Writes the year and month of record rp to label1, then raises ValueChanged3 with 0 for
        /// both values, so handlers must read rp and week from the control.
        /// </summary>
        public void EventSet()
        {
            DateTime? da = GetDate(rp);
            if (da == null) return;

            label1.Content = da.Value.ToString("yyyy年MM月");

            // イベントを  実行する
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, 0, DayTrackerG.ValueChangedEvent);
            RaiseEvent(args);
        }
        private DateTime? GetDate(int rp)
        {
            DateTime? da;

            // With both lists empty there is no date, so EventSet neither updates the label nor
            // raises the event.
            if ((wArry.Count == 0)
             && (cArry.Count == 0))
            {
                return null;
            }

            if (recMode == 0)
            {
                if (wArry == null) return null;

                da = wArry[rp].date2;
            }

            else
            {
                if (cArry == null) return null;

                da = cArry[rp].date2;
            }
            return da;

        }
    }
}
