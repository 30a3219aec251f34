/*
 * Controls the player trilobite. Update reads the input axes, and FixedUpdate turns them into
 * thrust along the facing direction and a turning torque on the Rigidbody2D. The walk animation's
 * speed follows the body's speed, and TrilobiteActionScript calls PlaySexSound.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    private Rigidbody2D RB2;
    private float ForceY;
    private const float FORCE_SF = 18f;
    private float TorqueZ;
    private const float TORQUE_SF = -1.5f;

    private AudioSource AS;
    public List<AudioClip> sexSound;

	private Animator Anim;
    private const float ANIM_SPEED_SF = 3f;

    public GameObject TrilobiteBody;
    
    void Awake()
    {
        RB2 = GetComponent<Rigidbody2D>();
        AS = GetComponent<AudioSource>();
        Anim = GetComponent<Animator>();
    }

    void Update()
    {
		if (Global.DoNotRun) return;

        // Read here and applied in FixedUpdate; the fields carry the latest values between the
        // two.
        ForceY = Input.GetAxis("Vertical");
        TorqueZ = Input.GetAxis("Horizontal");
    }

    private void FixedUpdate()
    {
		if (Global.DoNotRun) return;

		if (Global.StopPlayer) return;

        // Reverse is limited to 30%: full back gives -0.3 × 18 = -5.4 units of force against 18
        // forward.
        ForceY = Mathf.Clamp(ForceY, -0.3f, 1f);
        RB2.AddForce(ForceY * FORCE_SF * transform.up);
        
        TorqueZ = Mathf.Clamp(TorqueZ, -1f, 1f);
        // The negative scale makes Horizontal +1 give a torque of -1.5, which in 2D turns the body
        // clockwise.
        RB2.AddTorque(TorqueZ * TORQUE_SF);

        // A speed of 2 gives an animator speed of 6, and a body at rest freezes the animation.
        Anim.speed = RB2.velocity.magnitude * ANIM_SPEED_SF;
    }
    
    public void PlaySexSound()
    {
  		AS.volume = Random.Range(0.9f, 1.0f);
		AS.pitch = Random.Range(0.9f, 1.0f);

        int i = Random.Range(0, sexSound.Count);
		AS.PlayOneShot(sexSound[i]);
    }
}
