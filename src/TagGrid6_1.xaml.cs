/*
 * Renders the monthly record sheet built by TagGrid6_2 into a one-page fixed document and shows it
 * in docViewer. Loaded creates a TagGrid6_2 window that is never shown, fills it through
 * DataSet(day), moves its canvas1 onto a FixedPage and then closes that window. mainWind and day
 * must be assigned before this window is shown, because SourceInitialized and Loaded both read
 * them. The window placement is restored from and saved to the profile key 印刷/ウィンドウ位置1.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace ウエイト日誌
{
    /// <summary>
    /// TagGrid6_1.xaml の相互作用ロジック
    /// </summary>
    public partial class TagGrid6_1 : Window
    {
        public MainWindow mainWind;
        public DateTime day;

        public TagGrid6_1()
        {
            InitializeComponent();
        }
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            string State0 = mainWind.profile.ReadString("印刷", "ウィンドウ位置1", "");
            Win32Class.SetWindowPlacement1(this, State0);
        }
        //表示
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TagGrid6_2 tag62 = new TagGrid6_2();

            // Empties grid1 of the source window before its canvas1 is added to
            // fixedpage.Children, since WPF refuses to add an element that still has a parent
            // panel.
            while (true)
            {
                if (tag62.grid1.Children.Count == 0)
                {
                    break;
                }

                try
                {
                    tag62.grid1.Children.RemoveAt(0);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
            try
            {
                tag62.mainWind = mainWind;
                tag62.DataSet(day);

                Canvas canvas = tag62.canvas1;
                // The page is fixed at 816 by 1056 device-independent units, and the document page
                // size and the FixedPage take the same values.
                canvas.Width = 816;
                canvas.Height = 1056;

                //プリント

                FixedDocument fixeddoc = new FixedDocument();

                PageContent page = new PageContent();
                FixedPage fixedpage = new FixedPage();

                fixeddoc.DocumentPaginator.PageSize = new Size(canvas.Width, canvas.Height);

                FixedPage.SetLeft(canvas, 0);
                FixedPage.SetTop(canvas, 0);

                fixedpage.Width = canvas.Width;
                fixedpage.Height = canvas.Height;

                fixedpage.Children.Add(canvas);

                Size sz = new Size(canvas.Width, canvas.Height);
                // The canvas is never in a shown window, so a layout pass is forced here to give
                // it its size and positions before it becomes page content.
                fixedpage.Measure(sz);
                fixedpage.Arrange(new Rect(new Point(), sz));
                fixedpage.UpdateLayout();

                ((IAddChild)page).AddChild(fixedpage);
                fixeddoc.Pages.Add(page);
                fixeddoc.Name = "体重記録用紙";
                docViewer.Document = fixeddoc;

                docViewer.FitToWidth();

                // The source window is closed only after its canvas has been moved into the
                // document.
                tag62.Close();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //ウィンドウの位置を保存(終了時に記録)
            string State0 = Win32Class.SaveWindowPlacement1(this);
            mainWind.profile.WriteString("印刷", "ウィンドウ位置1", State0);
        }
    }
}
