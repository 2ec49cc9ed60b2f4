/*
 * Plays a hammer swing with LeanTween tweens and, when the swing lands, kills the token it was
 * aimed at before returning the hammer to the "BoardItems" pool. UsePower moves the hammer beside
 * the token and stores it in _token, and Mata, the callback of the last tween, acts on that stored
 * token.
 */
using UnityEngine;

public class HammerUse : MonoBehaviour
{

    private Token _token;

    // Use this for initialization
    void Start()
    {
        // The opening swing turns to -112 over 0.5s, and the bounce back to 50 starts at 0.7s, so
        // a 0.2s pause separates them.
        LeanTween.rotateZ(gameObject, -112f, 0.5f);
        LeanTween.rotateZ(gameObject, 50f, 0.5f).setDelay(0.7f).setEase(LeanTweenType.easeOutBounce);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UsePower(Vector3 position, Token tokenEmFoco)
    {
        LeanTween.move(gameObject, new Vector3(tokenEmFoco.transform.position.x + 30, tokenEmFoco.transform.position.y + 30, tokenEmFoco.transform.position.z), 0.3f);
        LeanTween.rotateZ(gameObject, -112f, 0.5f).setDelay(0.3f);
        // Mata fires at about 1.5s (1s delay plus 0.5s), well after _token is assigned below.
        LeanTween.rotateZ(gameObject, 50f, 0.5f).setDelay(1f).setEase(LeanTweenType.easeOutBounce).setOnComplete(Mata);
        SoundManager.PlaySFX("sfx_hammer", false, 0.8f);

        _token = tokenEmFoco;
    }

    void Mata()
    {
        // The token is killed only when both checks return false, but the hammer is despawned
        // either way.
        if (!_token.AnexadoEm.QuebraSeTiverAlgo() && !_token.CheckPreso())
        {
            if (_token.AnexadoEm.TokenSpecial > 0)
                _token.AnexadoEm.KillSpecialToken();
            _token.Mata(1f);
        }

        PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
    }
}
