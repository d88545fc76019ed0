/*
 * Serializable player save: coins, won-game count, ad flag, card code lists and timestamps. Dates
 * are kept as invariant-culture strings behind DateTime properties; game records are kept as
 * ContentData lists and wrapped on each read in a DictionaryCustom keyed by mode. Card codes are
 * only added, never duplicated.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class DataStore{

    public bool isLocalDate;
    public int coins;
    public int accountWonGames;
    public bool isAds;

    [SerializeField]
    private string _date;
    [SerializeField]
    private string _lastSimpleReward;
    [SerializeField]
    private string _lastPremiumReward;
    [SerializeField]
    private List<ContentData> _lastGameRecord;
    [SerializeField]
    private List<ContentData> _historyRecord;

    public List<string> simpleCardCodes;
    public List<string> premiumCardCodes;

    public DataStore()
    {
        _lastGameRecord = new List<ContentData>();
        _historyRecord = new List<ContentData>();
        simpleCardCodes = new List<string>();
        premiumCardCodes = new List<string>();
        isAds = true;
    }

    public DateTime date
    {
        // An unset or empty value reads as DateTime.MinValue. Writing and reading use the invariant
        // culture, so the text reads back the same under any device culture.
        get { return _date == null || _date.Equals(string.Empty) ? new DateTime() : DateTime.Parse(_date, CultureInfo.InvariantCulture);  }
        set { _date = value.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// An unset value reads as DateTime.MinValue plus six hours rather than plain MinValue.
    /// </summary>
    public DateTime lastSimpleReward
    {
        get { return _lastSimpleReward == null || _lastSimpleReward.Equals(string.Empty) ? new DateTime().AddHours(6) : DateTime.Parse(_lastSimpleReward, CultureInfo.InvariantCulture); }
        set { _lastSimpleReward = value.ToString(CultureInfo.InvariantCulture); }
    }

    public DateTime lastPremiumReward
    {
        get { return _lastPremiumReward == null || _lastPremiumReward.Equals(string.Empty) ? new DateTime() : DateTime.Parse(_lastPremiumReward, CultureInfo.InvariantCulture); }
        set { _lastPremiumReward = value.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// Each read builds a new DictionaryCustom from the stored list.
    /// </summary>
    public DictionaryCustom<TypePile.ModeType,GamePlayRecord> lastGameRecord
    {
        get { return new DictionaryCustom<TypePile.ModeType, GamePlayRecord>(_lastGameRecord); }
    }

    public DictionaryCustom<TypePile.ModeType, GamePlayRecord> historyRecord
    {
        get { return new DictionaryCustom<TypePile.ModeType, GamePlayRecord>(_historyRecord); }
    }

    public void AddSimpleCardCodes(List<string> addCodes)
    {
        AddCardCodes(simpleCardCodes, addCodes);
    }

    public void AddPremiumCardCodes(List<string> addCodes)
    {
        AddCardCodes(premiumCardCodes, addCodes);
    }

    /// <summary>
    /// Codes already present are skipped, including repeats inside addCodes; order is kept.
    /// Example: existing [a], adding [b, a, b] gives [a, b].
    /// </summary>
    private void AddCardCodes(List<string> cardCodes, List<string> addCodes)
    {
        for (int i = 0; i < addCodes.Count; i++)
        {
            if (!cardCodes.Contains(addCodes[i]))
            {
                cardCodes.Add(addCodes[i]);
            }
        }
    }
}

/// <summary>
/// One finished game: its score and when it was played, with the date stored the same way as in
/// DataStore.
/// </summary>
public class GamePlayRecord
{
    [SerializeField]
    private string _date;

    public int score;

    public GamePlayRecord()
    {

    }

    public DateTime date
    {
        get { return _date == null || _date.Equals(string.Empty) ? new DateTime() : DateTime.Parse(_date, CultureInfo.InvariantCulture); }
        set { _date = value.ToString(CultureInfo.InvariantCulture); }
    }
}
