using UnityEngine;

public class TrilobiteScript : MonoBehaviour
{
	/* ============================ Objects ============================ */
	Animator					Anim;

	/* ============================ Constants ============================ */
	const float					ANIM_SPEED_SF = 3f;

	/* ============================ Variables ============================ */
	public enum enumSex
	{
		MALE,
		FEMALE
	};
	[HideInInspector]
	public enumSex				Sex;	// Set from outside
	public enum enumFemaleType
	{
		VIRGIN,
		MOMMY
	};
	[HideInInspector]
	public enumFemaleType		FemaleType;	// Set from outside
	[HideInInspector]
	public GameObject			TargetFemale;	// Set from outside

	public GameObject			TrilobiteBody;
	[HideInInspector]
	public UnityEngine.AI.NavMeshAgent		Agent;

	/* ============================ Cycle ============================ */
	void Awake()
	{
		Anim						= gameObject.GetComponent<Animator>();
		Agent						= gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
		// Turning is done in FixedUpdate instead, and the up axis is left alone for a 2D XY plane.
		Agent.updateRotation		= false;
		Agent.updateUpAxis			= false;
	}
	private void FixedUpdate()
	{
		if (Global.DoNotRun) return;
		Vector3 velocity			= Agent.velocity.normalized;
		velocity.z					= 0;
		// Rotates the sprite's up toward the movement direction; when velocity is zero the
		// normalized vector is zero too.
		transform.rotation			= transform.rotation * Quaternion.FromToRotation(transform.up, velocity);

		// Uses the agent's current velocity, so the animation runs faster as it moves faster and
		// stops while standing.
		Anim.speed					= Agent.velocity.magnitude * ANIM_SPEED_SF;
	}
}
