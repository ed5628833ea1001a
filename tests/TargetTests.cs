/*
 * Checks how a goal stored in a profile turns into a daily calorie target and an active date
 * window, and how body figures come out of a profile. Each test builds its profile through Goal,
 * then hands it to TargetClass or CalorieCulateClass, so these classes read the goal and personal
 * values only from that profile.
 */
using System;
using Xunit;
using ウエイト日誌;

public class TargetTests
{
    /// <summary>
    /// Writes a goal into a profile in a new folder: the given start date, an end date string that
    /// may be empty, a 70.0 start weight and a 3.0 loss.
    /// </summary>
    static ProfileClass Goal(DateTime start, string end)
    {
        var profile = new ProfileClass();
        profile.Load(ProfileTests.NewFolder());
        profile.WriteString("目標", "開始日", start.ToString("yyyy/MM/dd"));
        profile.WriteString("目標", "終了日", end);
        profile.WriteDouble1("目標", "開始体重", 70.0);
        profile.WriteDouble1("目標", "目標減量", 3.0);
        return profile;
    }

    [Fact]
    public void ActiveGoalSpreadsTheLossOverItsDays()
    {
        DateTime start = DateTime.Today.AddDays(-10);
        var target = new TargetClass(Goal(start, start.AddDays(30).ToString("yyyy/MM/dd")));

        Assert.True(target.IsActive());
        // The end lies 30 days after the start, so nDay is 30.
        Assert.Equal(30, target.nDay);
        // The 3.0 loss gives 3.0 × 7200 / 30 = 720 per day.
        Assert.Equal(3.0 * 7200 / 30, target.DietCal);
        // Both the start day and the end day fall inside the window, and one day beyond either end
        // does not.
        Assert.True(target.DateCheck(start.ToString("yyyy/MM/dd")));
        Assert.True(target.DateCheck(start.AddDays(30).ToString("yyyy/MM/dd")));
        Assert.False(target.DateCheck(start.AddDays(-1).ToString("yyyy/MM/dd")));
        Assert.False(target.DateCheck(start.AddDays(31).ToString("yyyy/MM/dd")));
    }

    [Fact]
    public void GoalWithoutEndOrLongOverOrReversedIsInactive()
    {
        DateTime today = DateTime.Today;
        Assert.False(new TargetClass(Goal(today, "")).IsActive());
        // This goal ended one year and one day before today.
        Assert.False(new TargetClass(Goal(today.AddYears(-2), today.AddYears(-1).AddDays(-1).ToString("yyyy/MM/dd"))).IsActive());
        // A goal that ends on its own start day has no length.
        Assert.False(new TargetClass(Goal(today, today.ToString("yyyy/MM/dd"))).IsActive());
    }

    [Fact]
    public void BasalAndMaintenanceCaloriesFollowTheWorkedExample()
    {
        var profile = Goal(DateTime.Today, "");
        profile.WriteDouble1("パーソナル", "身長", 160);
        profile.WriteString("パーソナル", "生年月日", DateTime.Today.AddYears(-30).ToString("yyyy/MM/dd"));
        var calc = new CalorieCulateClass(profile);

        Assert.Equal(1268, calc.GetBMR(50));
        Assert.Equal(1648, calc.GetMaintain(50, false));
        // At 160 cm, 64 / 1.6² = 25.0.
        Assert.Equal(25.0, calc.GetBMI(64), 6);
    }

    [Fact]
    public void AgeTurnsOnTheBirthday()
    {
        var profile = Goal(DateTime.Today, "");
        profile.WriteString("パーソナル", "生年月日", "2000/06/15");
        var calc = new CalorieCulateClass(profile);

        // On the day before the 26th birthday the age is 25.9, not 26.0, so the fraction is not
        // rounded up to the next year.
        Assert.Equal(25.9, calc.GetAge("2026/06/14"), 6);
        Assert.Equal(26.0, calc.GetAge("2026/06/15"), 6);
    }
}
