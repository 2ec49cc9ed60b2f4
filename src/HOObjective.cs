using UnityEngine;

/// <summary>
/// Holds the text label and Group key; items whose Group equals this one belong to the same
/// objective.
/// </summary>
public class HOObjective : MonoBehaviour
{
    public TMPro.TextMeshPro label;
    public string Group;
    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
