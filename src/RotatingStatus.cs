// The board rotation in progress.
public enum RotatingStatus
{
    NoRotate,
    RotateLeft,
    RotateRight
}
