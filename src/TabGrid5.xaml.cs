/*
 * Draws a day-by-day weight chart with goal lines into canvas1 and keeps its view settings in
 * mainWind.profile. GetLog fills recArray with one WeightClass per calendar day from
 * mainWind.wLog. dayTracker.rp picks the array index of the first visible day. chart clears the
 * canvas and redraws the grid, date labels and measured weights, plus the plan and calorie lines
 * when a target is active. Reset must run only after mainWind is assigned and canvas1 has a size,
 * which UserControl_Loaded_1 checks; after that each control handler just calls chart again. The
 * vertical axis starts at 体重位置 * 0.5 and spans vScale.Value units, and y幅 carries the pixels per
 * unit from chart to ScaleTracker_ValueChanged.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid5 目標.xaml の相互作用ロジック
    /// </summary>
    public partial class TabGrid5 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Must be set by the owner before Loaded; Reset, GetLog and the chart methods read
        /// profile, wLog and cLog through it without a null check.
        /// </summary>
        public MainWindow mainWind;
        /// <summary>
        /// One entry per calendar day in ascending date order, rebuilt by GetLog and handed by
        /// reference to dayTracker.wArry; dayTracker.rp is an index into it.
        /// </summary>
        private List<WeightClass> recArray = new List<WeightClass> { };
        /// <summary>
        /// Set once Reset has run, so later Loaded events keep the current view.
        /// </summary>
        public bool initial;
        /// <summary>
        /// true plots up to four readings per day, false only the daily average; toggled by
        /// Button_Click_1.
        /// </summary>
        private bool weightMode = true;
        /// <summary>
        /// Bottom of the vertical axis in half units: the lowest visible weight is 体重位置 * 0.5, so
        /// 120 means 60. ScaleTracker_ValueChanged keeps it between 0 and 300.
        /// </summary>
        private int 体重位置;
        /// <summary>
        /// Pixels per weight unit from the last chart call; ScaleTracker_ValueChanged uses it to
        /// tell whether half-unit lines were shown.
        /// </summary>
        private double y幅;
        private TargetClass target;
        /// <summary>
        /// Target start and end strings last read from the profile; GetLog compares them to detect
        /// a changed target and only then moves the window back to today.
        /// </summary>
        private string 開始日;
        private string 終了日;
        public TabGrid5()
        {
            InitializeComponent();
            // Empty strings make the first GetLog with stored target dates count the target as
            // changed.
            開始日 = "";
            終了日 = "";
        }

        /// <summary>
        /// Runs Reset once, and only after mainWind is assigned and canvas1 has a nonzero height; a
        /// Loaded event before layout leaves initial false so a later one can still initialise. It
        /// also hands mainWind to the nested tabGrid5_1 if that has none.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (mainWind == null)
                return;
            if (tabGrid5_1.mainWind == null)
                tabGrid5_1.mainWind = mainWind;
            if (canvas1 == null)
                return;
            if (canvas1.ActualHeight == 0)
                return;
            if (!initial)
            {
                initial = true;
                Reset();
            }
        }

        /// <summary>
        /// Restores scale, window width in weeks, axis position and the calorie checkbox from the
        /// "目標グラフ" profile section, reloads recArray and places the window.
        /// </summary>
        public void Reset()
        {
            vScale.Value = mainWind.profile.ReadInt("目標グラフ", "体重幅", "1");
            dayTracker.week = mainWind.profile.ReadInt("目標グラフ", "週幅", "1");
            // A stored week count of 0 would give an empty window, so it is forced to 1.
            if (dayTracker.week == 0)
                dayTracker.week = 1;
            体重位置 = mainWind.profile.ReadInt("目標グラフ", "体重位置", "1");
            checkBox3.IsChecked = mainWind.profile.ReadBool("目標グラフ", "カロリー実績", false);
            GetLog();
            dayTracker.recMode = 0;
            dayTracker.wArry = recArray;
            dayTracker.recMin = 1;
            dayTracker.recMax = recArray.Count;
            dayTracker.rp = recArray.Count - dayTracker.week * 7;
            // ts is how far the last day in recArray lies after today, so rp puts the window's
            // last column on today: with 400 days, the last one 10 days ahead and week 2, rp = 400
            // - 10 - 14 = 376 and the window covers indexes 376 to 389.
            TimeSpan ts = recArray[recArray.Count - 1].date2 - DateTime.Today;
            dayTracker.rp = recArray.Count - ts.Days - dayTracker.week * 7;
            chart();
        }

        /// <summary>
        /// Rebuilds recArray from mainWind.wLog, looking up each day by its "yyyy/MM/dd" key.
        /// </summary>
        private void GetLog()
        {
            TimeSpan ts;
            DateTime dtToday = DateTime.Today;
            DateTime dt起点, dt終点;
            WeightClass wc;

            TargetClass targetClass = new TargetClass(mainWind.profile);
            // Without an active target the range is the last year up to today inclusive, e.g. 366
            // entries when the span is 365 days, and the window is moved to end at today on every
            // call.
            if (targetClass.IsActive() == false)
            {
                recArray.Clear();
                dt起点 = dtToday.AddYears(-1);
                dt終点 = dtToday;
                ts = dt終点 - dt起点;
                for (int i = 0; i <= ts.Days; i++)
                {
                    wc = mainWind.wLog.GetRec(dt起点.ToString("yyyy/MM/dd"));
                    recArray.Add(wc);
                    dt起点 = dt起点.AddDays(1);
                }
                dayTracker.recMax = recArray.Count;
                dayTracker.rp = recArray.Count - dayTracker.week * 7;
                return;
            }
            // With a target the range starts one year before the target start, so earlier history
            // can be scrolled to, and ends at the target end or today, whichever is later.
            dt起点 = targetClass.開始日;
            dt終点 = targetClass.終了日;
            if (dtToday > dt終点)
                dt終点 = dtToday;
            dt起点 = dt起点.AddYears(-1);
            ts = dt終点 - dt起点;
            recArray.Clear();
            for (int i = 0; i <= ts.Days; i++)
            {
                // Days after today get an empty WeightClass carrying only its date, so the window
                // can reach the target end without reading the log for future dates.
                if (dt起点 > dtToday)
                {
                    wc = new WeightClass();
                    wc.date = dt起点.ToString("yyyy/MM/dd");
                }
                else
                    wc = mainWind.wLog.GetRec(dt起点.ToString("yyyy/MM/dd"));
                recArray.Add(wc);
                dt起点 = dt起点.AddDays(1);
            }
            // The window is repositioned only when the stored target dates change; otherwise
            // Refresh keeps the scrolled position over the rebuilt array.
            if (開始日 != mainWind.profile.ReadString("目標", "開始日", "") ||
                終了日 != mainWind.profile.ReadString("目標", "終了日", ""))
            {
                開始日 = mainWind.profile.ReadString("目標", "開始日", "");
                終了日 = mainWind.profile.ReadString("目標", "終了日", "");
                // Same placement as in Reset: the window's last column lands on today.
                TimeSpan tsToday = recArray[recArray.Count - 1].date2 - DateTime.Today;
                dayTracker.recMode = 0;
                dayTracker.wArry = recArray;
                dayTracker.recMin = 1;
                dayTracker.recMax = recArray.Count;
                dayTracker.rp = recArray.Count - tsToday.Days - dayTracker.week * 7;
            }
        }

        /// <summary>
        /// Reloads data for this tab and the nested tabGrid5_1, then redraws.
        /// </summary>
        public void Refresh()
        {
            GetLog();
            tabGrid5_1.Refresh();
            chart();
        }


        /// <summary>
        /// Clears canvas1 and redraws from recArray, dayTracker.rp, dayTracker.week, vScale.Value
        /// and 体重位置; it returns early while the canvas has no size.
        /// </summary>
        private void chart()
        {
            if (canvas1 == null)
                return;
            if (canvas1.ActualHeight == 0 || canvas1.ActualWidth == 0)
                return;
            // Margins around the plot: 60 pixels across, 35 of them at the left for weight labels,
            // 20 at the top and 50 at the bottom for date labels.
            double dbHeight = canvas1.ActualHeight - 50;
            double dbWidth = canvas1.ActualWidth - 60;

            for (; ; )
            {
                if (canvas1.Children.Count == 0)
                    break;
                canvas1.Children.RemoveAt(0);
            }
            Rect rc = new Rect();
            rc.X = 35;
            rc.Y = 20;
            int xc = dayTracker.week * 7;
            if (xc <= 0)
                xc = 7;
            int yc = (int)vScale.Value;
            // When columns are at least 50 pixels wide the date labels lie flat, so only 25 pixels
            // are kept for them below the plot.
            if (dbWidth / xc >= 50)
                dbHeight = canvas1.ActualHeight - 25;
            // wx is pixels per day and wy pixels per weight unit; e.g. 14 days over 700 pixels
            // gives wx = 50, and 5 units over 220 pixels gives wy = 44.
            double wx = dbWidth / xc;
            rc.Width = xc * wx;
            double wy = (dbHeight - 20) / yc;
            y幅 = wy;
            // A canvas shorter than its margins gives a negative unit height, and nothing is
            // drawn.
            if (wy < 0)
                return;
            rc.Height = yc * wy;
            Rectangle rectangle = new Rectangle();
            rectangle.Margin = new Thickness(rc.X, rc.Y, 0, 0);
            rectangle.Height = rc.Height;
            rectangle.Width = rc.Width;
            rectangle.Stroke = Brushes.Black;
            canvas1.Children.Add(rectangle);
            Line line;
            // Half-unit lines appear only when a unit is taller than 30 pixels; an odd 体重位置 would
            // put every label on those hidden lines, so it is rounded up to a whole unit, e.g. 121
            // becomes 122.
            if (wy <= 30 && 体重位置 % 2 != 0)
                体重位置++;
            line = new Line();
            line.X1 = rc.Left;
            line.X2 = rc.Right;
            line.Y1 = rc.Y;
            line.Y2 = rc.Y;
            line.StrokeThickness = 1;
            line.Stroke = new SolidColorBrush(Colors.Green);
            canvas1.Children.Add(line);
            Canvas cv;
            for (int i = 0; i <= yc; i++)
            {
                line = new Line();
                line.X1 = rc.Left;
                line.X2 = rc.Right;
                line.Y1 = i * wy + rc.Y;
                line.Y2 = i * wy + rc.Y;
                line.StrokeThickness = 0.5;
                line.Stroke = new SolidColorBrush(Colors.Green);
                canvas1.Children.Add(line);
                if (体重位置 % 2 == 0)
                {
                    TextBlock textBlock = new TextBlock();
                    textBlock.Margin = new Thickness(0, i * wy + rc.Y - 10, 0, 0);
                    textBlock.Width = 30;
                    textBlock.TextAlignment = TextAlignment.Right;
                    textBlock.Foreground = Brushes.DarkGray;
                    textBlock.Text = ((yc - i) + 体重位置 * 0.5).ToString("##0");
                    canvas1.Children.Add(textBlock);
                }
            }
            // Half-unit lines sit midway between whole lines; with an odd 体重位置 they carry the
            // labels, e.g. 体重位置 121 and yc 5 label them 65 down to 61 while the bottom edge is
            // 60.5.
            if (wy > 30)
            {
                for (int i = 0; i < yc; i++)
                {
                    line = new Line();
                    line.X1 = rc.Left;
                    line.X2 = rc.Right;
                    line.Y1 = i * wy + rc.Y + wy / 2;
                    line.Y2 = i * wy + rc.Y + wy / 2;
                    line.StrokeThickness = 0.5;
                    line.Stroke = new SolidColorBrush(Colors.Green);
                    canvas1.Children.Add(line);
                    if (体重位置 % 2 != 0)
                    {
                        TextBlock textBlock = new TextBlock();
                        textBlock.Margin = new Thickness(0, i * wy + rc.Y - 10 + wy / 2, 0, 0);
                        textBlock.Width = 30;
                        textBlock.TextAlignment = TextAlignment.Right;
                        textBlock.Foreground = Brushes.DarkGray;
                        textBlock.Text = ((yc - i) + (体重位置 - 1) * 0.5).ToString("##0");
                        canvas1.Children.Add(textBlock);
                    }
                }
            }
            // One vertical line per day boundary, xc + 1 in all; each of the xc columns gets a
            // date label below it.
            for (int i = 0; i <= xc; i++)
            {
                if (i != xc)
                    DateDisplay(canvas1, i * wx + rc.X, rc.Bottom, wx, i);
                line = new Line();
                line.X1 = i * wx + rc.X;
                line.X2 = i * wx + rc.X;
                line.Y1 = rc.Top;
                line.Y2 = rc.Bottom;
                line.StrokeThickness = 1;
                line.Stroke = new SolidColorBrush(Colors.Green);
                canvas1.Children.Add(line);
            }
            // Data lines go into a child canvas clipped to the plot area, so points above, below
            // or beside the window are cut off instead of spilling into the margins.
            cv = new Canvas();
            cv.Width = rc.Width;
            cv.Height = rc.Height;
            cv.Margin = new Thickness(rc.X, rc.Y, 0, 0);
            cv.Clip = new RectangleGeometry(new Rect(0, 0, rc.Width, rc.Height));
            canvas1.Children.Add(cv);

            // target is rebuilt from the profile on each redraw and then read by planLine and
            // planLine2.
            target = new TargetClass(mainWind.profile);
            if (target.IsActive())
                planLine(cv, xc, wx, yc, wy);
            // Order sets stacking: the plan line lies beneath the measured weights and the calorie
            // line on top of them.
            WeightChart(0, cv, xc, wx, wy, Brushes.Black);
            // checkBox2 adds a grey seven-day moving average.
            if (checkBox2.IsChecked==true)
                WeightChart(1, cv, xc, wx, wy, Brushes.Gray);
            if (target.IsActive() == false)
                return;
            if (checkBox3.IsChecked == true)
                planLine2(cv, xc, wx, yc, wy);
        }

        /// <summary>
        /// Builds one polyline for the visible window: mode 0 draws measured values, any other mode
        /// the trailing seven-day average of daily averages.
        /// </summary>
        void WeightChart(int mode, Canvas cv, int xc, double wx, double wy, Brush color)
        {
            PointCollection myPointCollection = new PointCollection();
            // Running from -1 to xc adds a point on each side of the window, so the line runs to
            // the clipped edges instead of stopping at the first and last visible day.
            for (int i = -1; i <= xc; i++)
            {
                int rc = dayTracker.rp + i;
                // Days before the first record are skipped.
                if (rc < 0)
                    continue;
                if (recArray.Count > rc)
                {
                    // Days after today end the line; indexes past the array end are skipped.
                    if (recArray[rc].date2 > DateTime.Today)
                        break;
                    double x = (double)wx * i;
                    double weight, y;
                    if (mode == 0)
                    {
                        if (weightMode == false)
                        {
                            weight = recArray[rc].average;
                            if (weight != 0)
                            {
                                // Weight maps to y measured up from the canvas bottom: with height
                                // 200, 体重位置 120 (bottom 60) and wy 40, a weight of 62.5 lands at y
                                // = 200 - 2.5 * 40 = 100.
                                y = (double)cv.Height - ((double)weight - 体重位置 * 0.5) * wy;
                                myPointCollection.Add(new Point(x + wx / 2, y));
                            }
                        }
                        else
                        {
                            // Up to four readings per day are spread over the column at 1/8, 3/8,
                            // 5/8 and 7/8 of its width; readings of zero or less are left out and
                            // the line joins their neighbours.
                            double wx2 = wx / 8;
                            weight = recArray[rc].weight1;
                            if (weight > 0)
                            {
                                y = (double)cv.Height - ((double)weight - 体重位置 * 0.5) * wy;
                                myPointCollection.Add(new Point(x + wx2 * 1, y));
                            }
                            weight = recArray[rc].weight2;
                            if (weight > 0)
                            {
                                y = (double)cv.Height - ((double)weight - 体重位置 * 0.5) * wy;
                                myPointCollection.Add(new Point(x + wx2 * 3, y));
                            }
                            weight = recArray[rc].weight3;
                            if (weight > 0)
                            {
                                y = (double)cv.Height - ((double)weight - 体重位置 * 0.5) * wy;
                                myPointCollection.Add(new Point(x + wx2 * 5, y));
                            }
                            weight = recArray[rc].weight4;
                            if (weight > 0)
                            {
                                y = (double)cv.Height - ((double)weight - 体重位置 * 0.5) * wy;
                                myPointCollection.Add(new Point(x + wx2 * 7, y));
                            }
                        }
                    }
                    else
                    {
                        // Averages the nonzero daily averages of this day and the six before it,
                        // ignoring days before the first entry; with none of them the day gets no
                        // point.
                        double wsum = 0, w;
                        int wc = 0;
                        for (int j = 0; j < 7; j++)
                        {
                            if (rc - j >= 0)
                            {
                                w = recArray[rc - j].average;
                                if (w != 0)
                                {
                                    wsum += w;
                                    wc++;
                                }
                            }
                        }
                        if (wc != 0)
                        {
                            weight = wsum / wc;
                            if (weight != 0)
                            {
                                y = (double)cv.Height - ((double)weight - 体重位置 * 0.5) * wy;
                                myPointCollection.Add(new Point(x + wx / 2, y));
                            }
                        }
                    }
                }
            }
            Polyline polyline;
            polyline = new Polyline();
            polyline.Stroke = color;
            polyline.StrokeThickness = 2;
            polyline.FillRule = FillRule.EvenOdd;
            polyline.Points = myPointCollection;
            cv.Children.Add(polyline);
            return;

        }

        /// <summary>
        /// Draws the target line straight from the start date and start weight to the end date and
        /// start weight minus 目標減量, with a small green circle at each end.
        /// </summary>
        void planLine(Canvas cv, int xc, double wx, int yc, double wy)
        {
            DateTime dtStt = target.開始日;
            DateTime dtEnd = target.終了日;
            // dtBase is the date of the window's first column; x positions are day differences
            // from it plus half a column.
            int rc = dayTracker.rp;
            DateTime dtBase = recArray[rc].date2;
            // Nothing is drawn when the window starts after the target end, runs past recArray or
            // ends before the target start, when no start weight is set, when it lies below the
            // axis, or when the end weight is not positive or reaches the top of the axis.
            if (dtBase > dtEnd)
                return;
            if (recArray.Count <= rc + xc - 1)
                return;
            if (recArray[rc + xc - 1].date2 < dtStt)
                return;
            double weightStt = target.開始体重;
            if (weightStt == 0)
                return;
            if (weightStt < 体重位置 * 0.5)
                return;
            double weightEnd = weightStt - target.目標減量;
            if (weightEnd <= 0)
                return;
            if (weightEnd >= 体重位置 * 0.5 + yc)
                return;
            Line line;
            line = new Line();
            TimeSpan ts1, ts2;
            ts1 = dtStt - dtBase;
            ts2 = dtEnd - dtBase;
            // Ends outside the window get x values below 0 or beyond the width and are cut by the
            // clip of cv; e.g. a start 3 days before dtBase with wx 50 gives X1 = -125.
            line.X1 = ts1.Days * wx + wx / 2;
            line.X2 = ts2.Days * wx + wx / 2;
            line.Y1 = (double)cv.Height - (weightStt - 体重位置 * 0.5) * wy;
            line.Y2 = (double)cv.Height - (weightEnd - 体重位置 * 0.5) * wy;
            line.StrokeThickness = 3;
            line.Stroke = new SolidColorBrush(Colors.OrangeRed);
            cv.Children.Add(line);
            Ellipse ellipse = new Ellipse();
            ellipse.Stroke = new SolidColorBrush(Colors.Green);
            ellipse.Width = 4;
            ellipse.Height = 4;
            // The -2 offsets centre each 4-pixel circle on a line end.
            ellipse.Margin = new Thickness(ts1.Days * wx + wx / 2 - 2, (double)cv.Height - (weightStt - 体重位置 * 0.5) * wy - 2, 0, 0);
            cv.Children.Add(ellipse);
            ellipse = new Ellipse();
            ellipse.Stroke = new SolidColorBrush(Colors.Green);
            ellipse.Width = 4;
            ellipse.Height = 4;
            ellipse.Margin = new Thickness(ts2.Days * wx + wx / 2 - 2, (double)cv.Height - (weightEnd - 体重位置 * 0.5) * wy - 2, 0, 0);
            cv.Children.Add(ellipse);
        }



        /// <summary>
        /// Draws the weight that the recorded calorie balance predicts, from the target start date
        /// up to today, starting at the target start weight.
        /// </summary>
        void planLine2(Canvas cv, int xc, double wx, int yc, double wy)
        {
            DateTime dtStt = target.開始日;
            DateTime dtEnd = DateTime.Today;
            int rc = dayTracker.rp;
            DateTime dtBase = recArray[rc].date2;
            // Same guards as planLine with today as the end; in addition today's logged average
            // must be nonzero and below the top of the axis.
            if (dtBase > dtEnd)
                return;
            if (recArray.Count <= rc + xc - 1)
                return;
            if (recArray[rc + xc - 1].date2 < dtStt)
                return;
            double weightStt = target.開始体重;
            if (weightStt == 0)
                return;
            if (weightStt < 体重位置 * 0.5)
                return;
            WeightClass wc = mainWind.wLog.GetRec(dtEnd.ToString("yyyy/MM/dd"));
            double weightEnd = wc.average;
            if (weightEnd == 0)
                return;
            if (weightEnd >= 体重位置 * 0.5 + yc)
                return;
            TimeSpan ts1, ts2;
            // ts1 counts the days from the start to today, so the loop covers the start day up to
            // yesterday.
            ts1 = dtEnd - dtStt;
            ts2 = dtStt - dtBase;
            PointCollection myPointCollection = new PointCollection();
            DateTime dt = dtStt;
            double sum = 0;
            var pc = new CalorieCulateClass(mainWind.profile);
            double y0 = (double)cv.Height - (weightStt - 体重位置 * 0.5) * wy;
            double x0 = ts2.Days * wx + wx / 2;
            myPointCollection.Add(new Point(x0, y0));
            for (int i = 0; i < ts1.Days; i++)
            {
                wc = mainWind.wLog.GetRec(dt.ToString("yyyy/MM/dd"));
                // Only days with both a weight average and a calorie total add to the sum; other
                // days add nothing, so the line stays flat across gaps.
                if (wc.average!=0)
                {
                    CalorieClass cc = mainWind.cLog.GetRec(dt.ToString("yyyy/MM/dd"));
                    if(cc.total != 0)
                    {
                        // pc.GetAge is called for each counted day before GetMaintain, which
                        // receives that day's average weight and holiday flag.
                        pc.GetAge(dt.ToString("yyyy/MM/dd"));
                        double cal;
                        // A normal day adds the maintenance value minus the day's total; a day
                        // marked skip adds only cc.exercise.
                        if(cc.skip == false)
                        {
                            int mt =  pc.GetMaintain(wc.average, cc.holiday);
                            cal = mt - cc.total;
                        }
                        else
                        {
                            cal = cc.exercise;
                        }
                        sum += cal;
                    }
                }
                // The running sum divided by 7200 is the drop from the start weight, e.g. a sum of
                // 3600 lowers the line by 0.5 units; each day's result is plotted one column to
                // its right, at the following day.
                double y = (double)cv.Height - (weightStt- sum/7200 - 体重位置 * 0.5) * wy;
                double x = (dt - dtBase).Days * wx + wx / 2 + wx;
                myPointCollection.Add(new Point(x, y));

                dt = dt.AddDays(1);
            }

            Polyline polyline;
            polyline = new Polyline();
            polyline.Stroke = Brushes.Blue;
            polyline.StrokeThickness = 2;
            polyline.FillRule = FillRule.EvenOdd;
            polyline.Points = myPointCollection;
            cv.Children.Add(polyline);
        }


        /// <summary>
        /// Adds the date label for column lineNo below the plot; columns past the end of recArray
        /// get none.
        /// </summary>
        void DateDisplay(Canvas cv, double x, double y, double w, int lineNo)
        {
            if (dayTracker.rp + lineNo >= recArray.Count)
                return;
            DateTime dt = recArray[dayTracker.rp + lineNo].date2;
            Label label = new Label();
            label.Margin = new Thickness(x, y, 0, 0);
            label.FontSize = 12;
            label.Width = w;
            label.VerticalContentAlignment = VerticalAlignment.Center;
            label.HorizontalContentAlignment = HorizontalAlignment.Center;

            // Sundays are red, Saturdays blue, other days black.
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    label.Foreground = Brushes.Red;
                    break;
                case DayOfWeek.Saturday:
                    label.Foreground = Brushes.Blue;
                    break;
                default:
                    label.Foreground = Brushes.Black;
                    break;
            }
            // Format follows column width: above 75 pixels month, day and weekday; above 50 month
            // and day; above 30 month and day turned 45 degrees; otherwise turned 90 degrees.
            if (w > 75)
            {
                label.Content = dt.ToString("MM/dd (ddd)");
                cv.Children.Add(label);
            }
            else if (w > 50)
            {
                label.Content = dt.ToString("MM/dd");
                cv.Children.Add(label);
            }
            else
            {
                label.Width = 50;
                label.Height = 24;
                RotateTransform rotateTransform = new RotateTransform();
                rotateTransform.CenterX = 0;
                rotateTransform.CenterY = 0;
                if (w > 30)
                {
                    rotateTransform.Angle = 45;
                    // A LayoutTransform makes layout use the rotated size of the label.
                    label.LayoutTransform = rotateTransform;
                    label.Content = dt.ToString("MM/dd");
                    cv.Children.Add(label);
                }
                else
                {
                    // The upright label is moved left depending on the column width, e.g. w = 20
                    // gives marg = 2 and w = 10 gives 4.
                    int marg = (int)(6 - w / 10 * 2);
                    label.Margin = new Thickness(x - marg, y, 0, 0);
                    rotateTransform.Angle = 90;
                    label.LayoutTransform = rotateTransform;
                    label.Content = dt.ToString("MM/dd");
                    cv.Children.Add(label);
                }
            }
        }

        /// <summary>
        /// Stores the new week count without saving the profile file; Closing or a later Save
        /// writes it out.
        /// </summary>
        private void dayTracker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            mainWind.profile.WriteInt("目標グラフ", "週幅", dayTracker.week);
            chart();

        }

        /// <summary>
        /// Redraws to fit the new size; chart itself ignores a zero size.
        /// </summary>
        private void UserControl_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            chart();
        }

        /// <summary>
        /// Switches between individual readings and daily averages, changing the button text with
        /// it.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (weightMode == true)
            {
                button3.Content = "体重(平均)";
                weightMode = false;
            }
            else
            {
                button3.Content = "体重";
                weightMode = true;
            }
            chart();
        }

        /// <summary>
        /// Redraws for the moving-average checkbox, which is read only in chart and not stored.
        /// </summary>
        private void CheckBox_Click_2(object sender, RoutedEventArgs e)
        {
            chart();
        }

        /// <summary>
        /// Unlike checkBox2, the calorie checkbox state is written and saved, so Reset restores it.
        /// </summary>
        private void CheckBox_Click_3(object sender, RoutedEventArgs e)
        {
            chart();
            mainWind.profile.WriteBool("目標グラフ", "カロリー実績", checkBox3.IsChecked);
            mainWind.profile.Save();

        }

        /// <summary>
        /// The sign of the new value is used as a step: zero stores the current scale, positive
        /// moves the axis up and negative moves it down.
        /// </summary>
        private void ScaleTracker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            if (0 == e.NewValue)
                mainWind.profile.WriteInt("目標グラフ", "体重幅", (int)vScale.Value);
            else if (e.NewValue > 0)
            {
                // When half-unit lines are hidden the step is two half units, so the axis moves a
                // whole unit, e.g. 120 to 122 moves the bottom from 60 to 61; the value is clamped
                // to 0..300, a bottom of 0 to 150.
                if (y幅 <= 30)
                    体重位置++;
                体重位置++;
                if (体重位置 > 300)
                    体重位置 = 300;
                mainWind.profile.WriteInt("目標グラフ", "体重位置", 体重位置);
            }
            else
            {
                if (y幅 <= 30)
                    体重位置--;
                体重位置--;
                if (体重位置 < 0)
                    体重位置 = 0;
                mainWind.profile.WriteInt("目標グラフ", "体重位置", 体重位置);
            }
            mainWind.profile.Save();
            chart();
        }

        /// <summary>
        /// Saves the profile, including the week count written by dayTracker_ValueChanged; does
        /// nothing before mainWind is set.
        /// </summary>
        public void Closing()
        {
            if (mainWind == null)
                return;
            mainWind.profile.Save();
        }
    }
}
