// One level goal and its progress.
using System;
using Newtonsoft.Json;

[Serializable]
public class BoardObjective
{
    public int Qtde;
    public int QtdeCompleted;
    public string spriteID = string.Empty;

    [JsonIgnore]
    public LevelObjective LevelObjective;

    /// <summary>
    /// Token1..Token5 goals pay GoldToken per piece; special tokens, butterflies and seeds pay
    /// GoldSpecialToken.
    /// </summary>
    public int Gold()
    {
        BoardObjectives o = Board.board.Objectives;
        bool token = this == o.Token1 || this == o.Token2 || this == o.Token3 || this == o.Token4 || this == o.Token5;
        return Qtde * (token ? Main.main.GoldToken : Main.main.GoldSpecialToken);
    }
}
