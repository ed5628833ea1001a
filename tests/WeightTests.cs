/*
 * Checks the daily weight and calorie logs: how rows are stored and returned by month, how weights
 * are checked, how wide the full record range is, and how comments are collected. It also checks
 * that rows survive a round trip through CSV text. Each log is built with Create for a reference
 * day. Records are then placed with SetRec or changed through the object that GetRec returns, and
 * are read back with GetMonthData, GetAllRec or GetAutoComplete.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using Xunit;
using ウエイト日誌;

public class WeightTests
{
    [Fact]
    public void DayRowIsStoredAndReturnedInItsMonth()
    {
        var log = new WeightLogClass();
        log.Create(new DateTime(2026, 3, 1));
        string[] row = { "2026/02/10", "60.5", "", "61.5", "", "25.0", "80.0", "①－③", "朝食抜き" };
        var day = new WeightClass();
        day.SetCSVString(row);
        log.SetRec(day);

        var month = new List<WeightClass>();
        log.GetMonthData(0, new DateTime(2026, 2, 1), ref month);

        // February 2026 has 28 days, and index 9 is 2026/02/10 because index 0 is the 1st.
        Assert.Equal(28, month.Count);
        // The month list holds the stored object itself, not a copy.
        Assert.Same(day, month[9]);
        Assert.Equal("2026/02/28", month[27].date);
        Assert.Equal(string.Join(",", row), month[9].ToCSVString());
        // Only the two weighings that were made count: (60.5 + 61.5) / 2.
        Assert.Equal(61.0, month[9].average);
    }

    [Fact]
    public void CheckWeightRejectsTextAndValuesPast150()
    {
        // A failed check returns -1, and 150 itself is still accepted.
        Assert.Equal(-1, WeightClass.CheckWeight("abc"));
        Assert.Equal(-1, WeightClass.CheckWeight("150.1"));
        Assert.Equal(150, WeightClass.CheckWeight("150"));
    }

    [Fact]
    public void AllRecordsCoverTenYearsInDateOrder()
    {
        // Fixes the current culture, so date text parsed and formatted during this test follows
        // ja-JP conventions.
        CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
        var log = new WeightLogClass();
        var today = new DateTime(2026, 12, 14);
        log.Create(today);

        var all = new List<WeightClass>();
        log.GetAllRec(ref all);

        // From 2016/12/14 through 2026/12/14 is 3652 days, counting the leap days of 2020 and
        // 2024; both ends are included, so there are 3653 records.
        Assert.Equal((today - today.AddYears(-10)).Days + 1, all.Count);
        Assert.Equal("2016/12/14", all[0].date);
        for (int i = 1; i < all.Count; i++)
        {
            // Each record is exactly one day after the one before it, so there are no gaps or
            // repeats.
            Assert.Equal(all[i - 1].date2.AddDays(1), all[i].date2);
        }
    }

    [Fact]
    public void AutoCompleteListsEachCommentOnceSorted()
    {
        var log = new WeightLogClass();
        log.Create(new DateTime(2026, 3, 1));
        // GetRec returns the log's own record, so setting Comment here changes the log.
        log.GetRec("2026/02/01").Comment = "b";
        log.GetRec("2026/02/02").Comment = "a";
        log.GetRec("2026/02/03").Comment = "b";

        // The repeated "b" appears once, after "a".
        Assert.Equal(new[] { "a", "b" }, log.GetAutoComplete());
    }

    [Fact]
    public void CommasInNotesSurviveTheLogsParser()
    {
        var day = new WeightClass();
        day.SetCSVString(new[] { "2026/02/10", "60.5", "", "", "", "", "", "①,②", "朝食抜き, \"夜\"は軽く" });
        var read = new WeightClass();
        // Both the effort and the comment hold commas and quotes, so ToCSVString must write them
        // in a form that the parser splits back into the same fields.
        read.SetCSVString(ParseRow(day.ToCSVString()));
        Assert.Equal(("①,②", "朝食抜き, \"夜\"は軽く"), (read.effort, read.Comment));

        var cal = new CalorieClass { date = "2026/02/10", meal1 = 500, Comment = "外食, 飲み会" };
        var readCal = new CalorieClass();
        readCal.SetCSVString(ParseRow(cal.ToCSVString()));
        Assert.Equal(("外食, 飲み会", 500), (readCal.Comment, readCal.meal1));
    }

    [Fact]
    public void DaysOutsideTheTwelveYearsAreNotTheFirstDay()
    {
        var log = new WeightLogClass();
        log.Create(new DateTime(2026, 12, 14));
        var first = new WeightClass();
        // This date is earlier than the ten years built back from 2026/12/14.
        first.SetCSVString(new[] { "2015/01/01", "70.0" });
        log.SetRec(first);

        WeightClass next = log.GetRec("2027/01/01");
        // The 2027 day comes back blank with its own date, and the 70.0 stored for 2015 does not
        // show up in it.
        Assert.Equal(("2027/01/01", 0.0), (next.date, next.average));
        var month = new List<WeightClass>();
        log.GetMonthData(0, new DateTime(2027, 1, 1), ref month);
        Assert.Equal(31, month.Count);
        Assert.Equal(("2027/01/01", "2027/01/31", 0.0), (month[0].date, month[30].date, month[0].average));

        var cLog = new CalorieLogClass();
        cLog.Create(new DateTime(2026, 12, 14));
        cLog.SetRec(new CalorieClass { date = "2015/01/01", meal1 = 800 });
        // The calorie log behaves the same way: the 800 stored for 2015 does not appear on
        // 2027/01/01.
        Assert.Equal(("2027/01/01", 0), (cLog.GetRec("2027/01/01").date, cLog.GetRec("2027/01/01").meal));
        var cMonth = new List<CalorieClass>();
        cLog.GetMonthData(0, new DateTime(2027, 1, 1), ref cMonth);
        Assert.Equal(("2027/01/01", 0), (cMonth[0].date, cMonth[0].meal));
    }

    // Reads one row as the logs' Load does.
    static string[] ParseRow(string line)
    {
        // TextFieldParser splits on commas outside quotes and unquotes quoted fields.
        using var parser = new TextFieldParser(new StringReader(line));
        parser.TextFieldType = FieldType.Delimited;
        parser.SetDelimiters(",");
        return parser.ReadFields();
    }
}
