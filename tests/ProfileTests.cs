/*
 * xUnit tests that ProfileClass and PropertyClass keep their values through Save and Load in a
 * fresh temporary folder. They also cover missing keys, a value that is not a number, an unknown
 * property name, malformed XML and a save into a folder that does not exist.
 */
using System;
using System.IO;
using Xunit;
using ウエイト日誌;

public class ProfileTests
{
    internal static string NewFolder()
    {
        // A new folder for each test keeps runs from reading each other's files.
        string folder = Path.Combine(Path.GetTempPath(), "wd-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    [Fact]
    public void ProfileValuesSurviveSaveAndLoad()
    {
        string folder = NewFolder();
        var profile = new ProfileClass();
        profile.Load(folder);
        profile.WriteString("パーソナル", "サブグラフ", "ウェスト");
        profile.WriteInt("体重グラフ", "週幅", 3);
        profile.WriteDouble1("パーソナル", "身長", 165.25);
        profile.WriteBool("体重グラフ", "BMI", false);
        profile.WriteStringArray("カロリ記入", "試算", new[] { "700", "600", "500", "400" });
        profile.WriteString("体重グラフ", "体重位置", "abc");
        profile.Save(folder);

        var loaded = new ProfileClass();
        loaded.Load(folder);
        Assert.Equal("ウェスト", loaded.ReadString("パーソナル", "サブグラフ", "x"));
        Assert.Equal(3, loaded.ReadInt("体重グラフ", "週幅", "1"));
        // WriteDouble1 keeps one decimal place, so 165.25 reads back as 165.3.
        Assert.Equal(165.3, loaded.ReadDouble1("パーソナル", "身長"));
        Assert.False(loaded.ReadBool("体重グラフ", "BMI", true));
        Assert.Equal(new[] { "700", "600", "500", "400" }, loaded.ReadStringArray("カロリ記入", "試算"));
        Assert.Equal("既定", loaded.ReadString("パーソナル", "無い", "既定"));
        // The stored "abc" reads as 0, not as the default of 1.
        Assert.Equal(0, loaded.ReadInt("体重グラフ", "体重位置", "1"));
    }

    [Fact]
    public void PropertiesAreWrittenAndReadBack()
    {
        string folder = NewFolder();
        var property = new PropertyClass();
        // Load returns -1 when no property file exists yet, and 0 once one has been saved.
        Assert.Equal(-1, property.Load(folder));
        property.Defualt("User1", "ユーザー1");
        property.Defualt("currentUser", "2");
        property.Save(folder);

        var loaded = new PropertyClass();
        Assert.Equal(0, loaded.Load(folder));
        Assert.Equal("ユーザー1", loaded.GetString("User1"));
        Assert.Equal(2, loaded.GetInt("currentUser"));
        Assert.Equal(0, loaded.GetInt("User1"));

        // Set on a name that Defualt never added stores nothing, and the list keeps its two
        // entries.
        loaded.Set("User9", "誰か");
        Assert.Equal("", loaded.GetString("User9"));
        Assert.Equal(2, loaded.list.Count);
    }

    [Fact]
    public void MalformedProfileStartsEmptyAndAFailedSaveReportsFalse()
    {
        string folder = NewFolder();
        // A cut-off XML file makes Load return false, yet the profile still takes and returns
        // values.
        File.WriteAllText(Path.Combine(folder, "Profile.xml"), "<root><パーソナル>");
        var profile = new ProfileClass();
        Assert.False(profile.Load(folder));
        profile.WriteInt("体重グラフ", "週幅", 3);
        Assert.Equal(3, profile.ReadInt("体重グラフ", "週幅", "1"));

        // Saving into a folder that does not exist returns false instead of creating it.
        Assert.False(profile.Save(Path.Combine(folder, "無い")));
        Assert.True(profile.Save(folder));
    }
}
