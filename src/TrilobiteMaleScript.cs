/*
 * Steers one non-player male each physics step: while Global.DoNotRun is false and its
 * Global.Males entry is alive and not mating, it sets its NavMeshAgent's destination to that
 * entry's target female and counts down to a movement sound with random volume and pitch. MyIndex
 * selects the Global.Males slot, so it has to be set before the first FixedUpdate. PlaySexSound
 * plays one randomly chosen clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrilobiteMaleScript : MonoBehaviour
{
	/* ============================ Variables ============================ */
	[HideInInspector]
	public int					MyIndex;
	private UnityEngine.AI.NavMeshAgent		Agent;
	private AudioSource			AS;
	public AudioClip			moveSound;
	public List<AudioClip>		sexSound;
	
	private const int MIN_TIME	= 50;
	private const int MAX_TIME	= 150;
	private int					timeCount;

	/* ============================ Cycle ============================ */
	private void Awake()
	{
		Agent				= gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
		AS					= GetComponent<AudioSource>();
		timeCount			= MIN_TIME;
	}

	private void FixedUpdate()
	{
		if (Global.DoNotRun) return;

		if (Global.Males[MyIndex].alive == false) return;
		if (Global.Males[MyIndex].havingSex == true) return;

		if (Agent.isActiveAndEnabled)
		{
			Agent.destination = Global.Males[MyIndex].targetFemale.transform.position;
		}

		if (Global.Males[MyIndex].havingSex == true) return;
		timeCount--;
		if (timeCount <= 0)
		{
			AS.volume		= Random.Range(0.1f, 0.4f);
			AS.pitch		= Random.Range(0.5f, 1.1f);
			AS.PlayOneShot(moveSound);
			// Integer Random.Range excludes the maximum, so the next movement sound comes 50 to
			// 149 steps later.
			timeCount		= Random.Range(MIN_TIME, MAX_TIME);
		}
	}

	/* ============================ Functions ============================ */
	public void PlaySexSound()
	{
		AS.volume			= Random.Range(0.7f, 1f);
		AS.pitch			= Random.Range(0.9f, 1f);
		int index			= Random.Range(0, sexSound.Count);
		AS.PlayOneShot(sexSound[index]);
	}
}
