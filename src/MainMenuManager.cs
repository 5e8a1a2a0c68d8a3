using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Starts the game through GameManager, as the start button does.
    /// </summary>
    public void StartGame()
    {
        GameManager.Instance.StartGame();
    }

    public void ExitGame()
    {
        // 退出游戏逻辑
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
