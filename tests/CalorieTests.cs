/*
 * xUnit tests for the calorie side of the data. They check the Target text of CalorieClass and the
 * input limits of Checkmeal. They check CSV round trips for calorie and food rows, ordering and
 * lookups in FoodLogClass, and the day-by-day list that CalorieLogClass returns over ten years.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;
using ウエイト日誌;

public class CalorieTests
{
    [Fact]
    public void TargetShowsTheDifferenceFromTheDaysGoal()
    {
        // Maintenance 1800 less a 500 kcal goal leaves 1300 to eat.
        var day = new CalorieClass { _Maintain = 1800, _TgetCal = 500, meal1 = 1500 };
        // 1500 eaten against the 1300 allowed is 200 over and is marked with ▲; eating 1000 leaves
        // 300.
        Assert.Equal("▲ 200", day.Target);
        day.meal1 = 1000;
        Assert.Equal("300", day.Target);

        // On a skipped day only the exercise counts against the goal.
        var skipped = new CalorieClass { _Maintain = 1800, _TgetCal = 500, skip = true, meal1 = 2500, exercise = 600 };
        // The 2500 kcal meal is ignored: 600 kcal of exercise against the 500 goal leaves 100, and
        // 300 kcal falls 200 short.
        Assert.Equal("100", skipped.Target);
        skipped.exercise = 300;
        Assert.Equal("▲ 200", skipped.Target);
    }

    [Fact]
    public void CheckmealAcceptsOnly0To9998()
    {
        var day = new CalorieClass();
        // Text that is not a number, a negative value and 9999 all come back as 0.
        Assert.Equal(0, day.Checkmeal("abc"));
        Assert.Equal(0, day.Checkmeal("-5"));
        Assert.Equal(0, day.Checkmeal("9999"));
        Assert.Equal(9998, day.Checkmeal("9998"));
    }

    [Fact]
    public void CalorieAndFoodRowsSurviveARoundTrip()
    {
        // The calorie row is joined with commas and the food row with tabs, and each must come
        // back unchanged.
        string[] row = { "2026/02/10", "◯", "", "500", "600", "700", "200", "", "", "外食" };
        var day = new CalorieClass();
        day.SetCSVString(row);
        Assert.Equal(string.Join(",", row), day.ToCSVString());

        string[] food = { "2026/02/10", "12", "主食:ご飯", "250", "1.5", "0.3", "3.8", "0" };
        var item = new FoodClass();
        item.SetCSVString(food);
        Assert.Equal(string.Join("\t", food), item.ToCSVString());
    }

    [Fact]
    public void FoodLogKeepsDateAndSlotOrder()
    {
        var log = new FoodLogClass();
        log.Create(new DateTime(2026, 3, 1));
        log.Set(Food("2026/02/11", 10, "主食:ご飯", 250));
        // Records are added out of order and must end up sorted by date, then slot. A second
        // record for the same date and slot replaces the first, so パン gives way to ご飯.
        log.Set(Food("2026/02/10", 41, "0, 30,005.0,ウォーキング:速歩", 120));
        log.Set(Food("2026/02/10", 10, "主食:パン", 200));
        log.Set(Food("2026/02/10", 10, "主食:ご飯", 240));

        Assert.Equal(new[] { "2026/02/10 10", "2026/02/10 41", "2026/02/11 10" },
            log.log.ConvertAll(f => f.date + " " + f.time));
        Assert.Equal("主食:ご飯", log.Get("2026/02/10", 10).name);

        // A date and slot with no record return an empty record that still carries them.
        FoodClass empty = log.Get("2026/02/12", 30);
        Assert.Equal(("2026/02/12", 30, ""), (empty.date, empty.time, empty.name));

        Assert.Equal(250, log.GetCalorie("主食:ご飯"));
        Assert.Equal(new[] { "主食:ご飯" }, log.GetAutoComplete());
        // The slot 41 entry is expected only in GetAutoComplete4, and the slot 10 name only in
        // GetAutoComplete.
        Assert.Equal(new[] { "0, 30,005.0,ウォーキング:速歩" }, log.GetAutoComplete4());
    }

    [Fact]
    public void AllCalorieRecordsCoverTenYearsWithTheStoredDay()
    {
        // Fixes the culture so the dates are formatted to match the strings the assertions expect.
        CultureInfo.CurrentCulture = new CultureInfo("ja-JP");
        var log = new CalorieLogClass();
        var today = new DateTime(2026, 12, 14);
        log.Create(today);
        var stored = new CalorieClass { date = "2026/12/01", meal1 = 600, meal2 = 700, exercise = 300 };
        log.SetRec(stored);

        var all = new List<CalorieClass>();
        log.GetAllRec(ref all);

        // One record per day from ten years before today through today, both ends included; for
        // these dates that is 3653 days.
        Assert.Equal((today - today.AddYears(-10)).Days + 1, all.Count);
        Assert.Equal("2016/12/14", all[0].date);
        for (int i = 1; i < all.Count; i++)
        {
            Assert.Equal(all[i - 1].date2.AddDays(1), all[i].date2);
        }
        CalorieClass day = all.Find(c => c.date == "2026/12/01");
        // meal is 600 + 700 = 1300, and total is that less 300 of exercise, 1000.
        Assert.Equal((1300, 1000), (day.meal, day.total));
    }

    static FoodClass Food(string date, int time, string name, int cal)
    {
        return new FoodClass { date = date, time = time, name = name, cal = cal };
    }
}
