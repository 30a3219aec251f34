/*
 * Detects and plays out mating between males and females. Each FixedUpdate advances the active
 * sequences in SS, then pairs any free living male within 1.4 of a free female. In a sequence,
 * START slides the female to the male over 25 steps, and DOING_IT jitters her around him for 100
 * steps, turning both red with sounds. FINISH either ends the game or restores their colours and
 * agents, and SEPARATE waits 100 steps before freeing both. The player pairing with a virgin wins;
 * running out of virgins otherwise loses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TrilobiteActionScript : MonoBehaviour
{
	private const float SEX_DISTANCE = 1.4f;

	enum enumSexSequence {NONE, START, DOING_IT, FINISH, SEPARATE};
	private const int START_FRAMES = 25;
	private const int DOING_IT_FRAMES = 100;
	private const int SEPARATE_FRAMES = 100;
	
	struct strucSexSequence
	{
		public int iMale;
		public int iFemale;
		public enumSexSequence State;
		public int frame;
		public float dmove;
	}
	/// <summary>
	/// One slot per female. A female in a sequence can't be paired again, so a free slot is always
	/// found.
	/// </summary>
	private strucSexSequence[] SS;
	
	/// <summary>
	/// Passed through a field because Invoke takes no arguments.
	/// </summary>
	private int iFemaleSex;
	
	private Color Purple = new Color(0.6f, 0.1f, 0.6f);

	private bool winGame;
	private bool loseGame;
	
    private OrdovicianMasterScript OMS;
    
	// --------------- AWAKE ------------------
	private void Awake()
	{
	    OMS = FindObjectOfType<OrdovicianMasterScript>();
	    
	    SS = new strucSexSequence[Global.NUMBER_FEMALES];
	    
	    winGame = false;
	    loseGame = false;
    }

	// --------------- FIXED UPDATE ------------------
    void FixedUpdate()
    {
    	if (Global.DoNotRun) return;
    	
    	float dist;
    	
    	// Run active sequences
    	for (int i = 0; i < SS.Length; i++)
    	{
    		// Running sequences advance before new pairs are made, so a pair started this step
    		// first moves on the next step.
    		if (SS[i].State != enumSexSequence.NONE) RunSexSequence(i);
    	}
    		
    	// Are any of the trilobites having sex ?
		for (int i = 0; i < Global.NUMBER_MALES; i++)
		{
			// Dead or busy males are skipped. The inner break pairs a male with the first free
			// female in index order within range, not the nearest one.
			if (!Global.Males[i].alive || Global.Males[i].havingSex) continue;
			
			for (int j = 0; j < Global.NUMBER_FEMALES; j++)
			{
				if (Global.Females[j].havingSex) continue;
				
			    dist = Vector2.Distance(Global.Males[i].GO.transform.position, Global.Females[j].GO.transform.position);
				if (dist <= SEX_DISTANCE)
				{
					// This sets the female's havingSex, so males checked later in this same step
					// skip her.
					StartSexSequence(i, j, dist);
					break;		// This male is taken now
				}
			}
		}
    }

	/// <summary>
	/// ------------- StartSexSequence -------------------
	/// </summary>
	private void StartSexSequence(int imale, int ifemale, float dist)
	{		
		for (int i = 0; i < SS.Length; i++)
		{
			if (SS[i].State == enumSexSequence.NONE)
			{
				// ------------ Is this a WIN or LOSE sequence
				if ((imale == 0) && (Global.Females[ifemale].virgin))
				{ // ---- WIN!
					winGame = true;
				}
				
				Global.Males[imale].havingSex = true;
				Global.Females[ifemale].havingSex = true;
				// Cleared before SetMaleTargets, so this female is already left out of the
				// targets. If she was the last virgin, the loss branch runs unless winGame is set.
				Global.Females[ifemale].virgin = false;
				
				// For example, if male 3 pairs with the last virgin, the list is empty: loseGame
				// becomes true and every AI male not mating is marked dead.
				SetMaleTargets();
				
				// Stop navmeshagents
				if (imale > 0) Global.Males[imale].TMS.GetComponent<NavMeshAgent>().enabled = false;
				Global.Females[ifemale].TFS.GetComponent<NavMeshAgent>().enabled = false;
    			Global.Females[ifemale].TFS.GetComponent<CircleCollider2D>().enabled = false;
				
				SS[i].iMale = imale;
				SS[i].iFemale = ifemale;
				SS[i].State = enumSexSequence.START;
				SS[i].frame = START_FRAMES;
				// dmove = dist / 25; a gap of 1.4 gives 0.056 per step, so she roughly closes the
				// gap by the end of START.
				SS[i].dmove = dist / START_FRAMES;

				return;
			}
		}
    }
    
	/// <summary>
	/// ------------- RunSexSequence -------------------
	/// </summary>
	private void RunSexSequence(int iSeq)
	{
	    // Decremented before the switch, so START runs 25 steps, DOING_IT 100, and FINISH lasts
	    // one step.
	    SS[iSeq].frame--;

	    Vector3 male = Global.Males[SS[iSeq].iMale].GO.transform.position;
	    Vector3 female = Global.Females[SS[iSeq].iFemale].GO.transform.position;
	    
		switch (SS[iSeq].State)
		{
			case enumSexSequence.START:
			    Vector2 toMale = (male - female).normalized;
			    Global.Females[SS[iSeq].iFemale].GO.transform.position += (Vector3)(SS[iSeq].dmove * toMale);
				if (SS[iSeq].frame <= 0)
				{
					SS[iSeq].State = enumSexSequence.DOING_IT;
					Global.Males[SS[iSeq].iMale].BodySR.color = Color.red;
					Global.Females[SS[iSeq].iFemale].BodySR.color = Color.red;
					SS[iSeq].frame = DOING_IT_FRAMES;

		    		if (SS[iSeq].iMale == 0)
		    			Global.Males[SS[iSeq].iMale].PS.PlaySexSound();
		    		else
		    			Global.Males[SS[iSeq].iMale].TMS.PlaySexSound();
		    		
		    		iFemaleSex = SS[iSeq].iFemale;
			    	Invoke("PlayFemaleSound", 1f);    // Start just after male
				}
				break;

			case enumSexSequence.DOING_IT:
    			float moveDist = UnityEngine.Random.Range(0.02f, 0.05f);
    			Quaternion rot = UnityEngine.Random.rotation;
			    // Each step sets the female 0.02 to 0.05 from the male in a random 3D direction,
			    // so the offset can include z.
			    Global.Females[SS[iSeq].iFemale].GO.transform.position = male + rot * (moveDist * Vector3.up);
				if (SS[iSeq].frame <= 0)
				{
					SS[iSeq].State = enumSexSequence.FINISH;
				}
				break;

			case enumSexSequence.FINISH:
    			// When both flags are set, the win takes precedence.
    			if (winGame || loseGame)
    			{
    				if (winGame)
    				{
    					OMS.EndGame(Global.enumEndGame.WIN);
    				}
    				else
    				{
    					OMS.EndGame(Global.enumEndGame.LOSE);
    				}
    			}
    			else
    			{
					Global.Males[SS[iSeq].iMale].BodySR.color = Global.Males[SS[iSeq].iMale].BodyColor;
					// The female gets Purple instead of her earlier colour; by now she is no
					// longer a virgin.
					Global.Females[SS[iSeq].iFemale].BodySR.color = Purple;
	    			if (SS[iSeq].iMale > 0) Global.Males[SS[iSeq].iMale].TMS.GetComponent<NavMeshAgent>().enabled = true;
	    			Global.Females[SS[iSeq].iFemale].TFS.GetComponent<NavMeshAgent>().enabled = true;
	    			Global.Females[SS[iSeq].iFemale].TFS.GetComponent<CircleCollider2D>().enabled = true;
	    			// Gives the female a fresh wander target now that her agent is back on.
	    			Global.Females[SS[iSeq].iFemale].TFS.GetTarget();
	    			
					SS[iSeq].State = enumSexSequence.SEPARATE;
					SS[iSeq].frame = SEPARATE_FRAMES;
    			}
				break;
				
			case enumSexSequence.SEPARATE:
				if (SS[iSeq].frame <= 0)
				{
    				SS[iSeq].State = enumSexSequence.NONE;
					Global.Males[SS[iSeq].iMale].havingSex = false;
					Global.Females[SS[iSeq].iFemale].havingSex = false;
					
    				// Re-targets after freeing, so the male just released also gets a virgin to
    				// head for.
    				SetMaleTargets();
    			}
				break;
		}
	}
	
	private void PlayFemaleSound()
	{
		Global.Females[iFemaleSex].TFS.PlaySexSound();
	}

	/// <summary>
	/// Points each free, living AI male at a random virgin's GameObject. When no virgin is left, it
	/// flags a loss unless already won and marks every AI male not currently mating as dead. Index
	/// 0 is skipped in both loops.
	/// </summary>
	private void SetMaleTargets()
	{
		List<int> virginList = new List<int>();
		for (int i = 0; i < Global.NUMBER_FEMALES; i++)
		{
			if (Global.Females[i].virgin) virginList.Add(i);
		}
		
		if (virginList.Count > 0)
		{
			int r;
			for (int i = 1; i < Global.NUMBER_MALES; i++)
			{
				if (Global.Males[i].alive && !Global.Males[i].havingSex)
				{
					// Each male draws on its own, so several males may target the same virgin.
					r = UnityEngine.Random.Range(0, (virginList.Count));
					Global.Males[i].targetFemale = Global.Females[virginList[r]].GO;
				}
			}
		}
		else
		{ // If win not determined, then set for loss
			if (!winGame)
			{
				loseGame = true;
			}
			
			for (int i = 1; i < Global.NUMBER_MALES; i++)
			{
				if (!Global.Males[i].havingSex)
				{
					Global.Males[i].alive = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Prints one debug line with Start or Run, the sequence, male and female indices, and the
	/// state name.
	/// </summary>
	private void PrintStuff(bool run, int iSeq, int iMale, int iFemale, enumSexSequence state)
	{
		string part1 = "Start";
		if (run) part1 = "Run";
		
		string part2 = string.Empty;
		switch (state)
		{
			case enumSexSequence.NONE:
				part2 = "None";
				break;
			case enumSexSequence.START:
				part2 = "Start";
				break;
			case enumSexSequence.DOING_IT:
				part2 = "Doing It";
				break;
			case enumSexSequence.FINISH:
				part2 = "Finish";
				break;
		}
		
		print(part1 + "  " + iSeq.ToString() + "  " + iMale.ToString() + "  " + iFemale.ToString() + "  " + part2);
	}
}
