/*
 * Builds a print preview of the meal log from day1 through day2, which the caller sets along with
 * mainWind before showing the window. GetArray flattens the range into FoodPrn rows laid out in
 * pages of 56: each day's meal rows, then a totals row, then a separator row, with padding so that
 * a day's group is not split across pages. Window_Loaded makes one TagGrid6_8 per page and has it
 * fill its list from the shared rows by page number. It then moves that page's canvas onto a
 * FixedPage and shows the finished FixedDocument in docViewer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace ウエイト日誌;

public partial class TagGrid6_7 : Window
{
    public MainWindow mainWind;
    public List<FoodPrn> recArray;
    public DateTime day1;
    public DateTime day2;
    public int mode;
    public int topRp;
    public int endRp;

    public TagGrid6_7()
    {
        InitializeComponent();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        recArray = new List<FoodPrn>();
        GetArray();
        int up = recArray.Count;
        // Rounds up to whole pages. 57 rows give 57/56+1 = 2 pages, and 56 rows also give 2, which
        // the next check reduces to 1. Zero rows give 0 pages.
        int rp = up / 56 + 1;              // 56行で1ページ
        if (up % 56 == 0) rp--;
        try
        {
            var fixedDocument = new FixedDocument();
            for (int pg = 0; pg < rp; pg++)
            {
                TagGrid6_8 wnd = new();
                // Every child of grid1 is removed, one at a time, before canvas0 is taken from the
                // helper window. A WPF element may have only one parent, so page content still
                // attached to the window could not be added to the FixedPage below.
                while (true)
                {
                    if (wnd.grid1.Children.Count == 0) break;
                    try
                    {
                        wnd.grid1.Children.RemoveAt(0);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                wnd.mainWind = mainWind;
                wnd.recArray = recArray;
                wnd.pg = pg;
                wnd.DataSet();
                Canvas canvas = wnd.canvas0;
                canvas.Width = 816;
                canvas.Height = 1056;
                PageContent pageContent = new();
                FixedPage fixedPage = new();

                fixedDocument.DocumentPaginator.PageSize = new Size(canvas.Width, canvas.Height);
                FixedPage.SetLeft(canvas, 0);
                FixedPage.SetTop(canvas, 0);
                fixedPage.Width = canvas.Width;
                fixedPage.Height = canvas.Height;
                fixedPage.Children.Add(canvas);

                // The helper window is never shown, so the page is measured and arranged by hand
                // here to give the canvas its layout before it goes into the document.
                Size sz = new(canvas.Width, canvas.Height);
                fixedPage.Measure(sz);
                fixedPage.Arrange(new Rect(new Point(), sz));
                fixedPage.UpdateLayout();

                ((IAddChild)pageContent).AddChild(fixedPage);
                fixedDocument.Pages.Add(pageContent);
                fixedDocument.Name = "食事履歴";

                wnd.Close();
            }
            docViewer.Document = fixedDocument;
            docViewer.FitToWidth();
        }
        catch (Exception ex)
        {
            // Any failure ends the whole build: docViewer gets no document, and only the message
            // is shown.
            MessageBox.Show(ex.Message);
        }
    }

    private void GetArray()
    {
        // Both ends are included, since the loop runs days + 1 times; a 30-day difference gives 31
        // days. A negative difference yields no rows.
        int days = (day2 - day1).Days;
        DateTime wk = day1;
        FoodPrn wnd7;
        string item, cal;
        int n1, n2, n3, food_cal1, food_cal2, food_cal3;
        List<FoodPrn> recview = new();
        for (int dCount = 0; dCount <= days; dCount++)
        {
            food_cal1 = 0; food_cal2 = 0; food_cal3 = 0;
            int pst = 0;
            recview.Clear();
            // Each meal has ten slots, read with codes 10-19 for breakfast, 20-29 for lunch and
            // 30-39 for dinner. Slot i of all three meals shares one row, which is kept only if at
            // least one of the three has calories.
            for (int i = 0; i < 10; i++)
            {
                wnd7 = new FoodPrn();
                wnd7.dt = wk;
                // Only the day's first kept row gets the date label.
                if (pst == 0)
                {
                    wnd7.date = wk.ToString("MM/dd(ddd)");
                }
                string _date = wk.ToString("yyyy/MM/dd");
                wnd7.week = (int)wk.DayOfWeek;
                n1 = FieldSet(_date, 10 + i, out item, out cal);
                food_cal1 += n1;
                wnd7.朝食 = item;
                wnd7.朝食cal = cal;
                n2 = FieldSet(_date, 20 + i, out item, out cal);
                food_cal2 += n2;
                wnd7.昼食 = item;
                wnd7.昼食cal = cal;
                n3 = FieldSet(_date, 30 + i, out item, out cal);
                food_cal3 += n3;
                wnd7.夕食 = item;
                wnd7.夕食cal = cal;
                if (n1 + n2 + n3 != 0) { recview.Add(wnd7); pst = 1; }
            }
            if (recview.Count == 0)
            {
                wk = wk.AddDays(1);
                continue;
            }
            else
            {
                // index is the position on the current 56-row page. If the day's rows plus its
                // totals row don't fit, the rest of the page is padded with blank rows so the day
                // starts a new page. Example: at index 50 with 6 rows, 50 + 6 + 1 = 57 > 56, so 6
                // blanks are added and the day begins at row 0 of the next page.
                int index = recArray.Count % 56;
                if (index + recview.Count + 1 > 56)
                {
                    for (int i = 0; i < (56 - index); i++)
                    {
                        wnd7 = new FoodPrn();
                        recArray.Add(wnd7);
                    }
                }
                for (int i = 0; i < recview.Count; i++)
                {
                    wnd7 = recview[i];
                    recArray.Add(wnd7);
                }
                wnd7 = new FoodPrn();
                // Mode 8 marks the day's totals row. It holds the three meal sums as text, and
                // calcolor draws it in its own colour.
                wnd7.mode = 8;
                wnd7.dt = wk;
                wnd7.朝食cal = food_cal1.ToString();
                wnd7.昼食cal = food_cal2.ToString();
                wnd7.夕食cal = food_cal3.ToString();
                recArray.Add(wnd7);

                // A blank mode 9 row separates days. It is left out when the totals row has just
                // filled the page, so no page begins with a separator.
                if (recArray.Count % 56 != 0)
                {
                    wnd7 = new FoodPrn();
                    wnd7.mode = 9;
                    wnd7.dt = wk;
                    recArray.Add(wnd7);
                }
                wk = wk.AddDays(1);
            }
        }
    }


    /// <summary>
    /// Returns the calories of one slot and passes out its name and its calories as text. An empty
    /// name, or calories of zero or less, counts as no entry: it returns 0 and two empty strings.
    /// The format "###0" prints the whole number without group separators.
    /// </summary>
    private int FieldSet(string date, int att, out string d1, out string d3)
    {
        d1 = ""; d3 = "";
        var foodClass = mainWind.fLog.Get(date, att);
        if (foodClass.name == "" || foodClass.cal <= 0) return 0;
        d1 = foodClass.name;
        d3 = foodClass.cal.ToString("###0");
        return foodClass.cal;
    }
    /// <summary>
    /// The placement is restored before the window first appears and saved on closing, both under
    /// the 印刷 key ウィンドウ位置3.
    /// </summary>
    private void Window_SourceInitialized(object sender, EventArgs e)
    {
        string _window_loc = mainWind.profile.ReadString("印刷", "ウィンドウ位置3", "");
        Win32Class.SetWindowPlacement1(this, _window_loc);
    }
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        var _window_loc = Win32Class.SaveWindowPlacement1(this);
        mainWind.profile.WriteString("印刷", "ウィンドウ位置3", _window_loc);
    }
}
    /// <summary>
    /// One printed row. Mode 0 is a meal row or blank padding, mode 8 a day's totals and mode 9 a
    /// separator. The English-named properties give property access to the Japanese fields, since
    /// WPF data binding works on properties and not on fields.
    /// </summary>
    public class FoodPrn
{
    public int mode;
    public DateTime dt;
    public int week = 1;
    public string _date;
    public string date { get => _date; set => _date = value; }
    public string 朝食;
    public string 朝食cal;
    public string 昼食;
    public string 昼食cal;
    public string 夕食;
    public string 夕食cal;
    public string food1 { get => 朝食; set => 朝食 = value; }
    public string food2 { get => 昼食; set => 昼食 = value; }
    public string food3 { get => 夕食; set => 夕食 = value; }
    public string cal1 { get => 朝食cal; set => 朝食cal = value; }
    public string cal2 { get => 昼食cal; set => 昼食cal = value; }
    public string cal3 { get => 夕食cal; set => 夕食cal = value; }

    /// <summary>
    /// week holds a DayOfWeek number: 6 (Saturday) is blue, 0 (Sunday) salmon and all others black.
    /// Its default of 1 gives blank rows the plain colour.
    /// </summary>
    public Brush weekcolor => week == 6 ? Brushes.Blue : week == 0 ? Brushes.Salmon : Brushes.Black;
    public Brush calcolor => mode == 8 ? Brushes.BlueViolet : Brushes.Black;
    public FoodPrn()
    {
        mode = 0;
        date = "";
        朝食 = "";  朝食cal = "";
        昼食 = "";  昼食cal = "";
        夕食 = "";  夕食cal = "";
    }

}
