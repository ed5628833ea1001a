/*
 * Draws a sub-graph of the records' aux values onto canvas1: a green grid of n日数 day columns by
 * n縦数 unit rows, scale labels on the left, a title read from the profile, and one or two
 * polylines. The owner must set mainWind, recArray, topRp, endRp, n日数, n縦数, サブ位置 and the two
 * switches before Display runs. Display returns without drawing while any reference is null or the
 * canvas has no room. Each call, including each resize, clears the canvas and rebuilds every
 * element, then hands a clipped inner panel to SubChart, which maps each record's value to a point
 * in it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;

namespace ウエイト日誌
{
    /// <summary>
    /// TabGrid2_2_サブ.xaml の相互作用ロジック
    /// </summary>
    public partial class TabGrid2_2_サブ : UserControl
    {
        public MainWindow mainWind;				//メインWindowのポインタ

        public int n日数;						//カレンダー横幅
        public int n縦数;						//カレンダー縦幅
        /// <summary>
        /// Lower end of the scale in half units: the bottom grid line is valued サブ位置 * 0.5 and each
        /// row above adds 1, so 140 gives a bottom of 70.
        /// </summary>
        public double サブ位置;
        public bool 補助線;
        public bool switch1;
        public bool switch2;

        public List<WeightClass> recArray;		//記録配列のポインタ
        public int topRp;						//記録配列先頭の配列番号

        public int endRp;                       //記録配列の末尾の配列番号

        //初期化処理
        public TabGrid2_2_サブ()
        {
            InitializeComponent();
        }

        //パネルロード時の初期化
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes stay zero until the owner assigns them, and Display divides by both.
            n日数 = 0;
            n縦数 = 0;
            補助線 = false;
        }

        //外部コントロールから描画を要求する関数
        public void Display()
        {
            //前処理
            if (mainWind == null) return; 
            if (canvas1 == null) return;
            if (recArray == null) return;
            double cv_height = canvas1.ActualHeight - 20;
            double cv_width = canvas1.ActualWidth - 80;
            if (cv_width <= 0 || cv_height <= 0) return;
            // Removes every child one at a time from the front, so nothing from the previous draw
            // remains.
            while (true)
            {
                if (canvas1.Children.Count == 0) break;
                canvas1.Children.RemoveAt(0);
            }

            //グラフ矩形領域をRectに代入、同時に目盛値を決定
            Rect r = new Rect();
            r.X = 35; r.Y = 15;
            // When days are at least 50 pixels wide, measured on the narrower width, 25 pixels are
            // kept below the grid instead of 20.
            if ((cv_width / n日数) >= 50) cv_height = canvas1.ActualHeight - 25;
            // With switch1 off the grid is 30 pixels wider, which moves its right edge from 45 to
            // 15 pixels short of the canvas edge.
            if (switch1 == false) cv_width = canvas1.ActualWidth - 50;
            double wx = cv_width / n日数;
            r.Width = n日数 * wx;
            // Row height keeps 5 more pixels free; for example an ActualHeight of 245 with 10 rows
            // gives (225 - 5) / 10 = 22 pixels per row.
            double wy = (cv_height - 5) / n縦数;
            if (wy < 0) return;
            r.Height = n縦数 * wy;

            //タイトル表示
            TextBlock tBlock1 = new TextBlock();
            // Places the title over the lowest part of the grid, just past its left edge.
            tBlock1.Margin = new Thickness(40, cv_height - 25, 0, 0);
            tBlock1.Width = 250;
            tBlock1.Height = 40;
            tBlock1.FontSize = 24;
            tBlock1.TextAlignment = TextAlignment.Left;
            tBlock1.Foreground = Brushes.Silver;
            tBlock1.Text = mainWind.profile.ReadString("パーソナル", "サブグラフ", "ウェスト");
            canvas1.Children.Add(tBlock1);

            //目盛線の補助線の要否
            補助線 = true;
            // Rows of 30 pixels or less get no half-unit lines, and an odd サブ位置 is raised by one
            // so the labels stay on whole-unit lines; the field keeps the raised value for later
            // draws.
            if (wy <= 30) { 補助線 = false; if(サブ位置 % 2 != 0)サブ位置++; }

            //Y1処理：Topより上線を伸ばして目盛は書かない
            Line line1 = new Line();
            line1.X1 = r.Left;
            line1.X2 = r.Right;
            line1.Y1 = r.Y;
            line1.Y2 = r.Y;
            line1.StrokeThickness = 1;
            line1.Stroke = new SolidColorBrush(Colors.Green);
            canvas1.Children.Add(line1);

            //Y横罫線処理
            for (int i = 0; i <= n縦数; i++)
            {
                line1 = new Line();
                line1.X1 = r.Left;
                line1.X2 = r.Right;
                line1.Y1 = (i * wy) + r.Y;
                line1.Y2 = (i * wy) + r.Y;
                line1.StrokeThickness = 0.5;
                line1.Stroke = new SolidColorBrush(Colors.Green);
                canvas1.Children.Add(line1);

                // An even サブ位置 puts whole values on the row lines: with 10 rows and サブ位置 140, i =
                // 0 reads 80 and i = 10 reads 70.
                if (サブ位置 % 2 == 0)
                {
                    TextBlock tBlock;                       //目盛数値テキスト
                    tBlock = new TextBlock();
                    tBlock.Margin = new Thickness(0, (i * wy) + r.Y - 10, 0, 0);
                    tBlock.Width = 30;
                    tBlock.TextAlignment = TextAlignment.Right;
                    tBlock.Foreground = Brushes.DarkGray;
                    tBlock.Text = ( n縦数 - i + サブ位置 * 0.5).ToString("##0");
                    canvas1.Children.Add(tBlock);
                }
            }

            //目盛補助線を入れる
            if (補助線 == true)
            {
                // Half-unit lines sit midway between row lines, one fewer than the row lines.
                for (int i = 0; i < n縦数; i++)
                {
                    line1 = new Line();
                    line1.X1 = r.Left;
                    line1.X2 = r.Right;
                    line1.Y1 = (i * wy) + r.Y + (wy / 2);
                    line1.Y2 = (i * wy) + r.Y + (wy / 2);
                    line1.StrokeThickness = 0.5;
                    line1.Stroke = new SolidColorBrush(Colors.Green);
                    canvas1.Children.Add(line1);

                    // An odd サブ位置 moves the whole values onto the half lines: with 10 rows and
                    // サブ位置 141 the top line stands for 80.5, so the first half line reads 10 - 0 +
                    // 70 = 80.
                    if (サブ位置 % 2 != 0)
                    {
                        TextBlock tBlock;                       //目盛数値テキスト
                        tBlock = new TextBlock();
                        tBlock.Margin = new Thickness(0, (i * wy) + r.Y - 10 + (wy / 2), 0, 0);
                        tBlock.Width = 30;
                        tBlock.TextAlignment = TextAlignment.Right;
                        tBlock.Foreground = Brushes.DarkGray;
                        tBlock.Text =(n縦数 - i + (サブ位置 - 1) * 0.5).ToString("##0");
                        canvas1.Children.Add(tBlock);
                    }
                }
            }

            //X縦罫線処理
            for (int i = 0; i <= n日数; i++)
            {
                line1 = new Line();
                line1.X1 = (i * wx) + r.X;
                line1.X2 = (i * wx) + r.X;
                line1.Y1 = r.Top;
                line1.Y2 = r.Bottom;
                line1.StrokeThickness = 1;
                line1.Stroke = new SolidColorBrush(Colors.Green);
                canvas1.Children.Add(line1);
            }

            //枠付グラフパネル
            Canvas propCanb = new Canvas();				//Canvas定義
            propCanb.Width = r.Width;
            propCanb.Height = r.Height;
            propCanb.Margin = new Thickness(r.X, r.Y, 0, 0);
            RectangleGeometry rectGmet = new RectangleGeometry(new Rect(0, 0, r.Width, r.Height));
            propCanb.Clip = rectGmet;
            canvas1.Children.Add(propCanb);

            //バイタルチャート描画：サブグラフ
            SubChart(0, propCanb, n日数, wx, wy, Brushes.BlueViolet);
            if (switch2) SubChart(1, propCanb, n日数, wx, wy, Brushes.Plum);
        }//End Of Display()

        //４．サブグラフ
        private void SubChart(int mode, Canvas cv, int xc, double wx, double wy, Brush color)
        {
            // Collects one point per day column, at the column's centre, and joins them in a
            // single polyline on cv; xc is the day count and wx and wy the column and row sizes.
            int n;
            double x, y;
            double d = 0;
            PointCollection sPoint = new PointCollection();
            // Runs from one record before topRp to one past the last day, so the line enters and
            // leaves at both edges. Those two points lie outside the panel and are clipped. Days
            // before the first record are skipped.
            for (int i = -1; i <= xc; i++)
            {
                n = topRp + i;
                if (n < 0) continue;

                // Only indices up to endRp that also exist in recArray are plotted.
                if (n <= endRp && recArray.Count > n)
                {

                    if (mode == 0) d = recArray[n].aux;
                    else
                    {
                        // Averages the nonzero values of this record and up to six before it,
                        // counted by index, not by date; for example 70, 0, 72 gives 71.
                        double raux;
                        double waux = 0;
                        int zcount = 0;
                        for(int j=0;j<7;j++)
                        {
                            if (n - j >= 0)
                            {
                                raux = recArray[n - j].aux;
                                if(raux !=0)
                                {
                                    waux += raux;
                                    zcount++;
                                }
                            }
                        }
                        // A day whose seven records are all zero gets no point.
                        if (zcount == 0) continue;
                        d = waux / zcount;
                    }

                    // A zero value counts as no entry and gets no point, so the polyline joins the
                    // neighbouring points across the gap.
                    if (d != 0)
                    {
                        x = wx * i;
                        // Inverts the label scale: a value of サブ位置 * 0.5 lands on the bottom edge
                        // and each unit above rises wy pixels; 10 rows of 22 pixels, サブ位置 140 and
                        // a value of 72.5 give y = 220 - 2.5 * 22 = 165.
                        y = cv.Height - (d - (サブ位置 * 0.5)) * wy;
                        sPoint.Add(new Point(x + wx / 2, y));
                    }
                }
            }//End of For

            Polyline polyLine = new Polyline();
            polyLine.Stroke = color;
            polyLine.StrokeThickness = 2;
            polyLine.FillRule = FillRule.EvenOdd;
            polyLine.Points = sPoint;
            cv.Children.Add(polyLine);
        }//End Of SubChart()
        /// <summary>
        /// Redraws on every resize, since all sizes derive from the canvas's actual size.
        /// </summary>
        private void canvas1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Display();
        }
    }//End Of class

}//End Of Namespace
