/*
 * Each test builds a fresh TestGame, may write extra level files or set the saved max level, then
 * starts the host and drives it with text commands ("click", "drag", "wait") through Run. The
 * assertions read the returned screen text and the live GameManager state. The MaxLevelKey saved
 * before Start decides the opening screen: the story on a first run, the next level, or the level
 * list once every level is cleared. On a first run, PlayThroughStory must come after Start, before
 * level 1 can be played.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The jobs a player meets from the start, through the host as it starts the game.</summary>
public class StartTests
{
    // Level 1's rope at world (0, 3.5) is screen (960, 918); this swipe crosses it.
    const string CutLevel1Rope = "drag 900 918 1020 918";
    /// <summary>
    /// Written as a level's records line, always paired here with the hinge list "1,0".
    /// </summary>
    const string HungRope = "0,ZhiDian,0,4,0,0,0,0,1,ShengZi,0,3.5,0,0,0,0";

    /// <summary>
    /// Five clicks step past all five story pages, which run from 1/5 to 5/5, and then close the
    /// story panel, leaving level 1 on screen.
    /// </summary>
    static void PlayThroughStory(TestGame game)
    {
        for (int i = 0; i < 5; i++) game.Run("click NextButton");
    }

    [Fact]
    public void FirstRunTellsTheStoryThenStartsLevelOne()
    {
        using var game = new TestGame();
        // A second level file makes the total two, so level 1 reads "1/2".
        game.WriteLevel(2, HungRope, "1,0");
        string screen = game.Start().ScreenText();
        Assert.Contains("[JuQingPanel]", screen);
        Assert.Contains("1/5", screen);
        // Four clicks move the story from page 1/5 to 5/5, and the fifth click then closes it.
        for (int i = 0; i < 4; i++) screen = game.Run("click NextButton");
        Assert.Contains("5/5", screen);
        screen = game.Run("click NextButton");
        Assert.DoesNotContain("[JuQingPanel]", screen);
        Assert.Equal("1/2", game.Game.gamePanel.currentLevelText.text);
        Assert.Equal(5, game.Game.gamePanel.zuJianItemList.Count);
    }

    [Fact]
    public void CuttingTheRopeDropsThePlayerWhoWalksToTheDoor()
    {
        using var game = new TestGame();
        game.WriteLevel(2, HungRope, "1,0");
        game.Start();
        PlayThroughStory(game);
        var player = game.Game.gamePanel.GetPlayerTransfrom();
        game.Run(CutLevel1Rope);
        // The cut removes the rope piece and every hinge joint on the player, so nothing holds it
        // up.
        Assert.DoesNotContain(game.Game.gamePanel.zuJianItemList, z => z.zuJianType == enZuJianType.ShengZi);
        Assert.Empty(player.GetComponents<HingeJoint2D>());
        game.Run("wait 1");
        Assert.True(player.position.y < -2);
        Assert.True(player.transform.Find("HuaBan").gameObject.activeSelf);
        // This is three seconds after the cut in total, enough for the player to land and reach
        // the door.
        string screen = game.Run("wait 2");
        Assert.Contains("[GameOverPanel] Success", screen);
        Assert.True(game.Game.gameOverPanel.nextLevelButtonText.transform.parent.gameObject.activeSelf);
        Assert.Equal(1, CommonDefine.maxLevel);
        // The cleared level is both kept in the static CommonDefine.maxLevel and saved to
        // prefs.txt as a tab-separated key and value.
        Assert.Contains("MaxLevelKey\t1", File.ReadAllText(Path.Combine(game.directory, "prefs.txt")));
    }

    [Fact]
    public void ClearingTheLastLevelShowsTheEndingThenTheLevelList()
    {
        using var game = new TestGame();
        // With the level 2 file deleted, level 1 is the last level, so clearing it shows page
        // "6/6" instead of the game-over panel.
        File.Delete(Path.Combine(game.directory, "Assets", "Resources", "GameLevelDatas", "2.txt"));
        game.Start();
        PlayThroughStory(game);
        game.Run(CutLevel1Rope);
        string screen = game.Run("wait 3");
        Assert.Contains("6/6", screen);
        Assert.DoesNotContain("[GameOverPanel]", screen);
        screen = game.Run("click NextButton");
        Assert.Contains("[StartPanel]", screen);
        Assert.Contains("1 (cleared)", screen);
    }

    [Fact]
    public void LaterStartsOpenTheListWhenAllIsClearedElseTheNextLevel()
    {
        using var game = new TestGame();
        game.WriteLevel(2, HungRope, "1,0");
        // A saved max of 1 with two levels resumes at level 2, which reads "2/2".
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 1);
        PlayerPrefs.Save();
        string screen = game.Start().ScreenText();
        Assert.Contains("[GamePanel] 2/2", screen);
        Assert.Equal(2, game.Game.currentLevel);

        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 2);
        PlayerPrefs.Save();
        // Start clears the scene but keeps the PlayerPrefs file, so the new max of 2 equals the
        // level count and opens the list.
        screen = game.Start().ScreenText();
        Assert.Contains("[StartPanel]", screen);
        Assert.Contains("2 (cleared)", screen);
        Assert.False(game.Game.gamePanel.gameObject.activeSelf);
    }

    [Fact]
    public void ALevelPastTheNextOneIsRefusedWithAPrompt()
    {
        using var game = new TestGame();
        game.WriteLevel(2, HungRope, "1,0");
        game.WriteLevel(3, HungRope, "1,0");
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 3);
        PlayerPrefs.Save();
        game.Start();
        // Lowering the max after the list is built, then rereading it, makes level 3 lie past the
        // next playable level, which is 2.
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 1);
        CommonDefine.ReadMaxLevel();
        string screen = game.Run("click 3");
        // The expected prompt uses non-breaking spaces between its words.
        Assert.Contains("Prompt (red): Cannot\u00A0be\u00A0challenged", screen);
        Assert.Contains("[StartPanel]", screen);
        Assert.False(game.Game.gamePanel.gameObject.activeSelf);
        game.Run("click 2");
        Assert.Equal("2/3", game.Game.gamePanel.currentLevelText.text);
    }

    [Fact]
    public void SoundButtonMutesAndTheChoiceSurvivesARestart()
    {
        using var game = new TestGame();
        PlayerPrefs.SetInt(CommonDefine.MaxLevelKey, 2);
        PlayerPrefs.Save();
        string screen = game.Start().ScreenText();
        Assert.Contains("MuteAudio", screen);
        screen = game.Run("click SoundButton");
        Assert.Contains("OpenAudio", screen);
        Assert.Equal(0f, game.Game.audioSource.volume);

        // A second Start keeps the saved prefs, so the mute choice is still in effect.
        game.Start();
        Assert.Equal(0f, game.Game.audioSource.volume);
        Assert.Equal("OpenAudio", game.Game.startPanel.soundButtonText.text);
        game.Run("click SoundButton");
        Assert.Equal(1f, game.Game.audioSource.volume);
    }

    [Fact]
    public void PromptRisesAndHidesAfterAboutTwoSeconds()
    {
        using var game = new TestGame();
        game.Start();
        // Passing false gives the green colour.
        game.Game.ShowPromptText("ok", false);
        var prompt = game.Game.promptText;
        Assert.Equal(Color.green, prompt.color);
        game.Run("wait 1");
        Assert.InRange(prompt.transform.localPosition.y, 90, 110);
        Assert.True(prompt.gameObject.activeSelf);
        game.Run("wait 1.1");
        Assert.False(prompt.gameObject.activeSelf);
        // The last argument is the number of decimal places compared.
        Assert.Equal(200, prompt.transform.localPosition.y, 3);
    }

    [Fact]
    public void GamePanelRestartReloadsTheLevelAndBackOpensTheList()
    {
        using var game = new TestGame();
        game.Start();
        PlayThroughStory(game);
        game.Run(CutLevel1Rope);
        game.Run("wait 0.5");
        string screen = game.Run("click ChongZhiButton");
        Assert.Contains("1 ShengZi 0.0, 3.5", screen);
        Assert.Contains("2 Player 0.0, 2.7", screen);
        Assert.Equal(5, game.Game.gamePanel.zuJianItemList.Count);
        // The array keeps references to the pieces, because the list is emptied when the back
        // button is clicked.
        var pieces = game.Game.gamePanel.zuJianItemList.ToArray();

        screen = game.Run("click FanHuiButton");
        Assert.Contains("[StartPanel]", screen);
        Assert.DoesNotContain("[GamePanel]", screen);
        Assert.Empty(game.Game.gamePanel.zuJianItemList);
        // Unity's == operator treats destroyed objects as null, which shows that the back button
        // destroyed every piece.
        Assert.All(pieces, piece => Assert.True(piece == null));
    }
}
