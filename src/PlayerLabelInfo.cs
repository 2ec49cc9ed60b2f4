// What a PlayerLabel shows.
public enum PlayerLabelInfo
{
    Level,
    LevelFormatted,
    ExtraMoves,
    Score,
    Gold
}
