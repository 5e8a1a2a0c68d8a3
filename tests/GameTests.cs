using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static readonly string[] items = { "Morning News", "Cooking Show", "Quiz Night", "Weather Report", "Football Match", "Late Movie", "Night Music" };

    // The game clock and GameManager.Instance are shared by the whole run, so one scene serves
    // every test; what its first frame logs is kept.
    static readonly StringWriter firstFrameLog = new StringWriter();
    static readonly Player scene = FirstFrame();

    static Player FirstFrame()
    {
        TextWriter console = Console.Out;
        Console.SetOut(firstFrameLog);
        Player player = new Player();
        Engine.Frame(0.1f);
        Console.SetOut(console);
        return player;
    }

    [Fact]
    public void ReadItemListSkipsHeaderAndShortRows()
    {
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "testcsv.csv"),
            "id,programName,image,option1Text,option1Audio,option2Text,option2Audio\n"
            + "4,Quiz,quiz,Answer,laugh,Pass,sigh\n"
            + "5,Short,short,Only,cheer,Four\n"
            + "2,Weather,weather,Stay in,boo,Go out,cheer\n");
        var rows = new GameObject().AddComponent<CSVReader>().readdata("testcsv");

        Assert.Equal(new[] { "Quiz", "Weather" }, rows.Select(row => row.programName));
        Assert.Equal((4, "quiz", "Answer", "Pass"), (rows[0].id, rows[0].image, rows[0].option1Text, rows[0].option2Text));
        Assert.Equal(("laugh", 0.5f, "sigh", 1.5f), (rows[0].option1Audio.name, rows[0].option1Audio.length, rows[0].option2Audio.name, rows[0].option2Audio.length));
    }

    [Fact]
    public void StartButtonShowsGameAndMenuSwapsBack()
    {
        GameManager game = scene.game;
        scene.start.onClick.Invoke();
        Assert.True(game.gameCanvas.gameObject.activeSelf);
        Assert.False(game.mainMenuCanvas.gameObject.activeSelf);
        Assert.Equal(GameManager.GameState.ChoosingOption, game.currentState);

        scene.menu.onClick.Invoke();
        Assert.True(game.mainMenuCanvas.gameObject.activeSelf);
        Assert.False(game.gameCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void SixPicksShowItemsInTurnThenEndTheGame()
    {
        OptionManager options = scene.options;
        Assert.Equal("news", options.programImage.sprite.name);
        Assert.Equal(("Watch it", "Switch off"), (options.option1Button.GetComponentInChildren<TMP_Text>().text, options.option2Button.GetComponentInChildren<TMP_Text>().text));
        for (int pick = 0; pick < 6; pick++)
        {
            Assert.Equal(items[pick], options.programNameText.text);
            Assert.True(options.option1Button.interactable && options.option2Button.interactable);
            float length = options.currentProgram.option1Audio.length;
            options.option1Button.onClick.Invoke();
            Assert.False(options.option1Button.interactable || options.option2Button.interactable);
            Engine.Frame(length / 2);
            Assert.Equal(items[pick], options.programNameText.text);
            Engine.Frame(length / 2);
        }
        Assert.True(options.endGamePanel.activeSelf);
        Assert.Equal(items[5], options.programNameText.text);
    }

    [Fact]
    public void ExitButtonQuits()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        scene.exit.onClick.Invoke();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
