// How a scene load is shown.
public enum LoadingStyle
{
    ScreenLoading
}
