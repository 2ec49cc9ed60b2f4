/*
 * Drives one objective widget in the level editor. On each physics step, FixedUpdate looks up the
 * objective for its ObjectiveType on the shared Board.board.Objectives and writes the count to the
 * label. It shows or hides the widget by setting its scale to one or zero, and
 * EditorLevelObjectives reads that scale to lay out the visible widgets. Plus and Minus change the
 * count of the objective most recently fetched.
 */
using System;
using UnityEngine;

public class EditorBoardObjective : MonoBehaviour
{
    /// <summary>
    /// Refetched on every FixedUpdate, so it follows whatever Objectives a board load has put in
    /// place.
    /// </summary>
    public BoardObjective Objective;
    public BoardObjectiveType ObjectiveType;

    public TMPro.TextMeshPro label;

    private void Start()
    {
    }	

    private void Update()
    {
    }

    /// <summary>
    /// Runs every physics step rather than once, so changes from Plus, Minus or a level load appear
    /// on the next step.
    /// </summary>
    private void FixedUpdate()
    {
        switch(ObjectiveType)
        {
            // Special-token, butterfly and seed goals show "x N" and are visible only while the
            // count is above zero. For example, Qtde 3 shows "x 3" at full scale, and Qtde 0 hides
            // the widget.
            case BoardObjectiveType.SpecialToken1:
                Objective = Board.board.Objectives.SpecialToken1;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.SpecialToken2:
                Objective = Board.board.Objectives.SpecialToken2;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.SpecialToken3:
                Objective = Board.board.Objectives.SpecialToken3;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.SpecialToken4:
                Objective = Board.board.Objectives.SpecialToken4;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.SpecialToken5:
                Objective = Board.board.Objectives.SpecialToken5;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Butterfly:
                Objective = Board.board.Objectives.Butterfly;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            case BoardObjectiveType.Seed:
                Objective = Board.board.Objectives.Seed;
                label.text = "x " + Objective.Qtde;
                transform.localScale = Objective.Qtde > 0 ? Vector3.one : Vector3.zero;
                break;
            // Token goals follow different rules: visibility depends on a non-empty spriteID, the
            // label is blank at zero, and the tk2d sprite is switched to that ID on every step.
            case BoardObjectiveType.Token1:
                Objective = Board.board.Objectives.Token1;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : string.Empty;
                transform.localScale = Objective.spriteID != string.Empty ? Vector3.one : Vector3.zero;
                if(Objective.spriteID != string.Empty)
                    gameObject.GetComponent<tk2dSprite>().SetSprite(Objective.spriteID);

                // These four sprite IDs force the count to zero and hide the widget, overriding
                // the visibility set above.
                if(Objective.spriteID == "token15" || Objective.spriteID == "token16" || Objective.spriteID == "token17" || Objective.spriteID == "token18")
                {
                    Objective.Qtde = 0;
                    transform.localScale = Vector3.zero;
                }
                break;
            case BoardObjectiveType.Token2:
                Objective = Board.board.Objectives.Token2;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : string.Empty;
                transform.localScale = Objective.spriteID != string.Empty ? Vector3.one : Vector3.zero;
                if(Objective.spriteID != string.Empty)
                    gameObject.GetComponent<tk2dSprite>().SetSprite(Objective.spriteID);

                if(Objective.spriteID == "token15" || Objective.spriteID == "token16" || Objective.spriteID == "token17" || Objective.spriteID == "token18")
                {
                    Objective.Qtde = 0;
                    transform.localScale = Vector3.zero;
                }
                break;
            case BoardObjectiveType.Token3:
                Objective = Board.board.Objectives.Token3;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : string.Empty;
                transform.localScale = Objective.spriteID != string.Empty ? Vector3.one : Vector3.zero;
                if(Objective.spriteID != string.Empty)
                    gameObject.GetComponent<tk2dSprite>().SetSprite(Objective.spriteID);

                if(Objective.spriteID == "token15" || Objective.spriteID == "token16" || Objective.spriteID == "token17" || Objective.spriteID == "token18")
                {
                    Objective.Qtde = 0;
                    transform.localScale = Vector3.zero;
                }
                break;
            case BoardObjectiveType.Token4:
                Objective = Board.board.Objectives.Token4;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : string.Empty;
                transform.localScale = Objective.spriteID != string.Empty ? Vector3.one : Vector3.zero;
                if(Objective.spriteID != string.Empty)
                    gameObject.GetComponent<tk2dSprite>().SetSprite(Objective.spriteID);

                if(Objective.spriteID == "token15" || Objective.spriteID == "token16" || Objective.spriteID == "token17" || Objective.spriteID == "token18")
                {
                    Objective.Qtde = 0;
                    transform.localScale = Vector3.zero;
                }
                break;
            case BoardObjectiveType.Token5:
                Objective = Board.board.Objectives.Token5;
                label.text = Objective.Qtde > 0 ? "x " + Objective.Qtde : string.Empty;
                transform.localScale = Objective.spriteID != string.Empty ? Vector3.one : Vector3.zero;
                if(Objective.spriteID != string.Empty)
                    gameObject.GetComponent<tk2dSprite>().SetSprite(Objective.spriteID);

                if(Objective.spriteID == "token15" || Objective.spriteID == "token16" || Objective.spriteID == "token17" || Objective.spriteID == "token18")
                {
                    Objective.Qtde = 0;
                    transform.localScale = Vector3.zero;
                }
                break;
            default:
                // Any ObjectiveType without a case here makes FixedUpdate throw on every step.
                throw new ArgumentOutOfRangeException();
        }
    }

    public void Plus()
    {
        // Holding left Control adds 10 instead of 1, so 5 becomes 15.
        if (Input.GetKey(KeyCode.LeftControl))
            Objective.Qtde += 10;
        else
            Objective.Qtde += 1;
    }

    public void Minus()
    {
        // A count of zero is left unchanged. With left Control the step is 10 but the result is
        // clamped at 0, so 7 becomes 0 and 25 becomes 15.
        if (Objective.Qtde > 0)
        {
            if (Input.GetKey(KeyCode.LeftControl))
                Objective.Qtde = Mathf.Max(0, Objective.Qtde - 10);
            else
                Objective.Qtde -= 1;
        }
    }
}
