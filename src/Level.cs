/*
 * Sets up a play scene: it loads the board saved for the player's current level, starts the board
 * and its objectives, then builds the objective HUD. BackToEditor either returns to the editor or,
 * in normal play, advances the player one level, adds the earned gold and saves.
 */
using UnityEngine;
using MediaKit;

public class Level : MonoBehaviour
{

    public GameObject btBackToEditor;


	void Start()
	{

        // The back-to-editor button is shown only when the board editor is running.
        btBackToEditor.gameObject.SetActive(BoardEditor.Running);
        BoardSaveLoad.Load(Main.main.player.Level);

        Board.board.BoardCamera.enabled = false;
		Board.board.StartBoard();
		Board.board.StartGame();
        Board.board.Objectives.Start();
        // Runs after Objectives.Start, so the HUD rows read the objective counts produced by the
        // load.
        LevelObjectives.instance.UpdateObjectives();
	}


    void Update()
    {
        // The "n" skip key is honored only in debug builds.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyUp("n"))
            {
                Board.board.Skip();
            }
        }
    }



    public void BackToEditor()
    {
        if (BoardEditor.Running)
        {
            Application.LoadLevel("editor");
        }
        else
        {
            // Loading waits one second before the scene load begins, so the level, gold and save
            // below are applied while this scene is still present.
            Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
            Main.main.player.Level++;
            Main.main.player.Gold += (int)formLevelCompleted.instance.Gold;
            Main.main.Save();
        }
    }
}
