/*
 * Builds the starting population in the shared Global arrays. Initialize fills Global.Females
 * first, then puts the player in Global.Males slot 0 and spawns AI males in the other slots,
 * because each AI male takes a random female's GameObject as its target. Each creature gets a
 * start x that is drawn from a position list and then removed from it, plus a random tint and
 * scale; males also keep their tint in BodyColor.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrilobiteMasterScript : MonoBehaviour
{
	/* ============================ Objects ============================ */
	public GameObject	TrilobiteFemalePrefab;
	public GameObject	TrilobiteMalePrefab;

	/* ============================ Variables ============================ */
	Color				Pink = new Color(1f, 0.6f, 0.6f);
	List<float>			female_X = new List<float>
	{
		16,
		32,
		48
	};

	Color				Brown = new Color(0.7f, 0.5f, 0.1f);
	Color				Reddish = new Color(0.7f, 0.1f, 0.1f, 1f);
	List<float>			male_X = new List<float>
	{
		8,
		16,
		24,
		32,
		40,
		48,
		56
	};
	GameObject			Player;

	/* ============================ Public Functions ============================ */
	public void Initialize()
	{
		Global.Females					= new Global.strucFemale[Global.NUMBER_FEMALES];
		for (int i = 0; i < Global.NUMBER_FEMALES; i++)
		{
			SetFemale(i);
		}

		// The tagged Player object is reused as male 0 rather than spawned from a prefab.
		Player							= GameObject.FindGameObjectWithTag("Player");
		Global.Males					= new Global.strucMale[Global.NUMBER_MALES];
		SetPlayer();
		// Starts at 1 because SetPlayer has already filled slot 0.
		for (int i = 1; i < Global.NUMBER_MALES; i++)
		{
			SetMale(i);
		}
	}

	/* ============================ Support Functions ============================ */
	private void SetFemale(int i)
	{
		int index						= Random.Range(0, female_X.Count);
		Global.Females[i].startPos		= new Vector2(female_X[index], Global.FEMALE_START_Y);
		// Removing the drawn x means no two females share a start position, and each female lands
		// at one of 16, 32 or 48.
		female_X.RemoveAt(index);

		Global.Females[i].havingSex		= false;
		Global.Females[i].virgin		= true;

		Global.Females[i].GO			= Instantiate(TrilobiteFemalePrefab,
														Global.Females[i].startPos,
														Quaternion.Euler(0, 0, 180));
		Global.Females[i].TS			= Global.Females[i].GO.GetComponent<TrilobiteScript>();
		Global.Females[i].TFS			= Global.Females[i].GO.GetComponent<TrilobiteFemaleScript>();
		Global.Females[i].TFS.MyIndex	= i;

		Color color						= Pink;
		// Only red varies: it drops by up to 0.2, so r falls between 0.8 and 1.0 while green and
		// blue stay at 0.6.
		color.r							+= Random.Range(-0.2f, 0);
		Global.Females[i].BodySR		= Global.Females[i].TS.TrilobiteBody.GetComponent<SpriteRenderer>();
		Global.Females[i].BodySR.color	= color;

		float scale						= Random.Range(0.7f, 0.9f);
		Global.Females[i].GO.transform.localScale	= new Vector3(scale, scale, 1);

		Global.Females[i].TS.Sex		= TrilobiteScript.enumSex.FEMALE;
		Global.Females[i].TS.FemaleType	= TrilobiteScript.enumFemaleType.VIRGIN;
		Global.Females[i].GO.tag		= "Female";
	}

	private void SetPlayer()
	{
		List<int> playerStarts			= new List<int>
		{
			0,
			2,
			4,
			6
		};
		// Indices 0, 2, 4 and 6 of the still-full male_X give the player x = 8, 24, 40 or 56,
		// which relies on SetPlayer running before any SetMale removes entries.
		int index						= playerStarts[Random.Range(0, playerStarts.Count)];
		Player.transform.position		= new Vector2(male_X[index], Global.MALE_START_Y);
		Player.transform.rotation		= Quaternion.identity;
		male_X.RemoveAt(index);
		Global.Males[0].startPos		= Player.transform.position;
		Global.Males[0].alive			= true;
		Global.Males[0].havingSex		= false;
		Global.Males[0].GO				= Player;
		Global.Males[0].PS				= Player.GetComponent<PlayerScript>();
		// The player has no TrilobiteScript or TrilobiteMaleScript reference here, so slot 0 is
		// reached through PS.
		Global.Males[0].TS				= null;
		Global.Males[0].TMS				= null;

		Global.Males[0].BodySR			= Global.Males[0].PS.TrilobiteBody.GetComponent<SpriteRenderer>();
		Global.Males[0].BodySR.color	= Reddish;
		Global.Males[0].BodyColor		= Reddish; // Kept to restore the body color after mating
	}
	private void SetMale(int i)
	{
		int index						= Random.Range(0, male_X.Count);
		Global.Males[i].startPos		= new Vector2(male_X[index], Global.MALE_START_Y);
		male_X.RemoveAt(index);

		Global.Males[i].alive			= true;
		Global.Males[i].havingSex		= false;

		Global.Males[i].GO				= Instantiate(TrilobiteMalePrefab,
														Global.Males[i].startPos,
														Quaternion.identity);
		Global.Males[i].PS				= null;
		Global.Males[i].TS				= Global.Males[i].GO.GetComponent<TrilobiteScript>();
		Global.Males[i].TMS				= Global.Males[i].GO.GetComponent<TrilobiteMaleScript>();

		Color color						= Brown;
		color.r							+= Random.Range(-0.1f, 0.1f);
		// For example, red lands between 0.6 and 0.8 and green between 0.3 and 0.5, keeping the
		// brown hue.
		color.g							+= Random.Range(-0.2f, 0);
		Global.Males[i].BodySR			= Global.Males[i].TS.TrilobiteBody.GetComponent<SpriteRenderer>();
		Global.Males[i].BodySR.color	= color;
		Global.Males[i].BodyColor		= color; // Kept to restore the body color after mating

		float scale						= Random.Range(0.8f, 1f);
		Global.Males[i].GO.transform.localScale		= new Vector3(scale, scale, 1);

		// This index ties the component's FixedUpdate lookups to this Global.Males slot.
		Global.Males[i].TMS.MyIndex		= i;
		Global.Males[i].TS.Sex			= TrilobiteScript.enumSex.MALE;
		// Each male draws a female independently, so several males can chase the same one.
		index							= Random.Range(0, Global.Females.Length);
		Global.Males[i].targetFemale	= Global.Females[index].GO;
		Global.Males[i].GO.tag			= "Male";
	}

}
