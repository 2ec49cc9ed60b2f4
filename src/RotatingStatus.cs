// Stands in for the game's missing RotatingStatus enum: the board rotation in progress.
public enum RotatingStatus
{
    NoRotate,
    RotateLeft,
    RotateRight
}
