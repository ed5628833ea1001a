/*
 * Builds a multi-page fixed document of weight history between day1 and day2 and shows it in
 * docViewer. Loaded reads all records from mainWind.wLog and turns the two dates into indices. For
 * each page it creates a hidden TagGrid6_5 window, fills it from a 31-record slice and moves its
 * canvas0 onto a FixedPage. mainWind, day1 and day2 must be set before the window is shown, and
 * the placement is kept under 印刷/ウィンドウ位置2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace ウエイト日誌
{
    /// <summary>
    /// タググリッド６＿４.xaml の相互作用ロジック
    /// </summary>
    public partial class TagGrid6_4 : Window
    {
        public MainWindow mainWind;     //管理クラス
        public DateTime day1;   //開始日
        public DateTime day2;   //終了日
        public int mode;

        List<WeightClass> recArray = new List<WeightClass>();   //日付、体重リスト

        public TagGrid6_4()
        {
            InitializeComponent();
        }

        //表示
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            mainWind.wLog.GetAllRec(ref recArray);
            // Indices are derived as if recArray holds one record per day with the last one for
            // today: with 400 records and day1 30 days back, datNo1 is 399 - 30 = 369.
            int datNo1 = (recArray.Count - 1) - (DateTime.Today - day1).Days;
            int datNo2 = (recArray.Count - 1) - (DateTime.Today - day2).Days;
            // Days in the period, counting both the start and the end day.
            int diffDay = (day2 - day1).Days + 1;

            // One page per 31 records: diffDay 31 gives 1 page, 32 gives 2.
            int n = (diffDay / 31) + 1;
            if (diffDay % 31 == 0) n--;

            try
            {
                FixedDocument fixeddoc = new FixedDocument();

                // Page j starts at datNo1 + j * 31, so with datNo1 369 the second page starts at
                // 400; every page gets the same endRp, so rows past day2 are left blank.
                for (int j = 0; j < n; j++)
                {
                    TagGrid6_5 tag65 = new TagGrid6_5();

                    // Empties grid1 of each new TagGrid6_5 before its canvas0 is added to
                    // fixedpage.Children, since WPF refuses to add an element that still has a
                    // parent panel.
                    while (true)
                    {
                        if (tag65.grid1.Children.Count == 0)
                        {
                            break;
                        }

                        try
                        {
                            tag65.grid1.Children.RemoveAt(0);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    }

                    tag65.mainWind = mainWind;
                    tag65.recArray = recArray;
                    tag65.day1 = day1;
                    tag65.day2 = day2;
                    tag65.endRp = datNo2;
                    tag65.DataSet(datNo1 + j * 31);

                    Canvas canvas = tag65.canvas0;
                    canvas.Width = 816;
                    canvas.Height = 1056;

                    //プリント
                    PageContent page = new PageContent();
                    FixedPage fixedpage = new FixedPage();

                    fixeddoc.DocumentPaginator.PageSize = new Size(canvas.Width, canvas.Height);

                    FixedPage.SetLeft(canvas, 0);
                    FixedPage.SetTop(canvas, 0);

                    fixedpage.Width = canvas.Width;
                    fixedpage.Height = canvas.Height;

                    fixedpage.Children.Add(canvas);

                    Size sz = new Size(canvas.Width, canvas.Height);
                    // The hidden window is never shown, so measure and arrange are forced here to
                    // lay out the page before it is added.
                    fixedpage.Measure(sz);
                    fixedpage.Arrange(new Rect(new Point(), sz));
                    fixedpage.UpdateLayout();

                    ((IAddChild)page).AddChild(fixedpage);
                    fixeddoc.Pages.Add(page);
                    fixeddoc.Name = "食事履歴";
                    // Each page's source window is closed once its canvas belongs to the document.
                    tag65.Close();
                }
                docViewer.Document = fixeddoc;

                docViewer.FitToWidth();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            //ウィンドウの位置を復元(起動時に設定)
            string State0 = mainWind.profile.ReadString("印刷", "ウィンドウ位置2", "");
            Win32Class.SetWindowPlacement1(this, State0);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //ウィンドウの位置を保存(終了時に記録)
            string State0 = Win32Class.SaveWindowPlacement1(this);
            mainWind.profile.WriteString("印刷", "ウィンドウ位置2", State0);
        }
    }
}
