/*
 * Scrolls one or two messages from right to left across the control, drawing each message in two
 * text blocks that always move together. A DispatcherTimer drives the scroll. A tick with LedFlg 0
 * places the blocks at the right edge, loads the message chosen by LedStep and switches to 45 ms
 * ticks. Later ticks move the blocks one pixel left until the text is fully past the left edge.
 * After that the second message follows in 4 seconds when it is set; otherwise the first message
 * repeats after 60 seconds. stop only sets a flag, and the next tick acts on it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ウエイト日誌
{
    /// <summary>
    /// Marquee.xaml の相互作用ロジック
    /// </summary>
    public partial class Marquee : UserControl
    {
        DispatcherTimer dispatcherTimer1;
        private string LedMsg1 = "";
        private string LedMsg2 = "";
        private int LedPos;
        private int LedFlg;
        public int LedStep;

        private int stopFlag;
        /// <summary>
        /// Guards LedMsg1 and LedMsg2, so a tick never loads a pair that dataSet has only half
        /// replaced.
        /// </summary>
        private object syncObject = new object();
        public Marquee()
        {
            InitializeComponent();

            dispatcherTimer1 = new DispatcherTimer(DispatcherPriority.ApplicationIdle);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            textBlock91.Text = "";
            textBlock92.Text = "";
            LedPos = 0;

        }
        public void dataSet(string msg1, string msg2)
        {
            lock (syncObject)
            {
                LedMsg1 = msg1;
                LedMsg2 = msg2;
            }
        }
        public void stop()
        {
            stopFlag = 1;
        }
        public void start()
        {
            dispatcherTimer1 = new DispatcherTimer(DispatcherPriority.ApplicationIdle);
            // The first tick, which loads the text, comes 4 seconds after start.
            dispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 4);
            dispatcherTimer1.Tick += new System.EventHandler(dispatcherTimer_Tick1);

            LedPos = 0 - (int)textBlock91.ActualWidth;
            textBlock91.Margin = new Thickness(LedPos, 0, 0, 0);
            textBlock92.Margin = new Thickness(LedPos, 0, 0, 0);

            dispatcherTimer1.Start();
            stopFlag = 0;
            LedFlg = 0;


        }
        private void dispatcherTimer_Tick1(object sender, System.EventArgs e)
        {

            if (stopFlag != 0)
            {
                dispatcherTimer1.Stop();
                textBlock91.Text =
                textBlock92.Text = "";
                return;
            }

            if (LedFlg == 0)
            {
                // Scrolling moves one pixel per 45 ms tick. A 400-pixel control and 300-pixel text
                // take 701 ticks per pass, about 32 seconds.
                dispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 0,  45);
                LedPos = (int)this.ActualWidth;
                if (LedPos < 0)
                {
                    LedPos = 0;
                }

                textBlock91.Margin = new Thickness(LedPos, 0, 0, 0);
                textBlock92.Margin = new Thickness(LedPos, 0, 0, 0);
                lock (syncObject)
                {
                    if (LedStep == 0)
                    {
                        textBlock91.Text = textBlock92.Text =LedMsg1;
                    }
                    else
                    {
                        textBlock91.Text = textBlock92.Text =LedMsg2;
                    }

                    LedFlg = 1;
                }

                return;
            }

            LedPos--;
            // The text is gone once its right end passes the control's left edge, that is, once
            // LedPos falls below minus the text width.
            if (LedPos >= 0 - textBlock91.ActualWidth)
            {
                textBlock91.Margin = new Thickness(LedPos, 0, 0, 0);
                textBlock92.Margin = new Thickness(LedPos, 0, 0, 0);
            }
            else
            {
                textBlock91.Text =
                textBlock92.Text="";
                // The second message runs only after the first and only when it is not empty;
                // after the second message, LedStep returns to 0 for the next cycle.
                if ((LedStep==0) && (LedMsg2 != ""))
                {
                    dispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 4);
                    LedStep = 1;
                    LedFlg = 0;
                }
                else
                {
                    dispatcherTimer1.Interval = new TimeSpan(0, 0, 0, 60, 0);
                    LedFlg = 0;
                    LedStep = 0;
                }

            }
        }

        private void aMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // An unchecked item means scrolling is on. When the handler sees the item checked and
            // the timer stopped, it unchecks it and restarts; when it sees the item unchecked, it
            // checks it and asks the next tick to stop.
            if (aMenuItem.IsChecked == true)
            {
                if (dispatcherTimer1.IsEnabled == false)
                {
                    aMenuItem.IsChecked = false;
                    start();
                    return;
                }
            }
            else
            {
                aMenuItem.IsChecked = true;

                stopFlag = 1;
            }
        }
    }

}
