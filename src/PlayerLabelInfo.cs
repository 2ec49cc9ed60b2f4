// Stands in for the game's missing PlayerLabelInfo enum: what a PlayerLabel shows.
public enum PlayerLabelInfo
{
    Level,
    LevelFormatted,
    ExtraMoves,
    Score,
    Gold
}
