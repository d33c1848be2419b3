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
        // Sheets store line breaks as the two characters backslash and n.
        foreach (string[] row in LoadAB.SheetRows(Resources.Load("Data/EtcText") as TextAsset))
            EtcTextDic[System.Convert.ToInt32(row[0])] = row[1].Replace("\\n", "\n");
    }
}
