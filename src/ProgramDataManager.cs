/*
 * Hands out loaded programs one at a time: the index starts at -1 so the first call returns
 * element 0, and past the end each call returns null until ResetProgramData.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgramDataManager : MonoBehaviour
{
    private List<ProgramData> programDataList = new List<ProgramData>();
    private int currentProgramIndex = -1;

    public void LoadProgramData()
    {
        programDataList = GetComponent<CSVReader>().readdata("programcsv");
    }

    public ProgramData GetNextProgram()
    {
        currentProgramIndex++;
        if (currentProgramIndex < programDataList.Count)
        {
            return programDataList[currentProgramIndex];
        }
        return null; // 没有更多程序了
    }

    public void ResetProgramData()
    {
        currentProgramIndex = -1; // 重置索引以便重新开始
    }
}
