// What the player did in the current level.
using UnityEngine;

public class BoardStatistics
{
    public float TimePlaying;
    public int Movements;
    public int Matchs;
    public int Shuffle;
    public int Joker;
    public int Bomb;
    public int Power1;
    public int Power2;
    public int Power3;
    public int Power4;

    /// <summary>
    /// The gold the level pays, as the results screen adds it up: level gold, the time or moves
    /// left in their modes, and every objective's gold.
    /// </summary>
    public int TotalGold()
    {
        Board b = Board.board;
        int gold = b.Info.LevelGold;
        if (Main.main.player.GameMode == GameMode.gmTimed)
            gold += Mathf.CeilToInt((b.Info.TimeLimit - TimePlaying) / 3f);
        if (Main.main.player.GameMode == GameMode.gmChallenge)
            gold += b.Info.MovementsLimit - Movements;
        foreach (BoardObjective o in b.Objectives.All())
            if (o.Qtde > 0)
                gold += o.Gold();
        return gold;
    }

    /// <summary>
    /// Board.Update already adds the playing time; nothing else accumulates per step.
    /// </summary>
    public void Update()
    {
    }

    public string ToExcel()
    {
        return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}",
            Main.main.player.Level, TotalGold(), (int)TimePlaying, Movements, Matchs, Shuffle, Joker, Bomb, Power1, Power2, Power3, Power4);
    }
}
