/*
 * Builds and keeps the list of objective HUD rows. UpdateObjectives checks the board's objectives
 * in a fixed order: five special tokens, five tokens, then butterfly and seed. For each one with a
 * positive target, it spawns a row from a prefab, stacking rows downward from StartY.
 * GetSpecialObjective lets other code find the row tied to a special token by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelObjectives : MonoBehaviour
{
    public static LevelObjectives instance;
    /// <summary>
    /// Y position of the next row, lowered by 45 for each row added; rows land at 35, -10, -55 and
    /// so on.
    /// </summary>
    public int StartY = 35;
    /// <summary>
    /// Filled in the same order as UpdateObjectives adds rows.
    /// </summary>
    public List<LevelObjective> Objectives = new List<LevelObjective>();

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
    }

	public void UpdateObjectives()
	{
        // Objectives with a target of zero get no row, and later rows move up to fill the gap.
        if (Board.board.Objectives.SpecialToken1.Qtde > 0)
        {
            AddObjective("hud", "yellow_objective", Board.board.Objectives.SpecialToken1);
        }
        if (Board.board.Objectives.SpecialToken2.Qtde > 0)
        {
            AddObjective("hud", "green_objective", Board.board.Objectives.SpecialToken2);
        }
        if (Board.board.Objectives.SpecialToken3.Qtde > 0)
        {
            AddObjective("hud", "purple_objective", Board.board.Objectives.SpecialToken3);
        }
        if (Board.board.Objectives.SpecialToken4.Qtde > 0)
        {
            AddObjective("hud", "blue_objective", Board.board.Objectives.SpecialToken4);
        }
        if (Board.board.Objectives.SpecialToken5.Qtde > 0)
        {
            AddObjective("hud", "red_objective", Board.board.Objectives.SpecialToken5);
        }

        // Regular tokens take their sprite id from the objective itself, while butterfly and seed
        // use fixed sprite names.
        if (Board.board.Objectives.Token1.Qtde > 0)
        {
            AddObjective(string.Empty, Board.board.Objectives.Token1.spriteID, Board.board.Objectives.Token1);
        }

        if (Board.board.Objectives.Token2.Qtde > 0)
        {
            AddObjective(string.Empty, Board.board.Objectives.Token2.spriteID, Board.board.Objectives.Token2);
        }

        if (Board.board.Objectives.Token3.Qtde > 0)
        {
            AddObjective(string.Empty, Board.board.Objectives.Token3.spriteID, Board.board.Objectives.Token3);
        }

        if (Board.board.Objectives.Token4.Qtde > 0)
        {
            AddObjective(string.Empty, Board.board.Objectives.Token4.spriteID, Board.board.Objectives.Token4);
        }
        if (Board.board.Objectives.Token5.Qtde > 0)
        {
            AddObjective(string.Empty, Board.board.Objectives.Token5.spriteID, Board.board.Objectives.Token5);
        }
        if (Board.board.Objectives.Butterfly.Qtde > 0)
        {
            AddObjective(string.Empty, "butterfly1", Board.board.Objectives.Butterfly);
        }

        if (Board.board.Objectives.Seed.Qtde > 0)
        {
            AddObjective(string.Empty, "seed_token", Board.board.Objectives.Seed);
        }
	}

    void AddObjective(string image, string spriteId, BoardObjective _objective)
    {
        // The prefab is loaded from Resources on every call. Parenting it under this object makes
        // the localPosition below relative to the HUD.
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/LevelObjective"));
        go.transform.parent = transform;

        go.GetComponent<LevelObjective>().Set(spriteId, _objective);

        go.gameObject.transform.localPosition = new Vector3(-325, StartY);
        // StartY is only ever decreased here, so each call to AddObjective places its row below
        // the previous one.
        StartY -= 45;

        Objectives.Add(go.GetComponent<LevelObjective>());

    }

    /// <summary>
    /// Matches rows by identity against the board's special objectives. The name must be one of
    /// "token_special_1" through "token_special_5". Null is returned when that token got no row
    /// because its target was zero, or when the name matches none of them.
    /// </summary>
    public LevelObjective GetSpecialObjective(string s)
    {
        foreach (LevelObjective item in Objectives)
        {
            if (item.Objective == Board.board.Objectives.SpecialToken1 && s == "token_special_1")
                    return item;

            if (item.Objective == Board.board.Objectives.SpecialToken2 && s == "token_special_2")
                return item;

            if (item.Objective == Board.board.Objectives.SpecialToken3 && s == "token_special_3")
                return item;

            if (item.Objective == Board.board.Objectives.SpecialToken4 && s == "token_special_4")
                return item;

            if (item.Objective == Board.board.Objectives.SpecialToken5 && s == "token_special_5")
                return item;
        }
        return null;
    }
}
