/*
 * Marks a hidden object as found when it is clicked. It sends the object along a randomized spline
 * past its group's label, then shrinks it and turns it off. The Glow child is shown whenever Found
 * is true.
 */
using UnityEngine;

public class HOItem : MonoBehaviour
{
    public bool Found;
    public GameObject Glow;
    public string Group;
    public HOGroup HOGroup;

	void Awake ()
    {
        HOHud.instance.HOItems.Add(this);
	}

	void Start ()
    {
	}

    void OnMouseDown()
    {
        // Found guards against repeat clicks, so the fly-out animation starts only once per item.
        if (!Found)
        {
            Found = true;
            // Moving to z -10 keeps the item in front of the scene while it flies.
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -10);
            SoundManager.PlaySFX("sfx_found");
            LeanTween.scale(this.gameObject, new Vector3(1.2f,1.2f,1.2f), 0.5f).setDelay(0.5f).setEase(LeanTweenType.easeOutBack);
            float posX;
            // The target x is the label's inner edge. A right-anchored label at x 400 and 200 wide
            // gives 300, a left-anchored one gives 500, and any other anchor uses the label's x.
            if (HOGroup.Label.label.anchor == TMPro.AnchorPositions.Right)
            {
                posX = HOGroup.Label.gameObject.transform.position.x - HOGroup.Label.label.bounds.size.x / 2;
            }
            else if (HOGroup.Label.label.anchor == TMPro.AnchorPositions.Left)
            {
                posX = HOGroup.Label.gameObject.transform.position.x + HOGroup.Label.label.bounds.size.x / 2;
            }
            else
            {
                posX = HOGroup.Label.gameObject.transform.position.x;
            }
            // In LeanTween splines the first and last points only shape the curve. The item
            // travels from its position through a random point to the label.
            LTSpline newSpline = new LTSpline( new Vector3[]{
                new Vector3( Random.Range(-500, 500), Random.Range(-350, 350), -10), 
                this.gameObject.transform.position,
                new Vector3( Random.Range(-300, 300), Random.Range(-300, 300), -10), 
                new Vector3( posX,this.HOGroup.Label.gameObject.transform.position.y, -10),
                new Vector3( Random.Range(-500, 500), Random.Range(-350, 350), -10)} 
            );
            // Timeline: scale-up runs from 0.5 to 1 s and the flight from 1 to 4 s, ending in the
            // label glow. The shrink starts at 4.1 s and ends by disabling the object.
            LeanTween.moveSpline(this.gameObject, newSpline.pts, 3).setDelay(1).setOnComplete( GlowLabel);
            LeanTween.scale(this.gameObject,  Vector3.zero, 0.5f).setDelay(4.1f).setEase(LeanTweenType.easeInBounce).setOnComplete(Desativa);
                
        }
    }

    void Desativa()
    {
        this.gameObject.SetActive(false);
    }

    void GlowLabel()
    {
        this.HOGroup.Glow();
    }

    void FixedUpdate()
    {
        Glow.gameObject.SetActive(Found);
    }
}
