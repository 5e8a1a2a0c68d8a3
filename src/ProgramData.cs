/*
 * Plain serializable record of one program row, with fields in CSV column order and both audio
 * columns held as loaded AudioClip references.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ProgramData 
{
    public int id; //辅助id
    public string programName;
    public string image;   
    public string option1Text;    
    public AudioClip option1Audio;    
    public string option2Text;
    public AudioClip option2Audio;
    
}



[System.Serializable]
public class ProgramDataList
{
    public List<ProgramData> programs;
}
