/*
 * Moves the object right at Speed world units per second, frame-rate independent, and snaps it
 * back to x = LeftX once its world x passes RightX, so it drifts in an endless loop.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{

    public int LeftX;
    public tk2dSprite sprite;
    public float Speed = 100f;
    public int RightX;

    // Use this for initialization
    void Start()
    {
        sprite = gameObject.GetComponent<tk2dSprite>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(Speed * Time.deltaTime, 0, 0));

        if (transform.position.x > RightX)
            transform.position = new Vector3(LeftX, transform.position.y, transform.position.z);
    }
}
