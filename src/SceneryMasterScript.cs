/*
 * Lays out a 4 by 3 grid of random island prefabs in Awake and parents them to the navmesh
 * surface. It then bakes the navmesh so agents path around the islands. Each row draws its own
 * block of four rotations from the table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SceneryMasterScript : MonoBehaviour
{
	public NavMeshSurface2d NMS2;
	public List<GameObject> IslandPrefabs;
	
	/// <summary>
	/// 12 slots are 4 columns by 3 rows; each island is stored at index row * 4 + col.
	/// </summary>
	private GameObject[] Islands = new GameObject[12];
	
    private const int NUMBER_ISLANDS_X = 4;
    private const float ISLAND_0_X = 8.6f;
    private const float ISLAND_DELTA_X = 15.6f;

    private const int NUMBER_ISLANDS_Y = 3;
	private const float ISLAND_ROW_0_Y = 16f;
    private const float ISLAND_DELTA_Y = 24f;

	List<float> rotations = new List<float>
	{
		0f, 0f, 0f, 0f, 0f, 90f, 90f, 0f, 90f, 0f, 180f, 0f, 180f, 90f, 0f, 180f, 90f, 0f, 180f, 180f, 
		270f, 180f, 90f, 90f, 180f, 270f, 270f, 0f, 0f, 90f, 270f, 90f
	};

	void Awake()
	{
		// Eight block numbers cover the 32 rotation entries in blocks of four. A drawn block is
		// removed from the list, so no two rows share one.
		List<int> blockList = new List<int> {0, 1, 2, 3, 4, 5, 6, 7};
		
		float x, y, rot;
		int rand, rnum, ri;
		
		y = ISLAND_ROW_0_Y;
	
		for (int row = 0; row < NUMBER_ISLANDS_Y; row++)
		{
			x = ISLAND_0_X;
		
			rand = UnityEngine.Random.Range(0, blockList.Count);
			ri = blockList[rand];
			blockList.RemoveAt(rand);
			
			// Block b starts at entry 4b; block 5, for example, gives entries 20 to 23, one for
			// each column.
			ri *= NUMBER_ISLANDS_X;
			
			for (int col = 0; col < NUMBER_ISLANDS_X; col++)
			{
				rnum = UnityEngine.Random.Range(0, IslandPrefabs.Count);
				rot = rotations[ri];
				// Rows sit at y 16, 40 and 64, and columns at x 8.6, 24.2, 39.8 and 55.4.
				Islands[row * NUMBER_ISLANDS_X + col] = Instantiate(IslandPrefabs[rnum], new Vector3(x, y, 0), Quaternion.Euler(0, 0, rot));
				Islands[row * NUMBER_ISLANDS_X + col].transform.SetParent(NMS2.transform);
				
				x += ISLAND_DELTA_X;
				ri++;
			}
			
			y += ISLAND_DELTA_Y;
		}

		// Baked only after all twelve islands exist under the surface.
		NMS2.BuildNavMesh();
	}
}
