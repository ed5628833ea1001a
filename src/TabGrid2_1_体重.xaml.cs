using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid2_1_体重.xaml の相互作用ロジック: the weight chart, with body fat on its own scale.
    /// </summary>
    public partial class TabGrid2_1_体重 : UserControl
    {
        public MainWindow mainWind;				//メインWindowのポインタ

        public int n日数;						//カレンダー横幅
        public int n縦数;						//カレンダー縦幅 (1 kg a row)
        public int 体重位置;						//グリッド下端 (0.5 kg 単位)
        public int 脂肪位置;						//体脂肪目盛下端 (0.5 % 単位)
        public int 脂肪倍率;						//体脂肪目盛 1行の幅 (0.5 % 単位)
        public bool 補助線;
        public bool switch0;					//true: 4回の体重, false: 平均体重
        public bool switch1;					//体脂肪率
        public bool switch2;					//体重移動平均
        public bool switch3;					//体脂肪移動平均
        public bool switch4;					//BMI

        public List<WeightClass> recArray;		//記録配列のポインタ
        public int topRp;						//記録配列先頭の配列番号
        public int endRp;                       //描画してよい末尾の配列番号

        public TabGrid2_1_体重()
        {
            InitializeComponent();
        }

        //外部コントロールから描画を要求する関数
        public void Display()
        {
            if (mainWind == null) return;
            if (recArray == null) return;
            if (n日数 <= 0 || n縦数 <= 0) return;
            double cv_height = canvas1.ActualHeight - 20;
            double cv_width = canvas1.ActualWidth - 80;
            if (cv_width <= 0 || cv_height <= 0) return;
            canvas1.Children.Clear();

            //グラフ矩形領域
            Rect r = new Rect();
            r.X = 35; r.Y = 15;
            // The right margin holds the body fat scale only when a fat series is drawn.
            if (switch1 == false && switch3 == false) cv_width = canvas1.ActualWidth - 50;
            double wx = cv_width / n日数;
            r.Width = n日数 * wx;
            double wy = (cv_height - 5) / n縦数;
            r.Height = n縦数 * wy;

            // As in the sub chart: rows of 30 px or less get no half-step lines, and an odd position
            // is raised to even so the labels stay on the lines still drawn.
            補助線 = true;
            if (wy <= 30) { 補助線 = false; if (体重位置 % 2 != 0) 体重位置++; }

            CalorieCulateClass calc = new CalorieCulateClass(mainWind.profile);
            for (int i = 0; i <= n縦数; i++)
            {
                GridLine(r.Left, (i * wy) + r.Y, r.Right, (i * wy) + r.Y);
                if (体重位置 % 2 == 0) WeightLabel(calc, (i * wy) + r.Y, n縦数 - i + 体重位置 * 0.5);
                if (switch1 || switch3)
                {
                    Label(r.Right + 2, (i * wy) + r.Y, TextAlignment.Left, Brushes.IndianRed,
                        (脂肪位置 * 0.5 + (n縦数 - i) * 脂肪倍率 * 0.5).ToString("##0.0"));
                }
            }
            if (補助線)
            {
                for (int i = 0; i < n縦数; i++)
                {
                    GridLine(r.Left, (i * wy) + r.Y + (wy / 2), r.Right, (i * wy) + r.Y + (wy / 2));
                    // An odd position puts whole kilograms on the half-step lines.
                    if (体重位置 % 2 != 0) WeightLabel(calc, (i * wy) + r.Y + (wy / 2), n縦数 - i + (体重位置 - 1) * 0.5);
                }
            }
            for (int i = 0; i <= n日数; i++)
            {
                GridLine((i * wx) + r.X, r.Top, (i * wx) + r.X, r.Bottom);
            }

            //枠付グラフパネル: the clip keeps lines that leave the scale inside the grid.
            Canvas cv = GraphPanel(canvas1, r);

            Func<double, double> weightY = d => cv.Height - (d - 体重位置 * 0.5) * wy;
            Func<double, double> fatY = d => cv.Height - (d - 脂肪位置 * 0.5) / (脂肪倍率 * 0.5) * wy;
            if (switch1) Series(cv, wx, fatY, Brushes.IndianRed, n => recArray[n].bodyfat);
            if (switch3) Series(cv, wx, fatY, Brushes.LightSalmon, n => Mean7(n, w => w.bodyfat));
            if (switch0)
            {
                Series(cv, wx, weightY, Brushes.Black, n => recArray[n].weight1, n => recArray[n].weight2,
                    n => recArray[n].weight3, n => recArray[n].weight4);
            }
            else
            {
                Series(cv, wx, weightY, Brushes.Black, n => recArray[n].average);
            }
            if (switch2) Series(cv, wx, weightY, Brushes.Gray, n => Mean7(n, w => w.average));
        }

        private void GridLine(double x1, double y1, double x2, double y2)
        {
            GridLine(canvas1, x1, y1, x2, y2);
        }

        // The chart helpers below are shared with the calorie graph (TabGrid4).
        internal static void GridLine(Canvas canvas, double x1, double y1, double x2, double y2)
        {
            Line line1 = new Line();
            line1.X1 = x1;
            line1.Y1 = y1;
            line1.X2 = x2;
            line1.Y2 = y2;
            line1.StrokeThickness = 0.5;
            line1.Stroke = Brushes.Green;
            canvas.Children.Add(line1);
        }

        // A panel over the grid rectangle r, clipped to it, that the series are drawn on.
        internal static Canvas GraphPanel(Canvas canvas, Rect r)
        {
            Canvas cv = new Canvas();
            cv.Width = r.Width;
            cv.Height = r.Height;
            cv.Margin = new Thickness(r.X, r.Y, 0, 0);
            cv.Clip = new RectangleGeometry(new Rect(0, 0, r.Width, r.Height));
            canvas.Children.Add(cv);
            return cv;
        }

        //目盛数値テキスト: the weight on the left and, with switch4, its BMI beside it inside the grid.
        private void WeightLabel(CalorieCulateClass calc, double y, double weight)
        {
            Label(0, y, TextAlignment.Right, Brushes.DarkGray, weight.ToString("##0"));
            if (switch4) Label(37, y, TextAlignment.Left, Brushes.SteelBlue, calc.GetBMI(weight).ToString("BMI ##0.0"));
        }

        private void Label(double x, double y, TextAlignment align, Brush color, string text)
        {
            TextBlock tBlock = new TextBlock();
            tBlock.Margin = new Thickness(x, y - 10, 0, 0);
            tBlock.Width = align == TextAlignment.Right ? 30 : 60;
            tBlock.TextAlignment = align;
            tBlock.Foreground = color;
            tBlock.Text = text;
            canvas1.Children.Add(tBlock);
        }

        /// <summary>
        /// One polyline through the days from one before topRp to one past the last column, so the
        /// line enters and leaves at both edges. With several values a day they are spread across
        /// its column (four at 1/8, 3/8, 5/8 and 7/8), one value sits at the centre. Zero adds no
        /// point.
        /// </summary>
        private void Series(Canvas cv, double wx, Func<double, double> toY, Brush color, params Func<int, double>[] values)
        {
            PointCollection sPoint = new PointCollection();
            for (int i = -1; i <= n日数; i++)
            {
                int n = topRp + i;
                if (n < 0 || n > endRp || n >= recArray.Count) continue;
                for (int k = 0; k < values.Length; k++)
                {
                    double d = values[k](n);
                    if (d != 0) sPoint.Add(new Point(wx * i + wx * (2 * k + 1) / (2 * values.Length), toY(d)));
                }
            }
            Polyline polyLine = new Polyline();
            polyLine.Stroke = color;
            polyLine.StrokeThickness = 2;
            polyLine.Points = sPoint;
            cv.Children.Add(polyLine);
        }

        /// <summary>
        /// Mean of the non-zero values of the seven days ending at n, 0 when there are none. For
        /// 80, 0, 81 it is 80.5.
        /// </summary>
        private double Mean7(int n, Func<WeightClass, double> value)
        {
            double sum = 0;
            int cnt = 0;
            for (int j = 0; j < 7 && n - j >= 0; j++)
            {
                double d = value(recArray[n - j]);
                if (d == 0) continue;
                sum += d;
                cnt++;
            }
            return cnt == 0 ? 0 : sum / cnt;
        }

        private void canvas1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Display();
        }
    }//End Of class

}//End Of Namespace
