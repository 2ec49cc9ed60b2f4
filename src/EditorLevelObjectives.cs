/*
 * Stacks the currently shown objective widgets in a column and asks the editor to refresh
 * objectives whenever this dialog is enabled.
 */
using UnityEngine;

public class EditorLevelObjectives : MonoBehaviour
{
    public GameObject[] Objectives;
    // Use this for initialization
    private void Start()
    {
    }
	
    // Update is called once per frame
    private void Update()
    {
	
    }

    private void FixedUpdate()
    {
        int x = -40;
        int y = -50;

        // Hidden widgets (zero scale) are skipped and keep their old position. Shown widgets start
        // at (-40, -50) and each sits 37 lower, so the third is at y -124.
        foreach (GameObject _item in Objectives)
        {
            if (_item.transform.localScale != Vector3.zero)
            {
                _item.transform.localPosition = new Vector3(x, y, 0);
                y -= 37;
            }
        }
    }

    private void OnEnable()
    {
        if (BoardEditor.instance)
            BoardEditor.instance.UpdateBoardObjectives();
    }

    public void Close()
    {
        Utils.CloseDialog(gameObject, 0);
    }
}
