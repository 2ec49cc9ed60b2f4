// Level configuration kept in the level file; no members are called.
using System;

[Serializable]
public class BoardConfiguration
{
}
