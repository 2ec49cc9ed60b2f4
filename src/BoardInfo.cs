// A level's settings, kept in the level file.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class BoardInfo
{
    public int TotalColunas = 10;
    public int TotalLinhas = 10;
    public int Level = 1;
    public int Background = 1;
    public List<string> AvailableTokens = new List<string>();
    public int MovementsLimit;
    public int TimeLimit;
    public int LevelGold;

    /// <summary>
    /// An alias of MovementsLimit. JsonIgnore keeps it out of the level file, so the value is
    /// stored only once, as MovementsLimit.
    /// </summary>
    [JsonIgnore]
    public int TotalMovimentos
    {
        get { return MovementsLimit; }
        set { MovementsLimit = value; }
    }
}
