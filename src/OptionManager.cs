/*
 * Drives the question loop: Start loads programs from the sibling CSVReader, then each program's
 * name, image and two option labels are shown, and a click plays that option's clip. The buttons
 * stay disabled while the clip plays; when it ends, the selection counter rises and the next
 * program loads. The game ends after six completed selections or when the list runs out, whichever
 * comes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // 引入UI命名空间
using TMPro; // 如果你的UI元素使用TextMeshPro

public class OptionManager : MonoBehaviour
{

    private List<ProgramData> programDataList = new List<ProgramData>();
    public TMP_Text programNameText;
    public Image programImage;
    public Button option1Button;
    public Button option2Button;
    public AudioSource audioSource;
    public GameObject endGamePanel;

    private int currentProgramIndex = 0;
    private int selectionCount = 0;

    public ProgramData currentProgram;
    private CSVReader csvReader;

    void Start()
    {
        csvReader = GetComponent<CSVReader>();
        if (csvReader != null)
        {
            
                programDataList = csvReader.readdata("programcsv") ;
        }
        // 确保有程序数据可用后加载第一个程序
        if (programDataList.Count > 0)
        {
            LoadNextProgram();
        }
    }

    void LoadNextProgram()
    {
        // selectionCount rises only after a clip finishes, so with ten programs indices 0 to 5 are
        // shown and the sixth finished clip ends the game; with three programs the index reaches 3
        // first and the else branch ends it.
        if (selectionCount >= 6)
        {
            EndGame();
            return;
        }

        if (currentProgramIndex < programDataList.Count)
        {
            currentProgram = programDataList[currentProgramIndex];
            UpdateUIWithCurrentProgram(); // Make sure this method uses the currentProgram set above

            currentProgramIndex++;
        }
        else
        {
            // All programs have been shown; end the game or handle this case appropriately
            EndGame();
        }
    }


    void UpdateUIWithCurrentProgram()
    {
        programNameText.text = currentProgram.programName;
        // 假设图片保存在 Resources/Images 文件夹中
        programImage.sprite = Resources.Load<Sprite>("Images/" + currentProgram.image); 

        option1Button.GetComponentInChildren<TMP_Text>().text = currentProgram.option1Text;
        option2Button.GetComponentInChildren<TMP_Text>().text = currentProgram.option2Text;
        Debug.Log(currentProgram.option1Text);
        Debug.Log(option2Button.GetComponentInChildren<TMP_Text>().text);
        //绑定选项音频
        if (currentProgram.option1Audio != null)
        {
                option1Button.onClick.AddListener(() => OnOptionSelected(currentProgram.option1Audio));
        }
        else
        {
            Debug.LogError("选项1的音频剪辑未设置");
        }

        if (currentProgram.option2Audio != null)
        {
            option2Button.onClick.AddListener(() => OnOptionSelected(currentProgram.option2Audio));
        }
        else
        {
            Debug.LogError("选项2的音频剪辑未设置");
        }


        // 移除之前的监听器并添加新的监听器
        option1Button.onClick.RemoveAllListeners();
        option1Button.onClick.AddListener(() => OnOptionSelected(currentProgram.option1Audio));
        option2Button.onClick.RemoveAllListeners();
        option2Button.onClick.AddListener(() => OnOptionSelected(currentProgram.option2Audio));

        // 假设按钮总是可用
        option1Button.interactable = true;
        option2Button.interactable = true;
    }

    void OnOptionSelected(AudioClip audioClip)
    {
        // A null clip returns before the buttons are disabled or the counter moves, so the same
        // program stays on screen.
        if (audioClip == null)
        {
            Debug.LogError("尝试播放的音频剪辑为空");
            return; // 如果尝试播放空剪辑，则直接返回
        }

        // 播放音频
        audioSource.PlayOneShot(audioClip);

        // 禁用按钮防止重复点击
        option1Button.interactable = false;
        option2Button.interactable = false;

        StartCoroutine(WaitForAudioToEnd(audioClip.length)); // 异步方法等待音频播放结束
    }


    IEnumerator WaitForAudioToEnd(float audioLength)
    {
        // WaitForSeconds uses scaled time, so changing Time.timeScale stretches or shortens this
        // wait.
        yield return new WaitForSeconds(audioLength);
        selectionCount++;
        LoadNextProgram();
    }

    void EndGame()
    {
        Debug.Log("游戏结束");
       endGamePanel.SetActive(true);
    }
    
}
