using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's fixed messages, by InfoText number, from the text sheet Data/EtcText ("idx|text",
/// a header line first), read on the first call. A message with no row gives null.
/// </summary>
public static class EtcTextManager
{
    static Dictionary<int, string> EtcTextDic = null;

    public static string GetEtcText(InfoText info)
    {
        if (EtcTextDic == null)
            MakeEtcText();

        string text;
        EtcTextDic.TryGetValue((int)info, out text);
        return text;
    }

    static void MakeEtcText()
    {
        EtcTextDic = new Dictionary<int, string>();
        TextAsset tempTextData = Resources.Load("Data/EtcText") as TextAsset;
        string[] linesOfCsv = tempTextData.text.Split('\n');
        for (int i = 1; i < linesOfCsv.Length - 1; i++)
        {
            string[] oneLineArray = linesOfCsv[i].TrimEnd('\r').Split('|');
            if (oneLineArray[0].Equals(string.Empty))
                break;
            if (oneLineArray[0].Equals("empty"))
                continue;
            // Sheets store line breaks as the two characters backslash and n.
            EtcTextDic[System.Convert.ToInt32(oneLineArray[0])] = oneLineArray[1].Replace("\\n", "\n");
        }
    }
}
