// Stands in for the game's missing MatchMode enum: how the player makes matches.
public enum MatchMode
{
    mmSwap,
    mmPop,
    mmChain
}
