// Stand-in for the efc namespace that Main.cs and MainMenu.cs import; nothing from it is used.
namespace efc
{
    internal static class Namespace { }
}
