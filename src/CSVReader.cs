/*
 * Reads a comma-separated text asset from Resources into ProgramData records, skipping the header
 * row, and readdata wraps that load and logs each program name. OptionManager and
 * ProgramDataManager fetch this component with GetComponent, so it has to sit on their GameObject
 * for them to get any data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class CSVReader: MonoBehaviour
{
    public List<ProgramData> LoadProgramDataFromCSV(string csvFileName)
    {
        // 加载CSV文本资源
        TextAsset csvData = Resources.Load<TextAsset>(csvFileName);

        List<ProgramData> programDataList = new List<ProgramData>();

        // 按行拆分数据，忽略首行
        string[] lines = csvData.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 1; i < lines.Length; i++) // 记得跳过CSV文件的首行
        {
            string[] fields = lines[i].Split(',');
            // Every comma splits, so no field can hold one; "3,Quiz,pic,Yes,yes,No,no" gives seven
            // fields, id 3 and clips loaded from "Audio/yes" and "Audio/no".
            if (fields.Length > 6) // 确保行内有足够的数据
            {
                ProgramData programData = new ProgramData
                {
                    id = int.Parse(fields[0].Trim()),
                    programName = fields[1].Trim(),
                    image = fields[2].Trim(),
                    option1Text = fields[3].Trim(),
                    option1Audio = Resources.Load<AudioClip>("Audio/" + fields[4].Trim()), // 从Resources加载AudioClip
                    option2Text = fields[5].Trim(),
                    option2Audio = Resources.Load<AudioClip>("Audio/" + fields[6].Trim())
                };
                programDataList.Add(programData);
            }
        }
        return programDataList;
    }
    public List<ProgramData> readdata(string csvFileName)
    {
        List<ProgramData> programDataList = LoadProgramDataFromCSV(csvFileName);
        

        foreach (ProgramData program in programDataList)
        {
            Debug.Log(program.programName);
        }
        return programDataList;
    }

}
