// Stands in for the game's missing GameMode enum (formGameMode indexes it).
public enum GameMode
{
    gmUntimed = 0,
    gmTimed = 1,
    gmChallenge = 2
}
