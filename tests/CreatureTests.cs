using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Spikes, the killer and its bullet, coin, beauty, food and beasts, each on a small level
/// of its own, played through the host.</summary>
public class CreatureTests
{
    // Floor top at y = -2.75; a 1x1 piece rests at -2.25, the player at -2.15.
    const string Floor = "0,DiBan,0,-3,0,0,0,0,";
    const string Failure = "[GameOverPanel] Failure | Restart";

    /// <summary>Writes the pieces as level 2 and resumes there, after level 1 counts as cleared.</summary>
    static TestGame Play(string pieces, string hinges = "")
    {
        var game = new TestGame();
        game.StartAtLevel2(Floor + pieces, hinges);
        return game;
    }

    static PreZuJianItem Piece(TestGame game, enZuJianType type) =>
        game.Game.gamePanel.zuJianItemList.FirstOrDefault(z => z.zuJianType == type);

    static bool HasHeart(PreZuJianItem piece) =>
        Enumerable.Range(0, piece.transform.childCount).Any(i => piece.transform.GetChild(i).GetComponent<PreHongXin>() != null);

    [Fact]
    public void SpikesKillTheFallingPlayerAndBeast()
    {
        // A player hangs over a spike at x = -3, a tiger over one at x = 3; one swipe cuts both ropes.
        using var game = Play("1,ZhiDian,-3,4,0,0,0,0,2,ShengZi,-3,3.5,0,0,0,0,3,Player,-3,2.7,0,0,0,0,4,JianCi1,-3,-2.25,0,0,0,0," +
            "5,ZhiDian,3,4,0,0,0,0,6,ShengZi,3,3.5,0,0,0,0,7,LaoHu,3,2.75,0,0,0,0,8,JianCi1,3,-2.25,0,0,0,0", "2,1,3,2,6,5,7,6");
        game.Run("drag 576 918 1344 918");
        string screen = game.Run("wait 1.5");
        Assert.Contains(Failure, screen);
        Assert.Null(Piece(game, enZuJianType.Player));
        Assert.Null(Piece(game, enZuJianType.LaoHu));
    }

    [Fact]
    public void KillerShootsThePlayer()
    {
        using var game = Play("3,ShaShou,-3.5,-2.25,0,0,0,0,4,Player,3.5,-2.15,0,0,0,0");
        game.Run("wait 0.1");
        var shots = Physics2D.OverlapAreaAll(new Vector2(-10, -10), new Vector2(10, 10)).Where(c => c.GetComponent<PreZiDanItem>() != null);
        Assert.Single(shots);
        Assert.NotNull(Piece(game, enZuJianType.Player));
        string screen = game.Run("wait 1");
        Assert.Contains(Failure, screen);
        Assert.Null(Piece(game, enZuJianType.Player));
    }

    [Fact]
    public void CoinLuresTheKillerAndBothVanish()
    {
        using var game = Play("3,ShaShou,-3,-2.25,0,0,0,0,4,JinQian,1,-2.25,0,0,0,0");
        Assert.True(HasHeart(Piece(game, enZuJianType.ShaShou)));
        game.Run("wait 3");
        Assert.Null(Piece(game, enZuJianType.ShaShou));
        Assert.Null(Piece(game, enZuJianType.JinQian));
    }

    [Fact]
    public void BeautyLuresThePlayerAwayFromTheDoorToAFailure()
    {
        using var game = Play("3,MeiNv,-3,-2.25,0,0,0,0,4,Player,0,-2.15,0,0,0,0,5,Men,3.5,-2,0,0,0,0");
        string screen = game.Run("wait 2");
        Assert.Contains(Failure, screen);
        var player = Piece(game, enZuJianType.Player);
        Assert.InRange(player.transform.position.x, -2.5f, -1.5f);
        Assert.True(HasHeart(player));
    }

    [Fact]
    public void FoodLuresTheBeastAwayFromThePlayerAndBothVanish()
    {
        using var game = Play("3,ShiWu,-3,-2.25,0,0,0,0,4,Gou,0,-2.25,0,0,0,0,5,Player,3,-2.15,0,0,0,0");
        game.Run("wait 1");
        Assert.Null(Piece(game, enZuJianType.Gou));
        Assert.Null(Piece(game, enZuJianType.ShiWu));
        Assert.NotNull(Piece(game, enZuJianType.Player));
        Assert.False(game.Game.gameOverPanel.gameObject.activeSelf);
    }
}
