// Stands in for the game's missing LoadingStyle enum.
public enum LoadingStyle
{
    ScreenLoading
}
