/*
 * Shows a directional hint arrow that fades in, bobs back and forth, fades out after five seconds,
 * then turns itself off. Show places, rotates and restarts the bob tween. Update derives the alpha
 * from TickCount each frame.
 */
using UnityEngine;

public class HintArrow : MonoBehaviour
{
    public tk2dSprite Arrow;
    public HintArrowDirection Direction;

    public float TickCount;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Alpha climbs by deltaTime while TickCount is under 5, reaching full after about 1 s. It
        // then falls at the same rate, reaching 0 about a second after the 5 s mark.
        Arrow.color = (TickCount < 5) ? new Color(1, 1, 1, Mathf.Clamp(Arrow.color.a + Time.deltaTime, 0, 1)) : new Color(1, 1, 1, Mathf.Clamp(Arrow.color.a - Time.deltaTime, 0, 1));
        if (TickCount > 5)
        {
            // The exact comparison works because Clamp pins the alpha at 0.
            if (Arrow.color.a == 0)
            {
                this.gameObject.SetActive(false);
                // The looping tween is cancelled along with the deactivation so it does not keep
                // moving the hidden arrow.
                LeanTween.cancel(this.gameObject);
            }
        }
        TickCount += Time.deltaTime;        
	}

    public void Show(HintArrowDirection _dir, Vector3 _position)
    {
        this.Direction = _dir;
        this.gameObject.transform.position = _position;
        this.gameObject.SetActive(true);
        // Alpha and TickCount reset so every Show replays the fade-in from zero.
        this.Arrow.color = new Color(1, 1, 1, 0);
        TickCount = 0;
        // Any earlier bob tween is cancelled first, so repeated Show calls do not stack movements.
        LeanTween.cancel(this.gameObject);
        switch (_dir)
        {
            case HintArrowDirection.Left:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
                // Each case bobs 50 units toward its direction in 1 s legs, ping-ponging with
                // repeat 10. The rotations are 180 for Left, 0 for Right, 90 for Up and 270 for
                // Down.
                LeanTween.moveLocalX(this.gameObject, this.gameObject.transform.position.x - 50, 1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                break;
            case HintArrowDirection.Right:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                LeanTween.moveLocalX(this.gameObject, this.gameObject.transform.position.x + 50, 1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                break;
            case HintArrowDirection.Up:
                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
                LeanTween.moveLocalY(this.gameObject, this.gameObject.transform.position.y + 50, 1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                break;
            case HintArrowDirection.Down:
                LeanTween.moveLocalY(this.gameObject, this.gameObject.transform.position.y - 50, 1).setLoopPingPong().setEase(LeanTweenType.easeInOutSine).setRepeat(10);
                this.gameObject.transform.localEulerAngles = new Vector3(0, 0, 270);
                break;
        }
    }
}
