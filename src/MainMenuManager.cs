using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Empty; the start button calls GameManager.StartGame instead.
    /// </summary>
    public void StartGame()
    {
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
