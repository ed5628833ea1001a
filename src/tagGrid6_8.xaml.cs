/*
 * Renders one 56-row page of the meal history. DataSet takes the slice of the shared rows that
 * starts at pg * 56 and binds it to listView, so recArray and pg must be set before it is called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace ウエイト日誌;

public partial class TagGrid6_8 : Window
{
    public MainWindow mainWind;
    public List<FoodPrn> recArray = new();
    public List<FoodPrn> recList = new();
    public DateTime day;
    public int pg;
    public TagGrid6_8()
    {
        InitializeComponent();
        recList = new List<FoodPrn>();
    }

    public void DataSet()
    {
        DateTime m1 = DateTime.Today;
        DateTime m2 = DateTime.Today;
        int flg = 0;

        FoodPrn wnd7, n1 = new();
        recList.Clear();
        int index = pg * 56;

        for (int i = 0; i < 56; i++)
        {
            // Past the end of the rows, the page is filled with one shared empty row, so every
            // page lists 56 lines.
            if (recArray.Count <= index + i)
            {
                wnd7 = n1;
            }
            else
            {
                wnd7 = recArray[index + i];
                if (flg == 0)
                {
                    flg = 1;
                    m1 = wnd7.dt;
                    m2 = wnd7.dt;
                }
                // The header runs from the first row's day to the day of the last row that has a
                // date label. A page with no rows shows today twice.
                if (wnd7.date != "") m2 = wnd7.dt;
            }
            recList.Add(wnd7);
        }

        listView.DataContext = recList;
        listView.Items.Refresh();

        lable1.Content = m1.ToString("yyyy年MM月dd日～") + m2.ToString("yyyy年MM月dd日");
    }
}
