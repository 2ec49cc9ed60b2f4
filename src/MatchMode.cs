// How the player makes matches.
public enum MatchMode
{
    mmSwap,
    mmPop,
    mmChain
}
