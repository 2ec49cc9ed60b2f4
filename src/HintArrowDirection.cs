// Stands in for the game's missing HintArrowDirection enum.
public enum HintArrowDirection
{
    Left,
    Right,
    Up,
    Down
}
