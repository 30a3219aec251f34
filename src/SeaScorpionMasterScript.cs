/*
 * Creates Global.SeaScorpions and spawns each scorpion at its left patrol point, rotated -90°. It
 * then calls the scorpion's Initialize with its index, which reads back that scorpion's own entry.
 */
using UnityEngine;

public class SeaScorpionMasterScript : MonoBehaviour
{
	public GameObject SeaScorpionPrefab;
	
	public void Initialize()
	{
		Global.SeaScorpions = new Global.strucSeaScorpion[Global.NUMBER_SEA_SCORPIONS];
		
		for (int i = 0; i < Global.NUMBER_SEA_SCORPIONS; i++)
		{
			// k = 2i pairs the points: scorpion 0 gets entries 0 and 1, scorpion 1 gets 2 and 3.
			// They are stored before SSS.Initialize, which reads rightPoint.
			int k = i * Global.NUMBER_SEA_SCORPIONS;
			
			Global.SeaScorpions[i].leftPoint = Global.SEA_SCORPION_POINTS[k];
			Global.SeaScorpions[i].rightPoint = Global.SEA_SCORPION_POINTS[k+1];
			Global.SeaScorpions[i].GO = Instantiate(SeaScorpionPrefab, 
				Global.SeaScorpions[i].leftPoint, 
				Quaternion.Euler(0, 0, -90f)
			);
			Global.SeaScorpions[i].SSS = Global.SeaScorpions[i].GO.GetComponent<SeaScorpionScript>();
			Global.SeaScorpions[i].SSS.Initialize(i);
		}
	}
}
