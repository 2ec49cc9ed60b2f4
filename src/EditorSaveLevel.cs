/*
 * Holds one inspector-assigned GameObject, Buttons, and defines no behavior.
 */
using UnityEngine;

public class EditorSaveLevel : MonoBehaviour {

    public GameObject Buttons;
}
