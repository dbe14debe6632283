/*
 * Drives the level editor and then play through TestGame command lines, and checks the piece list,
 * the saved level files and the screen text. A level file has a line of pieces, eight
 * comma-separated fields each led by id, type, x and y, and a line of hinge pairs written child
 * then parent, the same pairs that Hinges shows as child>parent.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level editor (job 11), through the host started with --edit. World (x, y) is
/// screen (960 + 108x, 540 + 108y).</summary>
public class EditorTests
{
    // A new level with a ZhiDian at (0, 4), selected, and two rope nodes under it (at 3.5 and 3).
    const string HangTwoNodes = "click InitLevelButton|click AddZuJianButton|click ZhiDian|tap 960 972|tap 960 972|"
        + "wait 0.3|click AddJieDianButton|wait 0.3|click AddJieDianButton";

    /// <summary>
    /// Runs the pipe-separated lines in order and returns the screen after the last one only.
    /// </summary>
    static string Run(TestGame game, string lines)
    {
        string screen = "";
        foreach (var line in lines.Split('|')) screen = game.Run(line);
        return screen;
    }

    static PreZuJianItem Piece(TestGame game, int id) => game.Game.gamePanel.zuJianItemList.Single(z => z.zuJianId == id);

    static string Hinges(TestGame game) => string.Join(" ", game.Game.gamePanel.zuJianItemList.SelectMany(z =>
        z.GetComponents<HingeJoint2D>().Select(h => z.zuJianId + ">" + h.connectedBody.GetComponent<PreZuJianItem>().zuJianId)));

    static string Level(TestGame game, int n) =>
        File.ReadAllText(Path.Combine(game.directory, "Assets", "Resources", "GameLevelDatas", n + ".txt"));

    [Fact]
    public void ALevelBuiltAndSavedIsListedReloadedAndPlayed()
    {
        using var game = new TestGame();
        // Without 2.txt the only stored level is 1, so the new level saves as 2.
        File.Delete(Path.Combine(game.directory, "Assets", "Resources", "GameLevelDatas", "2.txt"));
        game.Start(isEditMode: true);
        // Screen (960, 972) is world (0, 4): the first tap places the ZhiDian and the second
        // selects it.
        Run(game, "click InitLevelButton|click AddZuJianButton|click ZhiDian|tap 960 972|tap 960 972");
        var buttons = EditManager.editManagerInsta.zuJianButtonsPanel;
        Assert.Equal(Color.red, Piece(game, 0).GetComponent<SpriteRenderer>().color);
        Assert.True(buttons.caoZuoButtonsGo.activeSelf);
        Assert.Equal(new Vector3(960, 972, 0), buttons.caoZuoButtonsGo.transform.localPosition);

        // Each node goes 0.5 below the selected piece and becomes the selection, so node 2 sits at
        // y = 3 in red and node 1 turns back to white.
        Run(game, "wait 0.3|click AddJieDianButton|wait 0.3|click AddJieDianButton");
        Assert.Equal(new Vector3(0, 3, 0), Piece(game, 2).transform.position);
        Assert.Equal(Color.red, Piece(game, 2).GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, Piece(game, 1).GetComponent<SpriteRenderer>().color);

        // Player hung from the last node; floor; door placed left, lands and is dragged right; a
        // stray wall linked to the last node, then deleted.
        Run(game, "click AddZuJianButton|click Player|tap 960 756|tap 960 864|click LianJieJieDianButton|tap 960 756|"
            + "click AddZuJianButton|click DiBan|tap 960 216|click AddZuJianButton|click Men|tap 528 432|wait 1|"
            + "drag 528 324 1392 324|click AddZuJianButton|click Qiang1|tap 1284 756|"
            + "tap 960 864|click LianJieJieDianButton|tap 1284 756|tap 1284 756|click DeleteZuJianButton");
        // Three links remain, because the wall's link to the last node went with the wall.
        Assert.Equal("1>0 2>1 3>2", Hinges(game));
        string screen = game.Run("click SaveGuanKaButton");
        Assert.Contains("Prompt (green): 保存成功", screen);
        string[] lines = Level(game, 2).Split("\r\n");
        Assert.Equal(2, lines.Length);
        Assert.StartsWith("0,ZhiDian,0,4,0,0,0,0,1,ShengZi,0,3.5,0,0,0,0,2,ShengZi,0,3,0,0,0,0,3,Player,0,", lines[0]);
        Assert.EndsWith(",4,DiBan,0,-3,0,0,0,0,5,Men,4,-2,0,0,0,0", lines[0]);
        Assert.Equal("1,0,2,1,3,2", lines[1]);

        // Next start: listed, reloaded with its hinges; edited and saved over its own file.
        Assert.Contains("| 1 | 2 |", game.Start(isEditMode: true).ScreenText());
        game.Run("click 2");
        Assert.Equal("ZhiDian ShengZi ShengZi Player DiBan Men", string.Join(" ", game.Game.gamePanel.zuJianItemList.Select(z => z.zuJianType)));
        Assert.Equal("1>0 2>1 3>2", Hinges(game));
        // Screen x 1176 is world 2, so the door moves from (4, -2) to (2, -2), and the file keeps
        // its number.
        Run(game, "drag 1392 324 1176 324|click SaveGuanKaButton");
        Assert.EndsWith(",5,Men,2,-2,0,0,0,0\r\n1,0,2,1,3,2", Level(game, 2));
        Assert.False(File.Exists(Path.Combine(game.directory, "Assets", "Resources", "GameLevelDatas", "3.txt")));

        // Played: the player hangs until the swipe cuts the lower node.
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 1);
        PlayerPrefs.Save();
        Assert.Contains("[GamePanel] 2/2", game.Start().ScreenText());
        var player = game.Game.gamePanel.GetPlayerTransfrom();
        float hungAt = player.position.y;
        game.Run("wait 1");
        Assert.Equal(hungAt, player.position.y);
        // Screen y 864 is world 3, the lower node; the swipe from x -0.56 to 0.56 cuts it and the
        // player falls.
        Run(game, "drag 900 864 1020 864|wait 1");
        Assert.True(player.position.y < -1);

        // A level with no hinge saves an empty hinge line, and opens in the editor and in play.
        game.Start(isEditMode: true);
        // Floor at (0, -3), door at (4, -2) and player at (0, -2); the wait lets them settle
        // before the save, which writes level 3.
        Run(game, "click InitLevelButton|click AddZuJianButton|click DiBan|tap 960 216|click AddZuJianButton|click Men|"
            + "tap 1392 324|click AddZuJianButton|click Player|tap 960 324|wait 1|click SaveGuanKaButton");
        Assert.EndsWith("\r\n", Level(game, 3));
        game.Start(isEditMode: true);
        Assert.Contains("[GamePanel] 3/3", game.Run("click 3"));
        Assert.Equal("DiBan Men Player", string.Join(" ", game.Game.gamePanel.zuJianItemList.Select(z => z.zuJianType)));
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 2);
        PlayerPrefs.Save();
        Assert.Contains("[GamePanel] 3/3", game.Start().ScreenText());
        game.Run("wait 3");
        // Three seconds let the player walk from x 0 to the door at 4, and clearing level 3 raises
        // the stored maximum to 3.
        Assert.Equal(3, PlayerPrefs.GetInt(CommonDefine.MaxLevelKey));
    }

    [Fact]
    public void ALevelOpensAndSavesWithDecimalPointsUnderACommaCulture()
    {
        var oldCulture = CultureInfo.CurrentCulture;
        // German culture writes decimals with a comma, which would break the comma-separated level
        // format unless reading and writing ignore the culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using var game = new TestGame(withRepoAssets: false);
            const string pieces = "0,DiBan,0,-3,0,0,0,0,1,Men,4,-2,0,0,0,0,2,Player,0.5,-2.15,0,0,0,0";
            game.WriteLevel(1, pieces, "");
            game.Start(isEditMode: true);
            Run(game, "click 1");
            Assert.Equal(-2.15f, Piece(game, 2).transform.position.y, 3);
            Assert.Contains("Prompt (green): 保存成功", Run(game, "click SaveGuanKaButton"));
            // The saved text matches the input exactly, dots included, with an empty hinge line
            // after the line break.
            Assert.Equal(pieces + "\r\n", Level(game, 1));
        }
        finally
        {
            CultureInfo.CurrentCulture = oldCulture;
        }
    }

    [Fact]
    public void SavingWithoutADoorOrAPlayerIsRefused()
    {
        using var game = new TestGame(withRepoAssets: false);
        game.Start(isEditMode: true);
        Assert.Contains("Prompt (red): 没有出口", Run(game, "click InitLevelButton|click SaveGuanKaButton"));
        // The first save fails for want of a door; once a door is placed, it fails for want of a
        // player.
        Assert.Contains("Prompt (red): 没有角色", Run(game, "click AddZuJianButton|click Men|tap 960 540|click SaveGuanKaButton"));
        Assert.Empty(Directory.GetFiles(Path.Combine(game.directory, "Assets", "Resources", "GameLevelDatas")));
    }

    [Fact]
    public void LinkingARopeToARopeIsRefused()
    {
        using var game = new TestGame(withRepoAssets: false);
        game.Start(isEditMode: true);
        Run(game, HangTwoNodes);
        // Screen y 864 selects node 2 at world 3, and 918 is node 1 at 3.5, so a rope is linked to
        // a rope.
        string screen = Run(game, "tap 960 864|click LianJieJieDianButton|tap 960 918");
        Assert.Contains("Prompt (red): 绳子不能连绳子", screen);
        Assert.Equal("1>0 2>1", Hinges(game));
    }

    [Fact]
    public void IdsStayUniqueAfterADelete()
    {
        using var game = new TestGame(withRepoAssets: false);
        game.Start(isEditMode: true);
        // Tapping y 918 deletes node 1; the new ZhiDian at (3, 4) takes id 3 rather than reusing
        // 1.
        Run(game, HangTwoNodes + "|tap 960 918|click DeleteZuJianButton|click AddZuJianButton|click ZhiDian|tap 1284 972");
        Assert.Equal(new[] { 0, 2, 3 }, game.Game.gamePanel.zuJianItemList.Select(z => z.zuJianId));
    }
}
