/*
 * Eases the camera toward the tagged Player each frame, keeping it inside the bounds set in Global
 * at a fixed depth. It does nothing while Global.DoNotRun is set.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    Vector3 velocity = Vector3.zero;
    private const float SMOOTH_TIME = 1f;

    GameObject Player;

	private void Awake()
	{
		Player = GameObject.FindGameObjectWithTag("Player");
	}

    // Update is called once per frame
    void Update()
    {
		if (Global.DoNotRun) return;
		
		var targetPosition = Player.transform.position;
		targetPosition.x = Mathf.Clamp(targetPosition.x, Global.CAMERA_MIN_X, Global.CAMERA_MAX_X);
		targetPosition.y = Mathf.Clamp(targetPosition.y, Global.CAMERA_MIN_Y, Global.CAMERA_MAX_Y);
		targetPosition.z = Global.CAMERA_Z;
	    // SmoothDamp keeps its speed in the velocity field between frames, so the camera trails
	    // the player and settles in roughly SMOOTH_TIME seconds instead of snapping.
	    transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, SMOOTH_TIME);
	}
}
