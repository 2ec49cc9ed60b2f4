/*
 * Pooled fire effect aimed at one board tab. SetToken moves it to the tab and starts the fire, and
 * Update then runs three stages in order: burn until AnimTempo seconds pass, try once to kill the
 * tab's token as the flames die down, and despawn when no particles are left.
 */
using PathologicalGames;
using UnityEngine;

public class Power_Dragon : MonoBehaviour {
	public ParticleSystem Fire;

	public bool JaMatou = false;

	public float LerpValue = 0;

	public Vector3 PowerPos;

	public BoardTab Tab;

	public float AnimTempo = 0;

	bool Matou = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!JaMatou)
		{
			LerpValue += Time.deltaTime;
			// With the spline the fire stops at 4 s, one second after the 3 s flight ends; without
			// it, after _tempo.
			if(LerpValue >= AnimTempo)
			{
				Fire.Stop();
				JaMatou = true;
			}
		}
		else if(Fire.particleCount <= 10 && Tab.Token != null && !Tab.Token.Morrendo && !Matou)
		{
			// Mata(1) runs only if QuebraSeTiverAlgo on AnexadoEm and CheckPreso both return
			// false; Matou is set either way, so the attempt happens once.
			if(Tab.Token != null && !Tab.Token.AnexadoEm.QuebraSeTiverAlgo())
			{
			    if(!Tab.Token.CheckPreso()) {
			        Tab.Token.Mata(1);
			    }
			}

			Matou = true;
		}
		else if(Fire.particleCount <= 0)
		{
			PoolManager.Pools["BoardItems"].Despawn(transform);
		}
	}

	public void SetToken(Vector3 _position, BoardTab _tab, bool _useSpline = true, float _tempo = 0.3f)
	{

		Tab = _tab;
		PowerPos = _position;

		if(_useSpline)
		{
			LTSpline additionalPath = new LTSpline(new Vector3[] { 
				new Vector3(Random.Range(-500, 500), Random.Range(-350, 350)),
				_position,
				new Vector3(Random.Range(-300, 300), Random.Range(-300, 300)),
				Tab.transform.position,
				new Vector3(Random.Range(-500, 500), Random.Range(-350, 350))
			});

			LeanTween.moveSpline(gameObject, additionalPath.pts, 3f);
			AnimTempo = 4f;
		}
		else
		{
			AnimTempo = _tempo;
			LeanTween.move(gameObject, Tab.transform.position, 0.5f).setEase(LeanTweenType.easeOutSine);
		}

		_tab.FallBlockedTickCount = 1f;


		Fire.Play();
	}

	/// <summary>
	/// The pool reuses instances, so the stage flags must start over on each spawn.
	/// </summary>
	public void OnSpawned()
	{
		LerpValue = 0;
		JaMatou = false;
		Matou = false;
	}

	public void OnDespawned()
	{

	}
}
