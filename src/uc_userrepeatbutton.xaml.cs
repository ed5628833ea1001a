/*
 * Wraps the inner button btn and re-raises each of its clicks as a bubbling routed event, so
 * parent controls can subscribe through ValueChanged.
 */
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// UserRepeatButton.xaml の相互作用ロジック
    /// </summary>
    public partial class UserRepeatButton : UserControl
    {
        /// <summary>
        /// Registered under the name Click but exposed as the ValueChanged event; both refer to
        /// this one RoutedEvent.
        /// </summary>
        public static readonly RoutedEvent ClickEvent =
        EventManager.RegisterRoutedEvent(
            "Click",
            RoutingStrategy.Bubble, // イベント発生元のコントロールから親要素へイベントを送出
            typeof(RoutedPropertyChangedEventHandler<int>),
            typeof(UserRepeatButton));

        //
        // 'Click'イベントの追加
        //
        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        //
        // プロパティの定義
        //
        public string Text { get { return (string)this.btn.Content; } set { this.btn.Content = value; } }

        public UserRepeatButton()
        {
            InitializeComponent();
        }


        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Old and new values are both 0; the event signals a click and carries no data.
            RoutedPropertyChangedEventArgs<int> args = new RoutedPropertyChangedEventArgs<int>(0, 0, UserRepeatButton.ClickEvent);
            RaiseEvent(args);
        }
    }
}
