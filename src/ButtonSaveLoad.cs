/*
 * Button handlers for the editor's level dialogs; each button's name is parsed as the level number
 * to load or save.
 */
using UnityEngine;

public class ButtonSaveLoad: MonoBehaviour
{
	public void LoadLevel(tk2dUIItem sender)
	{
		BoardSaveLoad.Load(int.Parse(sender.name));
		if (Utils.ModalDialogs.Count > 0)
			Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count - 1], 0);
   	}

    public void SaveOk(tk2dUIItem _button)
    {
        // The topmost modal closes before the level number is read.
        if (Utils.ModalDialogs.Count > 0)
            Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count - 1], 0);

		if (_button)
			Board.board.Info.Level = int.Parse(_button.name);

        BoardEditor.instance.SaveOk();
    }
}
