// A plain stand-in for the Unity engine's components, written from the scripts' calls: a 2D body
// with drag and no gravity or collisions, straight-line navigation agents, and renderer, animator,
// audio and UI parts that only hold their values (there is no screen and no sound device).
using System;

namespace UnityEngine
{
	/* ============================ Physics ============================ */
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>Degrees per second.</summary>
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float inertia = 0.1f;

		Vector2 Force;
		float Torque;

		public void AddForce(Vector2 force)
		{
			Force += force;
		}

		public void AddTorque(float torque)
		{
			Torque += torque;
		}

		/// <summary>Forces and torque become velocity, drag damps it, and the object moves.</summary>
		internal void Step(float dt)
		{
			velocity = (velocity + Force * (dt / mass)) * (1f / (1f + dt * drag));
			angularVelocity = (angularVelocity + Torque / inertia * dt * 180f / MathF.PI) / (1f + dt * angularDrag);
			Force = Vector2.zero;
			Torque = 0;
			transform.position += (Vector3)(velocity * dt);
			transform.Rotate(Vector3.forward, angularVelocity * dt);
		}
	}

	public class CircleCollider2D : Behaviour
	{
	}

	/* ============================ Art and sound ============================ */
	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		UnscaledTime
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Records each clip that it played in Engine.Played.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;

		public void PlayOneShot(AudioClip clip)
		{
			Engine.Played.Add(clip);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.AI
{
	/// <summary>Moves its object straight toward its destination at its speed, once one is set.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool updateRotation = true;
		public bool updateUpAxis = true;
		public Vector3 velocity { get; private set; }

		Vector3 Target;
		bool HasPath;

		public Vector3 destination
		{
			get { return Target; }
			set
			{
				Target = value;
				HasPath = true;
			}
		}

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		/// <summary>The velocity is the step's motion: zero once there or while disabled.</summary>
		internal void Step(float dt)
		{
			velocity = Vector3.zero;
			if (!isActiveAndEnabled || !HasPath) return;
			Vector3 toTarget = Target - transform.position;
			Vector3 motion = toTarget.magnitude > speed * dt ? toTarget.normalized * (speed * dt) : toTarget;
			transform.position += motion;
			velocity = motion * (1f / dt);
		}
	}

	/// <summary>Straight-line agents need no baked mesh, so there is nothing to build.</summary>
	public class NavMeshSurface2d : MonoBehaviour
	{
		public void BuildNavMesh()
		{
		}
	}
}
