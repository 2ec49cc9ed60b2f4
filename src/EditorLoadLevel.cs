/*
 * Holds one inspector-assigned GameObject, Buttons, and defines no behavior.
 */
using UnityEngine;

public class EditorLoadLevel : MonoBehaviour {

    public GameObject Buttons;
   
}
