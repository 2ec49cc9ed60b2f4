/*
 * Carries one power-up charge to a PowerBar: SetDestino starts a two-second spline flight,
 * Completed adds the charge with Soma and stops the particles, and Update returns the object to
 * the "BoardItems" pool once no particles remain.
 */
using PathologicalGames;
using UnityEngine;

public class PowerUpSprite : MonoBehaviour
{
    public PowerBar Destino;
    public Vector3 OriginalPosition;
    public Vector3 DestinoPosition;
    public bool Dead;

    private void Start()
    {
    }

    public void Awake()
    {
    }

    private void Update()
    {
        // Waiting for zero particles lets the trail fade out instead of vanishing on arrival.
        if (Dead && particleSystem.particleCount == 0) PoolManager.Pools["BoardItems"].Despawn(transform);
    }

    public void SetDestino(PowerBar destino, string _sprite)
    {
        OriginalPosition = gameObject.transform.position;
        Destino = destino;
        gameObject.transform.localScale = Vector3.one;
        Dead = false;
        DestinoPosition = Destino.gameObject.transform.position;

        // LeanTween uses the first and last points only as curve handles, so the random ends bend
        // a path that runs from OriginalPosition to DestinoPosition.
        LTSpline additionalPath = new LTSpline(new[]
            {
                new Vector3(Random.Range(-200, 200), Random.Range(-250, 250)), OriginalPosition,
                new Vector3(Random.Range(-200, 200), Random.Range(-200, 200)),
                DestinoPosition,
                new Vector3(Random.Range(-200, 200), Random.Range(-250, 250))
            });

        LeanTween.moveSpline(gameObject, additionalPath.pts, 2f).setOnComplete(Completed).setEase(LeanTweenType.easeOutSine);
    }

    private void Completed()
    {
        Destino.Soma();
        particleSystem.Stop();
        Dead = true;

        SoundManager.PlayCappedSFX("sfx-powerup-fill", "sfx-powerup-fill", float.MaxValue, float.MaxValue);
    }
}
