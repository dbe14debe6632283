/*
 * Checks CommonDefine's static helpers one at a time, on plain values or, where files and saved
 * settings are touched, on a fresh TestGame without the repository's levels.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class CommonDefineTests
{
    [Fact]
    public void TimeToStringPadsEachPartAndCutsFractions()
    {
        // 3725.9 s is 1 h 2 min 5 s with the fraction dropped; 0.99 s rounds down to zero; 360000
        // s gives 100 hours, not wrapped to two digits.
        Assert.Equal("01:02:05", CommonDefine.TimeToString(3725.9f));
        Assert.Equal("00:00:00", CommonDefine.TimeToString(0.99f));
        Assert.Equal("100:00:00", CommonDefine.TimeToString(360000));
    }

    [Fact]
    public void MD5CodeIsUppercaseHexWithoutDashes()
    {
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CommonDefine.MD5Code("abc"));
    }

    [Fact]
    public void RandomIntReturnsBothBoundsAndNothingOutside()
    {
        // Four hundred draws make both ends of 1 to 3 all but certain to appear, so the upper
        // bound counts as included.
        var values = Enumerable.Range(0, 400).Select(_ => CommonDefine.RandomInt(1, 3)).ToList();
        Assert.All(values, v => Assert.InRange(v, 1, 3));
        Assert.Contains(1, values);
        Assert.Contains(3, values);
    }

    [Fact]
    public void EnCryptGivesThreeDigitsPerByteAndDeCryptRefusesOtherLengths()
    {
        string secret = CommonDefine.EnCrypt("level 7");
        Assert.Equal(3 * "level 7".Length, secret.Length);
        Assert.True(secret.All(char.IsDigit));
        // Four digits is not a multiple of three, so DeCrypt gives the empty string.
        Assert.Equal(string.Empty, CommonDefine.DeCrypt("1234"));
    }

    [Fact]
    public void WriteFileTakesTheNextFreeNumberOrReplacesTheNamedFile()
    {
        using var game = new TestGame(withRepoAssets: false);
        string levels = Path.Combine(game.directory, "Assets", "Resources", "GameLevelDatas");
        File.WriteAllText(Path.Combine(levels, "1.txt"), "old");
        CommonDefine.WriteFile("new level");
        CommonDefine.WriteFile("again", "1");
        Assert.Equal("new level", File.ReadAllText(Path.Combine(levels, "2.txt")));
        Assert.Equal("again", File.ReadAllText(Path.Combine(levels, "1.txt")));
    }

    [Fact]
    public void SoundIsOnBeforeAnythingIsSaved()
    {
        using var game = new TestGame(withRepoAssets: false);
        Assert.True(CommonDefine.GetSound());
        CommonDefine.SaveSound(false);
        Assert.False(CommonDefine.GetSound());
    }
}
