/*
 * Pulses the alpha of any attached tk2d sprite, radial sprite or clipped sprite between Min and
 * Max. It also runs in the editor. Duration -1 pulses forever, and a positive Duration counts down
 * to 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Glow : MonoBehaviour
{
    /// <summary>
    /// Holds -1 for endless pulsing and the seconds left when positive. At 0 or any other negative
    /// value the renderer is hidden, and Stop sets 0.
    /// </summary>
    public float Duration = -1;
    public float GlowTime = 1;

    public float Max = 255;

    public float Min = 0;

    public GlowStatus Status;

    public float Value;

    private tk2dSprite _sprite;
    private tk2dClippedSprite _spriteclipped;
    private tk2dRadialSprite _spriteradial;

    public float RuntimeMultiplier = 1.0f;

    // Use this for initialization
    void Start()
    {
        _sprite = gameObject.GetComponent<tk2dSprite>();
        _spriteradial = gameObject.GetComponent<tk2dRadialSprite>();
        _spriteclipped = gameObject.GetComponent<tk2dClippedSprite>();
        Value = Min;
        RuntimeMultiplier = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if ((Duration == -1) || (Duration > 0))
        {
            renderer.enabled = true;

            if (Duration > 0)
                Duration = Mathf.Clamp(Duration - Time.deltaTime, 0, Duration);


            if (Status == GlowStatus.Indo)
            {
                // The rate is 255 / (GlowTime / 2) per second, whatever Min and Max are. With
                // GlowTime 1 that is 510 per second, so a rise from 0 to 255 takes 0.5 s. Status
                // flips when Value reaches a bound.
                Value = Mathf.Clamp(Value + Time.deltaTime * (255 / (GlowTime / 2)), Min, Max);
                if (Value == Max)
                    Status = GlowStatus.Vindo;
            }
            else
            {
                Value = Mathf.Clamp(Value - Time.deltaTime * (255 / (GlowTime / 2)), Min, Max);
                if (Value == Min)
                    Status = GlowStatus.Indo;
            }

            // Alpha is Value * RuntimeMultiplier / 255. For example, Value 255 with a multiplier
            // of 0.5 gives alpha 0.5. Each sprite type is updated only if present.
            if (_sprite != null)
                _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Value * RuntimeMultiplier / 255);
            if (_spriteradial != null)
                _spriteradial.color = new Color(_spriteradial.color.r, _spriteradial.color.g, _spriteradial.color.b, Value * RuntimeMultiplier / 255);
            if (_spriteclipped != null)
                _spriteclipped.color = new Color(_spriteclipped.color.r, _spriteclipped.color.g, _spriteclipped.color.b, Value * RuntimeMultiplier / 255);
        }
        else
        {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// Restarts the pulse from Min, rising, for _duration seconds, or forever by default.
    /// </summary>
    public void Play(float _duration = -1)
    {
        Duration = _duration;
        Value = Min;
        Status = GlowStatus.Indo;
    }

    public void Stop()
    {
        Duration = 0;
    }
}
