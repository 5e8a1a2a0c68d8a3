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
    /// <summary>
    /// Static initializers run in textual order, so firstFrameLog exists before FirstFrame
    /// redirects the console into it.
    /// </summary>
    static readonly Player scene = FirstFrame();

    static Player FirstFrame()
    {
        TextWriter console = Console.Out;
        // Awake messages print inside the constructor and Start messages inside the frame, so both
        // are captured.
        Console.SetOut(firstFrameLog);
        Player player = new Player();
        Engine.Frame(0.1f);
        Console.SetOut(console);
        return player;
    }

    [Fact]
    public void ReadItemListSkipsHeaderAndShortRows()
    {
        // The second data row has six fields instead of seven, so only the Quiz and Weather rows
        // may come back.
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

        // Calls StartGame directly rather than through a button, after menu has hidden the game.
        scene.mainMenu.StartGame();
        Assert.True(game.gameCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void ChooseOptionPlaysFiveSecondsAndRestartResumesChoosing()
    {
        GameManager game = scene.game;
        game.ChooseOption();
        Assert.Equal(GameManager.GameState.PlayingAudio, game.currentState);
        // The coroutine's resumeAt is the current time plus 5, so after 4.5 s it is still waiting.
        Engine.Frame(4.5f);
        Assert.Equal(GameManager.GameState.PlayingAudio, game.currentState);
        // The clock reaches resumeAt exactly, and Frame resumes any wait whose resumeAt is at or
        // before the time.
        Engine.Frame(0.5f);
        Assert.Equal(GameManager.GameState.ChoosingOption, game.currentState);

        game.GameOver();
        Assert.Equal(GameManager.GameState.GameOver, game.currentState);
        scene.menu.onClick.Invoke();
        // Restart pressed from the main menu must bring the game canvas back and resume choosing.
        scene.restart.onClick.Invoke();
        Assert.Equal(GameManager.GameState.ChoosingOption, game.currentState);
        Assert.True(game.gameCanvas.gameObject.activeSelf);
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
            // Taken before the press so its length sets how far to step the clock.
            AudioClip clip = options.currentProgram.option1Audio;
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            options.option1Button.onClick.Invoke();
            Console.SetOut(console);
            Assert.Equal("AudioSource plays " + clip.name, log.ToString().Trim());
            Assert.False(options.option1Button.interactable || options.option2Button.interactable);
            // Halfway through the clip the same item still shows; the second half reaches the full
            // length and the next item appears.
            Engine.Frame(clip.length / 2);
            Assert.Equal(items[pick], options.programNameText.text);
            Engine.Frame(clip.length / 2);
        }
        Assert.True(options.endGamePanel.activeSelf);
        // Seven items exist, but after six picks the end panel shows with the sixth item still on
        // screen.
        Assert.Equal(items[5], options.programNameText.text);
    }

    [Fact]
    public void ProgramDataManagerHandsRowsOutInOrder()
    {
        GameObject holder = new GameObject();
        holder.AddComponent<CSVReader>();
        // A fresh holder with its own CSVReader, apart from the shared scene.
        ProgramDataManager manager = holder.AddComponent<ProgramDataManager>();
        manager.LoadProgramData();
        Assert.Equal(items, items.Select(_ => manager.GetNextProgram().programName));
        // After all seven rows the next call gives null, and a reset starts again from the first
        // row.
        Assert.Null(manager.GetNextProgram());
        manager.ResetProgramData();
        Assert.Equal(items[0], manager.GetNextProgram().programName);
    }

    [Fact]
    public void ConverterLogsEveryRowWithItsClips()
    {
        string log = firstFrameLog.ToString();
        // The JSON is taken from the first brace that ends a line, skipping earlier log lines.
        string json = log.Substring(log.IndexOf("{\n"));
        foreach (string item in items)
        {
            Assert.Contains($"\"programName\": \"{item}\"", json);
        }
        // Each row holds two clips, and each clip is written as one instanceID reference, so 14 in
        // all.
        Assert.Equal(2 * items.Length, json.Split("\"instanceID\"").Length - 1);
        // The reference writer puts 0 for a null clip, so no 0 means every clip loaded.
        Assert.DoesNotContain("\"instanceID\": 0", json);
    }

    [Fact]
    public void ExitButtonQuits()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        scene.exit.onClick.Invoke();
        // The handler is removed so the shared static event holds no leftovers for later tests.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
