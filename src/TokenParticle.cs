/*
 * Flies a pooled particle effect along a random spline to a LevelObjective in 1.5 s. On arrival it
 * stops emitting, adds one to the objective's QtdeCompleted, makes it glow and plays the fill
 * sound, and Update despawns it once the particles are gone.
 */
using PathologicalGames;
using UnityEngine;

public class TokenParticle : MonoBehaviour
{
    public LevelObjective Destino;
    public Vector3 OriginalPosition;
    public bool Dead;

    private void Start()
    {
    }

    private void Update()
    {
        if (Dead && particleSystem.particleCount == 0) PoolManager.Pools["BoardItems"].Despawn(transform);
    }

    public void SetDestino(LevelObjective destino, string _sprite)
    {
        OriginalPosition = gameObject.transform.position;
        Destino = destino;
        gameObject.transform.localScale = Vector3.one;

        LTSpline additionalPath = new LTSpline(new[]
            {
                new Vector3(Random.Range(-500, 500), Random.Range(-350, 350)), OriginalPosition,
                new Vector3(Random.Range(-300, 300), Random.Range(-300, 300)),
                Destino.transform.position,
                new Vector3(Random.Range(-500, 500), Random.Range(-350, 350))
            });


        LeanTween.moveSpline(gameObject, additionalPath.pts, 1.5f).setOnComplete(Completed);
    }

    private void Completed()
    {
        particleSystem.Stop();
        Dead = true;
		// The objective's count rises on arrival, not when the particle is spawned.
		Destino.Objective.QtdeCompleted++;
		Destino.Glow();
        SoundManager.PlayCappedSFX("sfx-powerup-fill", "sfx-powerup-fill", float.MaxValue, float.MaxValue);
    }

	public void OnSpawned()
	{
		// The pool reuses the object, so each spawn restarts the particles and clears Dead.
		particleSystem.Play();
		Dead = false;

    }
}
