/*
 * Serializable per-token settings: the type, the sprite name and whether the token can fall
 * (PodeCair). Configure sets both values for the given type. Bomb, SuperBomb and Joker also raise
 * the matching flag on LevelTutorial.instance when it exists, and any type not listed throws
 * ArgumentOutOfRangeException.
 */
using UnityEngine;
using System;

[Serializable]
public class TokenInfo
{
    public TipoToken TipoToken = TipoToken.Token;

    public string TokenSprite;
    public bool PodeCair = true;

    public void Configure(TipoToken _tipo)
    {
        TipoToken = _tipo;

        switch (_tipo)
        {
            case TipoToken.Token:
                PodeCair = true;
                // A plain token gets an empty sprite name.
                TokenSprite = string.Empty;
                break;
            case TipoToken.Bomb:
                PodeCair = true;

                TokenSprite = "special_bomb";
                //QDO OS TADO CHO FIRST TIME USER EXPERIENCE, EXPLICA BOMBA
                if (LevelTutorial.instance)
                {
                    LevelTutorial.instance.BombSpawned = true;
                }
                break;
            case TipoToken.SuperBomb:
                PodeCair = true;
                TokenSprite = "superbomb";
                if (LevelTutorial.instance)
                {
                    LevelTutorial.instance.SuperBombSpawned = true;
                }
                break;
            case TipoToken.Joker:
                PodeCair = true;
                TokenSprite = "special_joker";
                //QDO OS TADO CHO FIRST TIME USER EXPERIENCE, EXPLICA CORINGA
                if (LevelTutorial.instance)
                {
                    LevelTutorial.instance.JokerSpawned = true;
                }
                break;
            case TipoToken.Butterfly:
                PodeCair = true;
                TokenSprite = "bubble";
                break;
            case TipoToken.Seed:
                // Seed, Earth, Box and Rock are the types that cannot fall.
                PodeCair = false;
                TokenSprite = "seed_token";
                break;
            case TipoToken.Earth:
                PodeCair = false;
                TokenSprite = "earth_token";
                break;
            case TipoToken.Box:
                PodeCair = false;
                TokenSprite = "box1";
                break;
            case TipoToken.Rock:
                PodeCair = false;
                // The integer Random.Range excludes its upper bound, so R is 1, 2 or 3 and each
                // rock sprite has a one-in-three chance.
                int R = UnityEngine.Random.Range(1, 4);
                if (R == 1)
                {
                    TokenSprite = "rock1";
                }
                else if (R == 2)
                {
                    TokenSprite = "rock1a";
                }
                else
                {
                    TokenSprite = "rock1b";
                }
                break;
            default:
                throw new ArgumentOutOfRangeException("_tipo");
        }
    }
}
