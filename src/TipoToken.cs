// The kinds of board pieces.
public enum TipoToken
{
    Token,
    Bomb,
    SuperBomb,
    Joker,
    Butterfly,
    Seed,
    Earth,
    Box,
    Rock
}
