using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid4.xaml の相互作用ロジック: the calorie graph, the calorie twin of tab 2.
    /// </summary>
    public partial class TabGrid4 : UserControl
    {
        public MainWindow mainWind;

        /// <summary>
        /// Set once Reset has run from Loaded, so later Loaded events do not reset the view.
        /// </summary>
        public bool initial;

        List<CalorieClass> recArray = new List<CalorieClass>();

        public TabGrid4()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (mainWind == null) return;
            if (canvas1.ActualHeight == 0) return;

            if (initial == false)
            {
                initial = true;
                Reset();
            }
        }

        public void Reset()
        {
            dayTracker.week = mainWind.profile.ReadInt("カロリーグラフ", "週幅", "1");

            // The list is refilled in place and shared with dayTracker.
            mainWind.cLog.GetAllRec(ref recArray);
            dayTracker.recMode = 1;
            dayTracker.cArry = recArray;
            dayTracker.recMin = 0;
            dayTracker.recMax = recArray.Count;
            // The last record is today, so the last week*7 days shown end today.
            dayTracker.rp = recArray.Count - dayTracker.week * 7;

            Chart();
        }

        public void Refresh()
        {
            mainWind.cLog.GetAllRec(ref recArray);

            Chart();
        }

        private void DayTracker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (mainWind == null) return;
            mainWind.profile.WriteInt("カロリーグラフ", "週幅", dayTracker.week);

            Chart();
        }

        private void canvas1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Chart();
        }

        /// <summary>
        /// Rows of 500 kcal from 0 up to the highest value shown, one column per day from
        /// dayTracker.rp, and two lines: the day's meals and its total after exercise.
        /// </summary>
        void Chart()
        {
            if (mainWind == null) return;
            double cv_height = canvas1.ActualHeight - 20;
            double cv_width = canvas1.ActualWidth - 50;
            if (cv_width <= 0 || cv_height <= 0) return;
            canvas1.Children.Clear();

            int days = dayTracker.week * 7;
            int top = 0;
            for (int i = 0; i < days; i++)
            {
                int n = dayTracker.rp + i;
                if (n < 0 || n >= recArray.Count) continue;
                top = Math.Max(top, Math.Max(recArray[n].meal, recArray[n].total));
            }
            // For example, a highest value of 2100 kcal gives 5 rows, up to 2500.
            int rows = Math.Max(1, (top + 499) / 500);

            Rect r = new Rect(35, 15, cv_width, cv_height - 5);
            double wx = r.Width / days;
            double wy = r.Height / rows;

            for (int i = 0; i <= rows; i++)
            {
                TabGrid2_1_体重.GridLine(canvas1, r.Left, (i * wy) + r.Y, r.Right, (i * wy) + r.Y);

                TextBlock tBlock = new TextBlock();
                tBlock.Margin = new Thickness(0, (i * wy) + r.Y - 10, 0, 0);
                tBlock.Width = 32;
                tBlock.TextAlignment = TextAlignment.Right;
                tBlock.Foreground = Brushes.DarkGray;
                tBlock.Text = ((rows - i) * 500).ToString("##0");
                canvas1.Children.Add(tBlock);
            }
            for (int i = 0; i <= days; i++)
            {
                TabGrid2_1_体重.GridLine(canvas1, (i * wx) + r.X, r.Top, (i * wx) + r.X, r.Bottom);
            }

            //枠付グラフパネル: the clip keeps a negative total inside the grid.
            Canvas cv = TabGrid2_1_体重.GraphPanel(canvas1, r);

            CalorieChart(cv, days, wx, wy, c => c.meal, Brushes.Orange);
            CalorieChart(cv, days, wx, wy, c => c.total, Brushes.Blue);
        }

        // A point at each day's column centre; a day with neither meals nor exercise adds none.
        private void CalorieChart(Canvas cv, int days, double wx, double wy, Func<CalorieClass, int> value, Brush color)
        {
            PointCollection sPoint = new PointCollection();
            for (int i = 0; i < days; i++)
            {
                int n = dayTracker.rp + i;
                if (n < 0 || n >= recArray.Count) continue;
                CalorieClass cr = recArray[n];
                if (cr.meal == 0 && cr.exercise == 0) continue;
                sPoint.Add(new Point((i * wx) + wx / 2, cv.Height - value(cr) / 500.0 * wy));
            }
            Polyline polyLine = new Polyline();
            polyLine.Stroke = color;
            polyLine.StrokeThickness = 2;
            polyLine.Points = sPoint;
            cv.Children.Add(polyLine);
        }
    }
}
