/*
 * Singleton that holds the game's state and switches between the main menu and game canvases.
 * StartGame, called by the menu and start-button scripts, enters ChoosingOption; ChooseOption
 * moves to PlayingAudio, and a coroutine returns to ChoosingOption after a fixed five seconds
 * regardless of any clip's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public enum GameState { MainMenu, PlayingAudio, ChoosingOption, GameOver }
    public Canvas mainMenuCanvas ;
    public Canvas gameCanvas ;

    public GameState currentState;

    private void Awake()
    {
        // The first instance to wake becomes Instance; any later one destroys its whole
        // GameObject, so other components placed on that object go with it.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        currentState = GameState.MainMenu;
    }

    // Update is called once per frame
    void Update()
    {
        switch (currentState)
        {
            case GameState.MainMenu:
                break;
            case GameState.PlayingAudio:
                break;
            case GameState.ChoosingOption:
                break;
            case GameState.GameOver:
                break;
        }
    }
    /// <summary>
    /// Only swaps canvas visibility; currentState is left unchanged.
    /// </summary>
    public void ShowMainMenu()
    {
        mainMenuCanvas.gameObject.SetActive(true);
        gameCanvas.gameObject.SetActive(false);
    }

    public void StartGame()
    {
        currentState = GameState.ChoosingOption;
        mainMenuCanvas.gameObject.SetActive(false);
        gameCanvas.gameObject.SetActive(true); 
    }

    private void PlayAudio()
    {
        StartCoroutine(WaitForAudioEnd());
    }

    private IEnumerator WaitForAudioEnd()
    {
        yield return new WaitForSeconds(5f); // Assuming audio is 5 seconds
        currentState = GameState.ChoosingOption;
    }

    public void ChooseOption()
    {
        currentState = GameState.PlayingAudio;
        PlayAudio();
    }

    public void GameOver()
    {
        currentState = GameState.GameOver;
    }

    /// <summary>
    /// Restarting only re-enters ChoosingOption and swaps canvases; no other state is reset here.
    /// </summary>
    public void RestartGame()
    {
        StartGame();
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
