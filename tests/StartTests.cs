/*
 * Tests the game through EngineHost: starting and clicking Play, coin persistence in a temporary
 * prefs file across a reset, a scripted console run of Program.Main, and the tutorial tap area's
 * mesh.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game starts where the player starts it, and what it keeps survives a restart.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void The_game_goes_from_its_first_scene_to_the_map()
    {
        StartGame();
        EngineHost.Click(GameObject.Find("Canvas/ButtonPlay"));
        EngineHost.Run(3);

        Assert.Equal("MapScene", Application.loadedLevelName);
        Assert.True(Find<Button>("Content/LevelButton0").interactable);
        Assert.False(Find<Button>("Content/LevelButton1").interactable);
    }

    [Fact]
    public void Coins_and_what_the_player_left_unsaved_are_read_back_after_a_restart()
    {
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        EngineHost.PrefsFile = file;
        Add<Text>(null, "Canvas/UIButtonsHolder/CoinsBg/AnimationHolder/CoinsTxt");

        GlobalVariables.ChangeCoins(5);
        GlobalVariables.ChangeCoins(-2);
        // 5 then -2 leaves 3, shown as text on the coins label.
        Assert.Equal("3", Find<Text>("CoinsTxt").text);
        EngineHost.Reset();
        // Reset drops in-memory coins to 0, so the 3 read back after reattaching the same file
        // must come from the file.
        Assert.Equal(0, GlobalVariables.coins);
        EngineHost.PrefsFile = file;

        Assert.Equal(3, GlobalVariables.coins);

        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // "wait x" has a non-numeric argument, so the output below expects it echoed and then
        // followed by the command help.
        Console.SetIn(new StringReader("wait x\nwait 7\nclick Canvas/ButtonPlay\nwait 25\n"));
        Program.Main(new[] { file });
        // The console is restored before asserting, so later output is not captured.
        Console.SetOut(console);
        EngineHost.Reset();
        EngineHost.PrefsFile = file;
        Assert.Contains("> wait x" + Environment.NewLine + "Commands:", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("MapButtonRewardTimedChest"));
        File.Delete(file);
    }

    [Fact]
    public void The_tutorial_tap_area_draws_nothing()
    {
        RaycastTarget area = Add<RaycastTarget>(null, "CharacterTutorial");

        Assert.Empty(EngineHost.PopulateMesh(area));
    }
}
