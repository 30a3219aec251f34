/*
 * Makes a female wander. Awake picks a random point inside the female band and sends the
 * NavMeshAgent there. While she is not mating and her agent is enabled, each FixedUpdate picks a
 * new point once she is within 0.5 of the old one. The move noise counts target picks, not frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TrilobiteFemaleScript : MonoBehaviour
{
	[HideInInspector] public int MyIndex;
	
    private NavMeshAgent Agent;
    private Vector3 target;

	private AudioSource AS;
	public AudioClip moveSound;
	public List<AudioClip> sexSound;
	private const int MIN_TIME = 50;
	private const int MAX_TIME = 150;
	private int timeCount;
	
	// --------------- AWAKE ------------------
	private void Awake()
	{
		Agent = GetComponent<NavMeshAgent>();
		AS = GetComponent<AudioSource>();
		// The Awake call below counts as one pick, so the first noise comes on the 50th pick.
		timeCount = MIN_TIME;
		
		GetTarget();
    }

	// --------------- FIXED UPDATE ------------------
    void FixedUpdate()
    {
    	if (Global.DoNotRun) return;
    	
    	// While mating, TrilobiteActionScript places her directly, so the agent is left alone.
    	if (Global.Females[MyIndex].havingSex) return;
    	
		if (Agent.isActiveAndEnabled)
		{
			if (Vector3.Distance(Agent.transform.position, target) < 0.5f)
			{ // --- Get Next Target
				GetTarget();		// No pauses
			}
			Agent.destination = target;
		}
	}

	public void GetTarget()
	{
		// x falls in 2 to 62 and y in 73 to 79, a strip around FEMALE_START_Y.
		float x = UnityEngine.Random.Range(Global.FEMALE_MIN_X, Global.FEMALE_MAX_X);
		float y = UnityEngine.Random.Range(Global.FEMALE_MIN_Y, Global.FEMALE_MAX_Y);
		target = new Vector3(x, y, 0);
		Agent.SetDestination(target);

		// ------- Make Move Noise ------
		timeCount--;
		if (timeCount <= 0)
		{
 			AS.volume = UnityEngine.Random.Range(0.3f, 0.8f);
			AS.pitch = UnityEngine.Random.Range(1f, 1.2f);
			AS.PlayOneShot(moveSound);
			
			timeCount = UnityEngine.Random.Range(MIN_TIME, MAX_TIME);
		}
	}
	
    public void PlaySexSound()
    {
  		AS.volume = UnityEngine.Random.Range(0.7f, 1.0f);
		AS.pitch = UnityEngine.Random.Range(0.9f, 1.1f);

        // The integer Range excludes Count, so any index drawn is inside the clip list.
        int i = UnityEngine.Random.Range(0, sexSound.Count);
		AS.PlayOneShot(sexSound[i]);
    }
}
