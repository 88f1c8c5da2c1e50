/*
 * Loads two word lists at startup and uses them to mask or check text. The text filter gets a
 * binary data file through MemoryCache, and IllegalWordDetection gets a '|'-separated word list.
 * Filter returns the text with hits masked by '*'. IsPassFilter reports whether the risk level is
 * Pass.
 */
using System;
using UnityEngine;
using ToolGood.TextFilter.Application;
using ToolGood.TextFilter.Commons;

public class FilterManager : Manager<FilterManager>
{
    protected override void OnInit()
    {
        base.OnInit();
        InitFilterWord();
    }

    protected override void OnDisConnect()
    {

    }
    protected override void OnDestroy()
    {

    }

    void InitFilterWord()
    {
        TextAsset dataFile = ResourceManager.Instance.LoadAsset("assets/res/config/textfilterwords.bytes", typeof(TextAsset)) as TextAsset;
        // A missing file only logs an error, and the asset is still disposed.
        if (dataFile == null || dataFile.bytes == null)
        {
            Log.Error("textfilter数据数据为空");
        }
        else
        {
            MemoryCache.DataFileBytes = dataFile.bytes;
            MemoryCache.Init();
        }
        ResourceManager.Instance.DisposeAsset(dataFile);

        TextAsset iconFilterWordAsset;
        iconFilterWordAsset = ResourceManager.Instance.LoadAsset("assets/res/config/badword.bytes", typeof(TextAsset)) as TextAsset;
        if (iconFilterWordAsset == null || iconFilterWordAsset.text == null)
        {
            Log.Error("badword数据数据为空");
        }
        else
        {
            // The badword text is split on '|' into separate entries.
            IllegalWordDetection.Init(iconFilterWordAsset.text.Split('|'));
        }
        ResourceManager.Instance.DisposeAsset(iconFilterWordAsset);

    }

    public string Filter(string message)
    {
        char mask = '*';
        bool skipRepeating = false;
        bool skipSingleOrNoWord = true;
        bool skipSpecialCharacters = false;
        // When the result is Pass the message is returned as it came back from Replace. Otherwise
        // the filtered result is returned.
        var filterResult = TextFilterApplication.Replace(ref message, ref mask, ref skipRepeating, ref skipSingleOrNoWord, ref skipSpecialCharacters);
        if (filterResult.RiskLevel == ToolGood.TextFilter.IllegalWordsRiskLevel.Pass)
        {
            return message;
        }
        message = filterResult.Result;
        return message;
    }

    public bool IsPassFilter(string message)
    {
        char mask = '*';
        // Unlike Filter, repeated characters are skipped here, so the two methods can judge the
        // same text differently.
        bool skipRepeating = true;
        bool skipSingleOrNoWord = true;
        bool skipSpecialCharacters = false;
        var filterResult = TextFilterApplication.Replace(ref message, ref mask, ref skipRepeating, ref skipSingleOrNoWord, ref skipSpecialCharacters);
        return filterResult.RiskLevel == ToolGood.TextFilter.IllegalWordsRiskLevel.Pass;
    }
}
