/*
 * Month stepper that holds a date between dateMin and dateMax, moves it one month at a time by
 * button or mouse wheel, and double-beeps at a bound. Every change is pushed to the data element
 * by resetting its DataContext. SetRange supplies the bounds and the start value, and Loaded falls
 * back to today only while date is still default.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ウエイト日誌
{
    /// <summary>
    /// Interaction logic for uc_monthspin.xaml
    /// </summary>
    public partial class MonthSpin : UserControl
    {
        public DateTime date;
        public DateTime dateMax;
        public DateTime dateMin;


        public MonthSpin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts at today unless SetRange has already given a date, which is kept.
        /// </summary>
        private void ButtonSpinner_Loaded(object sender, RoutedEventArgs e)
        {
            if (date == default) date = DateTime.Today;
            data.DataContext = date;
        }

        public void SetRange(DateTime current, DateTime min, DateTime max)
        {
            date = current;
            dateMin = min;
            dateMax = max;

            data.DataContext = date;
        }

        /// <summary>
        /// Two 100 ms tones at 1080 Hz mark that a bound was hit.
        /// </summary>
        private void errBeep()
        {
            Console.Beep(1080, 100);
            Console.Beep(1080, 100);
        }

        /// <summary>
        /// Despite its name, this steps back one month. A date below dateMin is first snapped to
        /// it, after which the exact equality test beeps and returns. A date whose previous month
        /// lands below dateMin (min on day 15, date on day 10 of the next month) still steps once;
        /// the next press snaps and beeps.
        /// </summary>
        private void NUDButtonUP_Click(object sender, RoutedEventArgs e)
        {
            if (date < dateMin)
            {
                date = dateMin;
                data.DataContext = date;
            }


            if (date == dateMin)
            {
                errBeep();
                return;
            }

            date = date.AddMonths(-1);

            data.DataContext = date;
        }

        /// <summary>
        /// Mirror of the up handler: steps forward one month, snapping to dateMax when above it and
        /// beeping once there.
        /// </summary>
        private void NUDButtonDown_Click(object sender, RoutedEventArgs e)
        {
            if (date > dateMax)
            {
                date = dateMax;
                data.DataContext = date;
            }


            if (date == dateMax)
            {
                errBeep();
                return;
            }

            date = date.AddMonths(+1);

            data.DataContext = date;
        }

        private void UserControl_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Negative Delta steps back a month; zero or positive steps forward, each with the
            // same clamp-and-beep rules as the buttons.
            if (0 > e.Delta)
            {
                if (date < dateMin)
                {
                    date = dateMin;
                    data.DataContext = date;
                }


                if (date == dateMin)
                {
                    errBeep();
                    return;
                }

                date = date.AddMonths(-1);

                data.DataContext = date;
            }
            else
            {
                if (date > dateMax)
                {
                    date = dateMax;
                    data.DataContext = date;
                }


                if (date == dateMax)
                {
                    errBeep();
                    return;
                }

                date = date.AddMonths(+1);

                data.DataContext = date;
            }
        }
    }
}
