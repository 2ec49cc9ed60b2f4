/*
 * Sends a bird to one token. UsePower blocks the token, places the bird at a random corner at
 * (±1300, ±800), turns it to face the token and tweens it there. KillToken, the tween's callback,
 * sets Morto. Update then waits PauseTickCount, flies the bird 1000 units up, unblocks the token
 * and kills it if allowed, and Kill despawns the bird.
 */
using UnityEngine;

public class Power2 : MonoBehaviour
{
    public bool Morto = false;
    public float PauseTickCount = 0f;
    private Token Token;
    public tk2dSprite bird;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The countdown needs both Morto and time left. Once it reaches zero the condition fails,
        // so the block below runs only once per use.
        if (Morto && PauseTickCount > 0f)
        {
            PauseTickCount -= Time.deltaTime;

            if (PauseTickCount <= 0f)
            {
                LeanTween.moveY(gameObject, gameObject.transform.position.y + 1000f, 1f).setEase(LeanTweenType.easeInBack).setOnComplete(Kill);
                // The token is unblocked before the kill checks, whether or not it is then killed.
                this.Token.Blocked = false;

                if (!this.Token.AnexadoEm.QuebraSeTiverAlgo() && !this.Token.CheckPreso())
                {
                    if (this.Token.AnexadoEm.TokenSpecial > 0)
                        this.Token.AnexadoEm.KillSpecialToken();

                    this.Token.Mata(1f);
                }
            }
        }

    }

    void Kill()
    {
        PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
    }

    public void UsePower(Vector3 _position, Token _token)
    {
        this.Token = _token;
        // State is reset because Kill returns this object to the pool, so a later UsePower can act
        // on the same instance.
        bird.color = Color.white;

        Morto = false;
        PauseTickCount = 0.5f;
        _token.Blocked = true;

        int _valorX;
        // Random.Range(0, 10) with ints yields 0–9, so "< 5" gives even odds for each side, and
        // the same holds for the vertical choice.
        if (Random.Range(0, 10) < 5)
            _valorX = -1300;
        else
            _valorX = 1300;

        int _valorY;
        if (Random.Range(0, 10) < 5)
            _valorY = -800;
        else
            _valorY = 800;

        gameObject.transform.position = new Vector3(_valorX, _valorY, gameObject.transform.position.z);

        // The bird is mirrored on x when it starts left of the token, so it faces the way it
        // flies.
        if (gameObject.transform.position.x >= _token.transform.position.x)
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        else
            gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);

        // The float overload makes the flight last between 1.5 and 3 seconds.
        LeanTween.move(gameObject, _token.transform.position, 1.5f + Random.Range(0, 1.5f)).setEase(LeanTweenType.easeInOutSine).setOnComplete(KillToken);
    }

    public void KillToken()
    {
        Morto = true;
    }
}
