// The game modes, in the order formGameMode indexes them.
public enum GameMode
{
    gmUntimed = 0,
    gmTimed = 1,
    gmChallenge = 2
}
