/*
 * Runs one sea scorpion as a state machine on each FixedUpdate. LOOKING patrols between two
 * points, makes an occasional noise and scans the males. CHASE steers toward the chosen male;
 * GRABBING pulls it to the head over 25 steps; EATING then idles. Catching the player, index 0,
 * ends the game 2 s later through OrdovicianMasterScript, while catching another male marks it
 * dead. Speeds are per fixed step, not per second.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class SeaScorpionScript : MonoBehaviour
{
	[HideInInspector] public int MyIndex;
	
	/// <summary>
	/// The current patrol endpoint; rightTarget records which end it is.
	/// </summary>
	private Vector2 currentTarget;
	private bool rightTarget;
	
	private const float METERS_PER_FRAME_LOOKING = 0.05f;
	private const float METERS_PER_FRAME_CHASING = 0.10f;
	private const float DEGREES_PER_FRAME_LOOKING = 1f;
	private const float DEGREES_PER_FRAME_CHASING = 4f;
	
	private const float CHASE_DISTANCE = 7f;
	private const float GRAB_DISTANCE = 1.7f;

	private Animator Anim;
	private AudioSource AS;
	public AudioClip moveSound;
	public AudioClip eatingSound;
	/// <summary>
	/// Range, in fixed steps, of the wait between patrol noises.
	/// </summary>
	private const int MIN_TIME = 100;
	private const int MAX_TIME = 250;
	private int timeCount;
	
	private enum enumState {LOOKING, CHASE, GRABBING, EATING};
	private enumState State;

	public GameObject Head;
	private const int GRAB_FRAMES = 25;
	private int grabFrame;
	/// <summary>
	/// How far the victim is pulled each grab step: 1.7 / 25 = 0.068.
	/// </summary>
	private float deltaMove;
	
	private int iTargetTrilobite;
	
	private OrdovicianMasterScript OMS;
	
    public void Initialize(int myindex)
    {
	    MyIndex = myindex;
	    
	    OMS = FindObjectOfType<OrdovicianMasterScript>();
	    
		Anim = GetComponent<Animator>();
		// Unscaled time leaves the animation unaffected by Time.timeScale.
		Anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		State = enumState.LOOKING;

		// The scorpion spawns at its left point, so it heads right first.
		currentTarget = Global.SeaScorpions[MyIndex].rightPoint;
	    rightTarget = true;

	    AS = GetComponent<AudioSource>();
	    // The first patrol noise comes after 100 fixed steps.
	    timeCount = MIN_TIME;
	    
		Global.StopPlayer = false;
    }

    // ----------------- FIXED UPDATE ---------------
    void FixedUpdate()
    {
    	if (Global.DoNotRun) return;
    	
	    Decision();
    }

    private void Decision()
    {
    	switch (State)
    	{
			case enumState.LOOKING:
				// ------- Make Scorpion Move Noise ------
				timeCount--;
				// timeCount counts fixed steps; after each noise it is reset to between 100 and
				// 249.
				if (timeCount <= 0)
				{
	  				AS.volume = UnityEngine.Random.Range(0.10f, 0.30f);
					AS.pitch = UnityEngine.Random.Range(0.1f, 0.50f);
					AS.PlayOneShot(moveSound);
					
					timeCount = UnityEngine.Random.Range(MIN_TIME, MAX_TIME);
				}
				
				LookingForDinner();
				break;

			case enumState.CHASE:
    		    // Measured from the Head object, not the body, so the grab starts when the head is
    		    // within 1.7.
    		    float dist = Vector2.Distance(Head.transform.position, Global.Males[iTargetTrilobite].GO.transform.position);
				if (dist < GRAB_DISTANCE)
				{
					State = enumState.GRABBING;
					
					grabFrame = GRAB_FRAMES;
					deltaMove = GRAB_DISTANCE / GRAB_FRAMES;
					
					// --- Turn off male ---
					if (iTargetTrilobite == 0)
					{
						// Freezes the player's physics and turns off its collider, so the grab can
						// pull it in.
						Global.StopPlayer = true;
	    				Global.Males[iTargetTrilobite].PS.GetComponent<CircleCollider2D>().enabled = false;
						Invoke("GameOver", 2f);   // Delay for array grab
					}
					else
					{ // Male could be attacked while going to mate
						// Marked dead, so this male drops out of scorpion targeting and mating,
						// and its agent stops steering it.
						Global.Males[iTargetTrilobite].alive = false;
						Global.Males[iTargetTrilobite].TMS.GetComponent<NavMeshAgent>().enabled = false;
	    				Global.Males[iTargetTrilobite].TMS.GetComponent<CircleCollider2D>().enabled = false;
					}
				}
				else if (dist < CHASE_DISTANCE)
				{
					GotoTarget(Global.Males[iTargetTrilobite].GO.transform.position, METERS_PER_FRAME_CHASING, DEGREES_PER_FRAME_CHASING);
				}
				else
				{ // Target got away, go back to patrolling
					State = enumState.LOOKING;
				}
				break;

			case enumState.GRABBING:
				grabFrame--;
				// After 25 steps the state moves to EATING, which does nothing more, so the
				// scorpion stays where it is.
				if (grabFrame <= 0)
				{
					State = enumState.EATING;

	  				AS.volume = UnityEngine.Random.Range(0.9f, 1f);
					AS.pitch = UnityEngine.Random.Range(0.9f, 1f);
					AS.PlayOneShot(eatingSound);
				}
				else
				{
	    			// Pulls the victim along the direction toward the head by deltaMove each step,
	    			// about GRAB_DISTANCE over the whole grab.
	    			Vector3 fromEat = (Head.transform.position - Global.Males[iTargetTrilobite].GO.transform.position).normalized;
	    			Global.Males[iTargetTrilobite].GO.transform.position += deltaMove * fromEat;
				}
				break;

			case enumState.EATING:
				break;
		}
    }
    
    void GameOver()
    {
		OMS.EndGame(Global.enumEndGame.EATEN);
    }

	private void LookingForDinner()
	{
		// Check PLAYER first
   	    float dist = Vector2.Distance(Global.Males[0].GO.transform.position, transform.position);
   	    // The player is checked first, so it is chased whenever it is within 7, even if another
   	    // male is closer.
   	    if (dist < CHASE_DISTANCE)
   	    {
			State = enumState.CHASE;
			iTargetTrilobite = 0;		// Males[0] is the player
			return;
   	    }
   	    
   	    // Check others
		iTargetTrilobite = Int32.MaxValue;
		float curDist = float.MaxValue;
	    // This loop also includes index 0, but dead males are never chosen as the target.
	    for (int i = 0; i < Global.Males.Length; i++)
	    {
    	    dist = Vector2.Distance(Global.Males[i].GO.transform.position, transform.position);
			if (dist < curDist && Global.Males[i].alive)
			{
				curDist = dist;
				iTargetTrilobite = i;
			}
		}
	    if (curDist < CHASE_DISTANCE)
	    {
			State = enumState.CHASE;
			return;		// iTargetTrilobite is set
	    }	

		// Not actively chasing go to next location
		if (Vector2.Distance(transform.position, currentTarget) < 0.5f)
		{ // reached current target
			if (rightTarget)
			{
				currentTarget = Global.SeaScorpions[MyIndex].leftPoint;
				rightTarget = false;
			}
			else
			{
				currentTarget = Global.SeaScorpions[MyIndex].rightPoint;
				rightTarget = true;
			}
		}
   	    GotoTarget(currentTarget, METERS_PER_FRAME_LOOKING, DEGREES_PER_FRAME_LOOKING);
   	}
    
    
    private void GotoTarget(Vector3 target, float metersPerFrame, float degreesPerFrame)
    {
    	// MoveTowards caps the step, so the scorpion never overshoots: 0.05 per step on patrol,
    	// 0.10 when chasing.
    	transform.position = Vector2.MoveTowards(transform.position, target, metersPerFrame);

    	// Only the sign of the angle is used, so each step turns a fixed 1° or 4° toward the side
    	// the target lies on.
    	float angle = -Mathf.Sign(Vector3.SignedAngle((target - transform.position).normalized, transform.up, transform.forward));
		transform.Rotate(transform.forward, angle * degreesPerFrame);
    }
}
