// Stands in for the game's missing BoardConfiguration (serialized, no members are called).
using System;

[Serializable]
public class BoardConfiguration
{
}
