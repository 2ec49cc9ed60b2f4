// Which BoardObjectives goal an editor widget shows.
public enum BoardObjectiveType
{
    Token1,
    Token2,
    Token3,
    Token4,
    Token5,
    SpecialToken1,
    SpecialToken2,
    SpecialToken3,
    SpecialToken4,
    SpecialToken5,
    Butterfly,
    Seed
}
