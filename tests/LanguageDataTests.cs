/*
 * Writes a fake xml/languagedata.ab into the persistent folder, has Lua call
 * LanguageData.LoadLanguageCsv, waits for the dictionary to fill, then checks the parsed pairs and
 * the GetText, GetConentByID and GetIndex lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;

// The language texts, loaded from xml/languagedata.ab through MassLoader.
public class LanguageDataTests
{
    [Fact]
    public void LoadLanguageCsvReadsTheBundle()
    {
        StandIn.Reset();
        // A fresh dictionary makes Count > 0 show that this load ran; the load ends later, so
        // frames are stepped with a limit of 10.
        LanguageData.mLanguageData = new Dictionary<string, string>();
        LuaManager lua = TestWorld.Lua();
        Directory.CreateDirectory(GameConsts.PersistentDataPath + "xml");
        File.WriteAllText(GameConsts.PersistentDataPath + "xml/languagedata.ab", "TextAsset LanguageData\n"
            + "hello,Hi\\nthere\r\nempty,\r\nno comma\r\nhello,again\r\nlf,one\nlf2,two\r\ncut,a,b\r\n");

        string log = TestWorld.ErrorLog(() =>
        {
            lua.DoString("LanguageData.LoadLanguageCsv()");
            Assert.True(StandIn.RunUntil(() => LanguageData.mLanguageData.Count > 0, 10));
        });

        // CRLF separates lines; a comma-less line is skipped; the first of two same keys stays and the second is logged.
        Assert.Equal(new[] { "hello", "empty", "lf", "cut" }, LanguageData.mLanguageData.Keys);
        Assert.Equal("Hi\\nthere", LanguageData.mLanguageData["hello"]);
        Assert.Contains("已经有:hello 的翻译", log);
        // lf and lf2 are split only by LF, so they form one line; a value ends at the next comma,
        // as cut,a,b gives a.
        Assert.Equal("one\nlf2", LanguageData.mLanguageData["lf"]);
        Assert.Equal("a", LanguageData.mLanguageData["cut"]);

        // GetText turns a written backslash-n into a newline and falls back to the key for an
        // empty or unknown entry.
        Assert.Equal("Hi\nthere", LanguageData.GetText("hello"));
        Assert.Equal("empty", LanguageData.GetText("empty"));
        Assert.Equal("no\nkey", LanguageData.GetText("no\\nkey"));
        Assert.Equal("a", LanguageData.GetConentByID("@@cut@@"));
        Assert.Equal("##zz##", LanguageData.GetConentByID("##zz##"));
        // Each start of @@ in @@@x@@, overlaps included: 0, 1 and 4.
        Assert.Equal(new List<int> { 0, 1, 4 }, LanguageData.GetIndex("@@@x@@"));
        Assert.Throws<ArgumentOutOfRangeException>(() => LanguageData.GetConentByID("@@"));
    }
}
