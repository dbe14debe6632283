/*
 * Plays small levels through TestGame, each with a few special pieces over a floor, and checks
 * which pieces are gone, where they moved and what the screen says. The floor takes id 80 so it
 * never clashes with the pieces' small ids. Spawned goes on a prefab to count its copies in a
 * static list that each test clears first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Counts the copies of a prefab it is put on: Instantiate copies it and Awake runs.</summary>
public class Spawned : MonoBehaviour
{
    public static readonly List<Spawned> all = new List<Spawned>();
    void Awake() { all.Add(this); }
}

/// <summary>The pieces' scripts, each on a small level played through the host.</summary>
public class PieceTests
{
    const string Floor = "80,DiBan,0,-3,0,0,0,0,";

    /// <summary>
    /// Drops any trailing comma; in edit mode level 2 is then picked from the list.
    /// </summary>
    static void Play(TestGame game, string pieces, string hinges = "", bool isEditMode = false)
    {
        game.StartAtLevel2(pieces.TrimEnd(','), hinges, isEditMode);
        if (isEditMode) game.Run("click 2");
    }

    static PreZuJianItem Piece(TestGame game, int id) => game.Game.gamePanel.zuJianItemList.FirstOrDefault(z => z.zuJianId == id);

    [Fact]
    public void CannonFiresAShellThatKillsThePlayer()
    {
        using var game = new TestGame();
        Play(game, Floor + "1,DaPao,-3,-2.25,0,0,0,0,2,Player,1,-2.15,0,0,0,0");
        Spawned.all.Clear();
        game.Game.gamePanel.prePaoDanGo.AddComponent<Spawned>();
        string screen = game.Run("wait 0.5");
        Assert.Single(Spawned.all);
        Assert.Null(Piece(game, 2));
        Assert.Contains("[GameOverPanel] Failure | Restart", screen);
    }

    [Fact]
    public void BombOnThePlayerFailsTheLevelWithItsExplosion()
    {
        using var game = new TestGame();
        // The bomb hangs from rope 2 under ZhiDian 1; screen y 702 is world 1.5, where the swipe
        // cuts the rope and the bomb drops onto the player.
        Play(game, Floor + "1,ZhiDian,0,2,0,0,0,0,2,ShengZi,0,1.5,0,0,0,0,3,ZhaDan,0,0.9,0,0,0,0,4,Player,0,-2.15,0,0,0,0", "2,1,3,2");
        Spawned.all.Clear();
        game.Game.gamePanel.preZhaDanTeXiaoGo.AddComponent<Spawned>();
        game.Run("drag 900 702 1020 702");
        string screen = game.Run("wait 0.6");
        Assert.Null(Piece(game, 3));
        Assert.Null(Piece(game, 4));
        Assert.Contains("[GameOverPanel] Failure", screen);
        // The explosion is still there at 0.6 s and gone 0.4 s later; the == and != operators are
        // used to see whether it has been destroyed.
        var explosion = Assert.Single(Spawned.all);
        Assert.True(explosion != null);
        game.Run("wait 0.4");
        Assert.True(explosion == null);
    }

    [Fact]
    public void NukeRemovesItsRowWithinThreeUnitsAndFailsAPlayerInside()
    {
        using var game = new TestGame();
        Play(game, Floor + "81,DiBan,8,-3,0,0,0,0,1,ZhiDian,0,2,0,0,0,0,2,ShengZi,0,1.5,0,0,0,0,3,HeWuQi,0,0.9,0,0,0,0," +
            "4,Player,1.5,-2.15,0,0,0,0,5,Qiang1,-3,-1.75,0,0,0,0,6,LaoHu,-2,-2.25,0,0,0,0,7,Qiang1,-1,-1.75,0,0,0,0," +
            "8,Qiang1,6,-1.75,0,0,0,0,9,Gou,7,-2.25,0,0,0,0,10,Qiang1,8,-1.75,0,0,0,0", "2,1,3,2");
        // The nuke falls from x 0: the tiger at -2 and the player at 1.5 are within three units
        // and go, the dog at 7 is beyond reach, and wall 7 at -1 stays.
        game.Run("drag 900 702 1020 702");
        string screen = game.Run("wait 1");
        Assert.Null(Piece(game, 3));
        Assert.Null(Piece(game, 4));
        Assert.Null(Piece(game, 6));
        Assert.NotNull(Piece(game, 9));
        Assert.NotNull(Piece(game, 7));
        Assert.Contains("[GameOverPanel] Failure", screen);
    }

    [Fact]
    public void SpringboardThrowsThePlayerUpOnceAndRemovesItself()
    {
        using var game = new TestGame();
        Play(game, Floor + "1,ZhiDian,0,4,0,0,0,0,2,ShengZi,0,3.5,0,0,0,0,3,Player,0,2.7,0,0,0,0,4,TiaoBan,0,-2.25,0,0,0,0", "3,2,2,1");
        var player = Piece(game, 3).transform;
        // Screen y 918 is world 3.5, the rope; forty samples 0.08 s apart follow the player for
        // 3.2 s.
        game.Run("drag 900 918 1020 918");
        var heights = new List<float>();
        for (int i = 0; i < 40; i++)
        {
            game.Run("wait 0.08");
            heights.Add(player.position.y);
        }
        Assert.Null(Piece(game, 4));
        Assert.InRange(heights.Max(), 3, 4.5);
        Assert.Equal(-2.15f, heights.Last(), 2);
        int apex = heights.IndexOf(heights.Max());
        // From the apex on, the player comes down to the floor height and never goes below it.
        Assert.Equal(-2.15f, heights.Skip(apex).Min(), 2);
    }

    [Fact]
    public void RopeTouchingTheFloorRemovesItself()
    {
        using var game = new TestGame();
        Play(game, Floor + "1,ShengZi,3,0,0,0,0,0");
        Assert.NotNull(Piece(game, 1));
        game.Run("wait 1");
        Assert.Null(Piece(game, 1));
        Assert.NotNull(Piece(game, 80));
    }

    static string Points(LineRenderer line) => string.Join(" ", Enumerable.Range(0, line.positionCount)
        .Select(i => string.Format(CultureInfo.InvariantCulture, "{0:F2},{1:F2}", line.GetPosition(i).x, line.GetPosition(i).y)));

    [Fact]
    public void RopeLinesRunFromEndToEndOfEachTuZhuChainAndTurnedPiece()
    {
        using var game = new TestGame();
        // The last field, 90, turns piece 4, so its line runs along x from 2.5 to 3.5; the two
        // hinged TuZhu give one line from 1.75 down to 0.75.
        Play(game, Floor + "1,ZhiDian,0,2,0,0,0,0,2,TuZhu,0,1.5,0,0,0,0,3,TuZhu,0,1,0,0,0,0,4,TuZhu,3,-2.5,0,0,0,90", "2,1,3,2");
        game.Run("wait 0.1");
        Assert.Equal(new[] { "0.00,1.75 0.00,1.25 0.00,0.75", "2.50,-2.50 3.50,-2.50" },
            game.Game.gamePanel.lineGoList.Select(go => Points(go.GetComponent<LineRenderer>())));
    }

    [Fact]
    public void PlayerWalksToADoorOnItsLeft()
    {
        using var game = new TestGame();
        Play(game, Floor + "1,Player,3,-2.15,0,0,0,0,2,Men,-3,-2,0,0,0,0");
        var player = Piece(game, 1).transform;
        game.Run("wait 1");
        Assert.InRange(player.position.x, 0.5f, 1.5f);
        string screen = game.Run("wait 2");
        Assert.Contains("6/6", screen);
        Assert.Equal(2, CommonDefine.maxLevel);
    }

    [Fact]
    public void LureTargetsAreTheNearestOnEachSideUnlessAnotherPieceBlocks()
    {
        using var game = new TestGame();
        // The door at 1 is nearer than the player but is not taken; the killer at 5 is farther on
        // the same side; the left killer at -3 is behind the wall at -1.5.
        Play(game, "1,JinQian,0,0,0,0,0,0,2,Men,1,0,0,0,0,0,3,Player,3,0,0,0,0,0,4,ShaShou,5,0,0,0,0,0," +
            "5,Qiang1,-1.5,0,0,0,0,0,6,ShaShou,-3,0,0,0,0,0", isEditMode: true);
        var coin = Piece(game, 1);
        Assert.Equal(new[] { Piece(game, 3) }, game.Game.GetMuBiaoZuJianList(coin));
        game.Game.gamePanel.DeleteZuJian(Piece(game, 5).gameObject);
        game.Run("wait 0.02");
        Assert.Equal(new[] { Piece(game, 3), Piece(game, 6) }, game.Game.GetMuBiaoZuJianList(coin));
    }
}
