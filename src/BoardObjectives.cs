// The goals of a level.
using System;
using System.Collections.Generic;

[Serializable]
public class BoardObjectives
{
    public BoardObjective Token1 = new BoardObjective();
    public BoardObjective Token2 = new BoardObjective();
    public BoardObjective Token3 = new BoardObjective();
    public BoardObjective Token4 = new BoardObjective();
    public BoardObjective Token5 = new BoardObjective();
    public BoardObjective SpecialToken1 = new BoardObjective();
    public BoardObjective SpecialToken2 = new BoardObjective();
    public BoardObjective SpecialToken3 = new BoardObjective();
    public BoardObjective SpecialToken4 = new BoardObjective();
    public BoardObjective SpecialToken5 = new BoardObjective();
    public BoardObjective Butterfly = new BoardObjective();
    public BoardObjective Seed = new BoardObjective();

    /// <summary>
    /// Lists all twelve goals in a fixed order: the five token goals, the five special-token goals,
    /// then Butterfly and Seed.
    /// </summary>
    internal IEnumerable<BoardObjective> All()
    {
        return new[] { Token1, Token2, Token3, Token4, Token5, SpecialToken1, SpecialToken2, SpecialToken3, SpecialToken4, SpecialToken5, Butterfly, Seed };
    }

    /// <summary>
    /// Clears the progress on every goal before play and leaves the targets (Qtde) as they are.
    /// </summary>
    public void Start()
    {
        foreach (BoardObjective o in All())
            o.QtdeCompleted = 0;
    }

    /// <summary>
    /// A goal with Qtde 0 is skipped, so a level with no targets counts as completed. A goal of 5
    /// with 4 done keeps this false.
    /// </summary>
    public bool Completed()
    {
        foreach (BoardObjective o in All())
            if (o.Qtde > 0 && o.QtdeCompleted < o.Qtde)
                return false;
        return true;
    }
}
