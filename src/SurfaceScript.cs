/*
 * Drifts this object in a wandering loop. Each axis ramps by a random 0.002 to 0.02 per fixed step
 * until it passes its bound, then reverses and picks a new opposite bound between 0.3 and 1.0 in
 * size. It runs whether or not DoNotRun is set.
 */
using UnityEngine;

public class SurfaceScript : MonoBehaviour
{
	private float Xmaximum = 1;
	private float Xminimum = -1;
	private bool Xpositive = true;
	private float Xoffset;

	private float Ymaximum = +1;
	private float Yminimum = -1;
	private bool Ypositive = true;

	private float Yoffset;
    
    private void Awake()
    {
    }

    void FixedUpdate()
    {
		if (Xpositive)
		{ // ===== Go Left and then right
			// The first swing runs all the way to 1 before random bounds take over.
			if (Xoffset < Xmaximum) Xoffset += Random.Range(0.002f, 0.020f);
			else
			{
				Xpositive = false;
				Xminimum = Random.Range(-1.0f, -0.3f);
			}
		}
		else
		{
			if (Xoffset > Xminimum) Xoffset -=  Random.Range(0.002f, 0.020f);
			else
			{
				Xpositive = true;
				Xmaximum = Random.Range(+0.3f, +1.0f);
			}
		}
		if (Ypositive)
		{ // ===== Go Up and then Down
			if (Yoffset < Ymaximum) Yoffset += Random.Range(0.002f, 0.020f);
			else
			{
				Ypositive = false;
				Yminimum = Random.Range(-1.0f, -0.3f);
			}
		}
		else
		{
			if (Yoffset > Yminimum) Yoffset -=  Random.Range(0.002f, 0.020f);
			else
			{
				Ypositive = true;
				Ymaximum = Random.Range(+0.3f, +1.0f);
			}
		}

		// Position
		transform.position = new Vector3(Xoffset - 2f, Yoffset - 2f, 0);
    }
}
