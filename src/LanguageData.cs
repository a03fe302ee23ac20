/*
 * Keeps a static key-to-text table filled from a comma-separated text asset, and looks up display
 * text by key. When no entry exists, it falls back to the key itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LuaInterface;
using com.engine.massload;

public class LanguageData : MonoBehaviour
{
    public static Dictionary<string, string> mLanguageData = new Dictionary<string, string>();

    public static string GetConentByID(string id)
    {
        // Drops two characters from each end of id; ids shorter than four characters make
        // Substring throw.
        string index = id.Substring(2, id.Length - 4);
        if (mLanguageData.ContainsKey(index))
        {
            return mLanguageData[index];
        }
        else
        {
            return id;
        }
    }

    public static string GetText(string key)
    {
        if (mLanguageData.ContainsKey(key) && mLanguageData[key] != string.Empty)
        {
            StringBuilder sb = new StringBuilder(mLanguageData[key]);
            // Turns the two-character sequence backslash-n in stored text into a real newline.
            sb.Replace("\\n", "\n");
            return sb.ToString();
        }
        StringBuilder sb1 = new StringBuilder(key);
        sb1.Replace("\\n", "\n");
        return sb1.ToString();
    }

    public static List<int> GetIndex(string str)
    {
        List<int> index = new List<int>();
        // The search restarts one past each hit, so overlapping markers count: "@@@" yields 0 and
        // 1.
        for (int i = str.IndexOf("@@", 0); i != -1 && i < str.Length; i = str.IndexOf("@@", i + 1))
        {
            index.Add(i);
        }
        return index;
    }


    public static void LoadLanguageCsv()
    {
        LoaderHelp.LoadAB(UrlHelp.GetXMLUrl("LanguageData"), delegate (LoaderItem data)
        {
			TextAsset TA = data.asset as TextAsset;
            string str = TA.ToString();
            // Lines are split on CRLF only, and lines without a comma are skipped. Field 0 is the
            // key, field 1 is the value, and any further fields are dropped. On a duplicate key an
            // error is logged and the first value is kept.
            string[] strArray = str.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i].Contains(","))
                {
                    string[] item = strArray[i].Split(',');
                    if (mLanguageData.ContainsKey(item[0]))
                    {
                        Debug.LogError("已经有:" + item[0]+" 的翻译");
                    }
                    if (item.Length >= 2 && !mLanguageData.ContainsKey(item[0]))
                    {
                        mLanguageData.Add(item[0], item[1]);
                    }
                }
            }
            Resources.UnloadAsset(TA);
        });
    }
}
