// Does the engine's part of starting the game: builds the scene as the editor would, then plays it
// from typed lines (start, 1, 2, menu, restart, exit), printing what the screen shows after each.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each button gets its own GameObject; start is handed to buttonstartGame below, and the
/// constructor adds the others' listeners directly.
/// </summary>
public class Player
{
    public readonly GameManager game;
    public readonly MainMenuManager mainMenu;
    public readonly OptionManager options;
    public readonly Button start = NewButton(), exit = NewButton(), menu = NewButton(), restart = NewButton();

    public Player()
    {
        // AddComponent runs Awake at once through Engine.Add, so an Awake cannot see fields set
        // after its AddComponent; Start waits for the first Engine.Frame, when all fields here are
        // set.
        GameObject managers = new GameObject();
        game = managers.AddComponent<GameManager>();
        game.mainMenuCanvas = new GameObject().AddComponent<Canvas>();
        game.gameCanvas = new GameObject().AddComponent<Canvas>();
        // Play reads this canvas's activeSelf to tell the main menu from the game screen.
        game.gameCanvas.gameObject.SetActive(false);
        managers.AddComponent<buttonstartGame>().yourButton = start;
        mainMenu = managers.AddComponent<MainMenuManager>();
        exit.onClick.AddListener(mainMenu.ExitGame);

        GameObject optionsObject = new GameObject();
        optionsObject.AddComponent<CSVReader>();
        options = optionsObject.AddComponent<OptionManager>();
        options.programNameText = new GameObject().AddComponent<TMP_Text>();
        options.programImage = new GameObject().AddComponent<Image>();
        options.option1Button = NewButton();
        options.option1Button.gameObject.AddComponent<TMP_Text>();
        options.option2Button = NewButton();
        options.option2Button.gameObject.AddComponent<TMP_Text>();
        options.audioSource = new GameObject().AddComponent<AudioSource>();
        options.endGamePanel = new GameObject();
        options.endGamePanel.SetActive(false);
        menu.onClick.AddListener(game.ShowMainMenu);
        restart.onClick.AddListener(game.RestartGame);

        CSVToJsonConverter converter = new GameObject().AddComponent<CSVToJsonConverter>();
        // csvFile is non-public, so reflection sets it; Resources.Load gives null when no
        // programcsv.* exists under Resources beside the program.
        typeof(CSVToJsonConverter).GetField("csvFile", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(converter, Resources.Load<TextAsset>("programcsv"));
    }

    static Button NewButton() => new GameObject().AddComponent<Button>();

    static void Main()
    {
        Player player = new Player();
        bool quit = false;
        // Application.Quit raises quitting; the flag ends the loop and skips the last Play, so
        // nothing prints after exit.
        Application.quitting += () => quit = true;
        // Runs the first frames, where each behaviour's Start runs, before any input is read.
        player.Play();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Trimmed so " 1 " still matches, while the echo prints the line as typed.
            Button button = line.Trim() switch
            {
                "start" => player.start,
                "1" => player.options.option1Button,
                "2" => player.options.option2Button,
                "menu" => player.menu,
                "restart" => player.restart,
                "exit" => player.exit,
                _ => null
            };
            Console.WriteLine(button == null ? $"> {line}: no such button"
                : button.interactable ? $"> {line}" : $"> {line}: can't be pressed now");
            // A button that isn't interactable is echoed but not pressed.
            if (button != null && button.interactable)
            {
                button.onClick.Invoke();
            }
            if (!quit)
            {
                player.Play();
            }
        }
    }

    // Runs frames until no coroutine is waiting, then prints the screen.
    void Play()
    {
        // At least one frame runs even with nothing waiting, so new Starts and Updates happen; at
        // 0.1 s a frame, a 5 s wait takes about 50 frames.
        do
        {
            Engine.Frame(0.1f);
        }
        while (Engine.Waiting);
        if (!game.gameCanvas.gameObject.activeSelf)
        {
            Console.WriteLine("[main menu] start, exit");
            return;
        }
        Console.WriteLine($"[game] {options.programNameText.text} (image: {options.programImage.sprite?.name})");
        Console.WriteLine($"  1: {options.option1Button.GetComponentInChildren<TMP_Text>().text}"
            + $"  2: {options.option2Button.GetComponentInChildren<TMP_Text>().text}"
            + (options.option1Button.interactable ? "" : "  (can't be pressed)"));
        if (options.endGamePanel.activeSelf)
        {
            Console.WriteLine("[game over] menu, restart");
        }
    }
}
