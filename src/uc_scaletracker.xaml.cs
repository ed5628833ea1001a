/*
 * Wraps slider1 and two repeat buttons, exposing the slider's range, step and value as properties
 * and funnelling all three inputs into one bubbling ValueChanged event. NewValue tells listeners
 * which input fired: 0 for a slider move, 1 and -1 for the two buttons.
 */
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// 体脂肪計設定ユーザコントロールクラス
    /// </summary>
    public partial class ScaleTracker : UserControl
    {
        /// <summary>
        /// These properties pass straight through to slider1, so nothing is stored or checked in
        /// this class.
        /// </summary>
        public double SmallChange { get { return this.slider1.SmallChange; } set { this.slider1.SmallChange = value; } }

        public double Maximum { get { return this.slider1.Maximum; } set { this.slider1.Maximum = value; } }
        public double Minimum { get { return this.slider1.Minimum; } set { this.slider1.Minimum = value; } }
        public double Value{get { return this.slider1.Value; } set { this.slider1.Value = value; } }

        //
        // 'ValueChanged'イベントの作成
        //
        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(
            "ValueChanged",
            RoutingStrategy.Bubble, // イベント発生元のコントロールから親要素へイベントを送出
            typeof(RoutedPropertyChangedEventHandler<int>),
            typeof(ScaleTracker));

        //
        // 'ValueChanged'イベントの追加
        //
        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }


        // ユーザーコントロール初期化
        public ScaleTracker()
        {
          


            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        //スライダーの値が変更された時
        private void slider1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // NewValue 0 marks a slider move; the new position is read back through Value.
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, 0, ValueChangedEvent);
            RaiseEvent(args);
        }

        private void UserRepeatButton_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // NewValue 1 identifies this button; the handler does not change the slider.
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, 1, ValueChangedEvent);
            RaiseEvent(args);
        }

        private void UserRepeatButton_ValueChanged_1(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // NewValue -1 identifies the other button; it too leaves the slider untouched.
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, -1, ValueChangedEvent);
            RaiseEvent(args);
        }
    }
}
