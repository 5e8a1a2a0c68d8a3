/*
 * Parses an inspector-assigned CSV asset into ProgramData records at Start and logs them as
 * pretty-printed JSON. JsonHelper exists because JsonUtility cannot serialize a bare top-level
 * array, so the array is placed in the Items field of a wrapper object and that object is
 * serialized instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVToJsonConverter : MonoBehaviour
{
    [SerializeField] private TextAsset csvFile; // CSV文件的TextAsset

    void Start()
    {
        var programDataList = ConvertCSVToProgramData(csvFile.text);
        string json = JsonHelper.ToJson(programDataList.ToArray(), true);
        Debug.Log(json);
    }

    /// <summary>
    /// Same column layout as CSVReader, and audio is loaded under "Audio/" as it does.
    /// </summary>
    List<ProgramData> ConvertCSVToProgramData(string csvText)
    {
        List<ProgramData> programDataList = new List<ProgramData>();
        // Without RemoveEmptyEntries a trailing newline leaves an empty last line; it splits into
        // one field, fails the length check below and is skipped.
        string[] lines = csvText.Split('\n');
        for (int i = 1; i < lines.Length; i++) // 跳过首行
        {
            string[] fields = lines[i].Split(',');
            if (fields.Length >= 7) // 确保我们有足够的字段
            {
                ProgramData programData = new ProgramData
                {
                    id = int.Parse(fields[0].Trim()),
                    programName = fields[1].Trim(),
                    image = fields[2].Trim(),
                    option1Text = fields[3].Trim(),
                    option1Audio = Resources.Load<AudioClip>("Audio/" + fields[4].Trim()),
                    option2Text = fields[5].Trim(),
                    option2Audio = Resources.Load<AudioClip>("Audio/" + fields[6].Trim())
                };
                programDataList.Add(programData);
            }
        }
        return programDataList;
    }
}


public static class JsonHelper
{
    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T> { Items = array };
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
