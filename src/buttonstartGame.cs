/*
 * Wires an assigned button in code so a click logs a message and starts the game through the
 * GameManager singleton; an unassigned button gets no listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonstartGame : MonoBehaviour
{
    public Button yourButton;
    void Start()
    {
        if (yourButton != null)
        {
            yourButton.onClick.AddListener(startgameclick);
        }
    }

    private void startgameclick()
    {
        Debug.Log("start Button clicked!");
        GameManager.Instance.StartGame();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
