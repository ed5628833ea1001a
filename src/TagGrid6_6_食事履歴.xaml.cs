/*
 * Lets the user pick the date range for the meal-history print and opens it. tab1 chooses one of
 * three modes, and button32_Click turns that mode into day1 and day2 on a TagGrid6_7 window, which
 * it shows modally. Loaded does its setup once, and only after the host has set mainWind; it
 * restores the tab chosen last time. Closed writes that tab back, so the host must call Closed
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace ウエイト日誌;

public partial class TagGrid6_6_食事履歴 : UserControl
{
    public MainWindow mainWind;
    private bool initial;

    public TagGrid6_6_食事履歴()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (mainWind == null) return;
        if (!initial)
        {
            initial = true;
            // The caption shows the fixed range of tab 0: thirty days back through today. Because
            // the day loop in GetArray includes both ends, this is 31 days.
            label1.Content = mainWind.today.AddDays(-30).ToString("yyyy年MM月dd日 ～ ") + mainWind.today.ToString("yyyy年MM月dd日");
            monthSpin1.SetRange(mainWind.today, mainWind.today.AddYears(-10), mainWind.today);
            dateSpin1.SetRange(mainWind.today, mainWind.today.AddYears(-10), mainWind.today);
            dateSpin2.SetRange(mainWind.today, mainWind.today.AddYears(-10), mainWind.today);
            tab1.SelectedIndex = mainWind.profile.ReadInt("印刷", "食事Tab", "0");
        }
    }

    public void Closed()
    {
        if (mainWind == null) return;
        mainWind.profile.WriteInt("印刷", "食事Tab", tab1.SelectedIndex);
    }

    private void button32_Click(object sender, RoutedEventArgs e)
    {
        int mode = tab1.SelectedIndex;
        // Only tabs 0 to 2 are handled; any other index opens nothing.
        if (0 > mode || mode > 2) return;
        TagGrid6_7 wnd = new();
        wnd.mainWind = mainWind;
        wnd.Owner = mainWind;
        wnd.mode = mode;
        if (mode == 0)
        {
            wnd.day1 = mainWind.today.AddDays(-30);
            wnd.day2 = mainWind.today;
        }
        else if (mode == 1)
        {
            var dt = monthSpin1.date;
            wnd.day1 = new DateTime(dt.Year, dt.Month, 1);
            int d;
            // The current month ends at today rather than at its last day. For example, on the
            // 12th day2 is the 12th, while a past 30-day month ends on the 30th.
            if (monthSpin1.date.Year == mainWind.today.Year && monthSpin1.date.Month == mainWind.today.Month)
            {
                d = mainWind.today.Day;
            }
            else
            {
                d = DateTime.DaysInMonth(monthSpin1.date.Year, monthSpin1.date.Month);
            }
            wnd.day2 = new DateTime(monthSpin1.date.Year, monthSpin1.date.Month, d);
        }
        else
        {
            // The two spinners are not put in order here: if dateSpin2 precedes dateSpin1, the day
            // count in GetArray is negative and no rows are produced.
            wnd.day1 = dateSpin1.date;
            wnd.day2 = dateSpin2.date;
        }
        wnd.ShowDialog();
    }
}
