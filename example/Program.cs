// The example program: it does the engine's part for the stand-in in stubs/. It builds the scene's
// objects and prefabs (art and sounds are blank placeholders), loads the scene, then reads lines from
// standard input: "start" clicks the start button, "N [up] [down] [left] [right] [esc]" holds those
// keys for N fixed steps and prints the status. It ends at the end of input or when the game quits.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Program
{
	/* ============================ Start ============================ */
	public static void Main()
	{
		// LoadScene runs Awake and then Start only on objects still in the scene, so BuildScene
		// must finish first; the prefabs it set aside get neither.
		BuildScene();
		Engine.LoadScene();
		OrdovicianMasterScript OMS = Object.FindObjectOfType<OrdovicianMasterScript>();

		string line;
		// The HasQuit check comes first, so once a step has called Application.Quit no further
		// line is read.
		while (!Engine.HasQuit && (line = System.Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words, so a blank or all-space line yields none and is
			// skipped.
			List<string> words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).ToList();
			if (words.Count == 0) continue;
			if (words[0] == "start")
			{
				// StartGame is called at once: no step runs and no status is printed until the
				// next numeric line.
				OMS.StartGame();
				continue;
			}
			// A first word that is not an integer is echoed back after "? " and ignored. A count
			// of zero or below runs no step but still prints the status.
			if (!int.TryParse(words[0], out int steps))
			{
				System.Console.WriteLine("? " + line);
				continue;
			}

			// Key words may follow the count in any order, and unknown words are ignored. Opposite
			// keys cancel: "5 up down right" holds vertical 1 - 1 = 0 and horizontal 1 - 0 = 1.
			// Every numeric line sets all three inputs, so any key it does not name is released.
			Engine.SetInput(Key(words, "up") - Key(words, "down"), Key(words, "right") - Key(words, "left"), words.Contains("esc"));
			// Each step is 0.02 s of game time; the run stops early if the game quits partway.
			for (int i = 0; i < steps && !Engine.HasQuit; i++) Engine.Step();
			PrintStatus(OMS);
		}
		// The loop also ends at the end of input, so this line tells the two endings apart.
		if (Engine.HasQuit) System.Console.WriteLine("The game has quit.");
	}

	static float Key(List<string> words, string key)
	{
		return words.Contains(key) ? 1f : 0f;
	}

	/* ============================ Scene ============================ */
	public static void BuildScene()
	{
		// Clears earlier objects, pending Invokes, recorded sounds, time and input, so the tests
		// can build the scene again and again.
		Engine.NewScene();

		// --------------- Player ------------------
		GameObject player = new GameObject("Player") { tag = "Player" };
		// The player moves by Rigidbody2D forces. The computer trilobites made by Trilobite move
		// with a NavMeshAgent instead.
		PlayerScript PS = player.AddComponent<PlayerScript>();
		PS.sexSound = Clips("player sex");
		PS.TrilobiteBody = Body(player);
		Rigidbody2D RB2 = player.AddComponent<Rigidbody2D>();
		// Thrust of 18 gives a top speed of 6; the full turn about 170 degrees a second.
		RB2.drag = 3f;
		RB2.angularDrag = 5f;
		player.AddComponent<AudioSource>();
		player.AddComponent<Animator>();
		player.AddComponent<CircleCollider2D>();

		// --------------- Camera, surface, navmesh ------------------
		new GameObject("Camera").AddComponent<CameraScript>().transform.position = new Vector3(Global.CAMERA_MIN_X, Global.CAMERA_MIN_Y, Global.CAMERA_Z);
		new GameObject("Surface").AddComponent<SurfaceScript>();
		// Handed to SceneryMasterScript below as SMS.NMS2; the tests expect every island to end up
		// parented to this transform.
		NavMeshSurface2d NMS2 = new GameObject("NavMesh").AddComponent<NavMeshSurface2d>();

		// --------------- Master ------------------
		GameObject master = new GameObject("Master");
		OrdovicianMasterScript OMS = master.AddComponent<OrdovicianMasterScript>();
		// Both canvases begin inactive here. PrintStatus reads them through activeSelf, and the
		// tests expect the start canvas to be active once the scene has loaded.
		OMS.startCanvas = new GameObject("StartCanvas");
		OMS.startCanvas.SetActive(false);
		OMS.endCanvas = new GameObject("EndCanvas");
		OMS.endCanvas.SetActive(false);
		GameObject description = new GameObject("DescriptionText");
		// As a child of the end canvas, it is active in the hierarchy only while that canvas is.
		description.transform.SetParent(OMS.endCanvas.transform);
		OMS.DescriptionText = description.AddComponent<Text>();

		TrilobiteMasterScript TMS = master.AddComponent<TrilobiteMasterScript>();
		// Trilobite has already set the prefab aside before the script for each sex is added.
		// KeepAsPrefab only takes objects off the scene list, so components added afterwards still
		// go into every clone.
		TMS.TrilobiteFemalePrefab = Trilobite("Female");
		TrilobiteFemaleScript TFS = TMS.TrilobiteFemalePrefab.AddComponent<TrilobiteFemaleScript>();
		TFS.moveSound = new AudioClip { name = "female move" };
		TFS.sexSound = Clips("female sex");
		TMS.TrilobiteMalePrefab = Trilobite("Male");
		TrilobiteMaleScript TrMS = TMS.TrilobiteMalePrefab.AddComponent<TrilobiteMaleScript>();
		TrMS.moveSound = new AudioClip { name = "male move" };
		TrMS.sexSound = Clips("male sex");

		GameObject seaScorpion = new GameObject("SeaScorpion");
		SeaScorpionScript SSS = seaScorpion.AddComponent<SeaScorpionScript>();
		SSS.moveSound = new AudioClip { name = "scorpion move" };
		SSS.eatingSound = new AudioClip { name = "scorpion eating" };
		// The head is a child one unit above the body. The body sits at the origin with no
		// rotation, so world and local positions agree, and clones keep the head one unit along
		// their up.
		SSS.Head = new GameObject("Head");
		SSS.Head.transform.SetParent(seaScorpion.transform);
		SSS.Head.transform.position = new Vector3(0, 1, 0);
		seaScorpion.AddComponent<AudioSource>();
		seaScorpion.AddComponent<Animator>();
		// Also sets aside the Head child, by recursing through the children.
		Engine.KeepAsPrefab(seaScorpion);
		master.AddComponent<SeaScorpionMasterScript>().SeaScorpionPrefab = seaScorpion;

		master.AddComponent<TrilobiteActionScript>();
		SceneryMasterScript SMS = master.AddComponent<SceneryMasterScript>();
		SMS.NMS2 = NMS2;
		// Three island prefabs, each taken out of the scene; none has components here.
		SMS.IslandPrefabs = new List<GameObject> { new GameObject("Island A"), new GameObject("Island B"), new GameObject("Island C") };
		SMS.IslandPrefabs.ForEach(Engine.KeepAsPrefab);
	}

	/// <summary>
	/// Builds the part shared by both sexes: a TrilobiteScript with a sprite body child, a
	/// NavMeshAgent, and sound, animation and collider parts. It sets the object aside, and the
	/// caller adds the male or female script.
	/// </summary>
	static GameObject Trilobite(string name)
	{
		GameObject trilobite = new GameObject(name);
		trilobite.AddComponent<TrilobiteScript>().TrilobiteBody = Body(trilobite);
		trilobite.AddComponent<NavMeshAgent>();
		trilobite.AddComponent<AudioSource>();
		trilobite.AddComponent<Animator>();
		trilobite.AddComponent<CircleCollider2D>();
		Engine.KeepAsPrefab(trilobite);
		return trilobite;
	}

	static GameObject Body(GameObject trilobite)
	{
		GameObject body = new GameObject("TrilobiteBody");
		body.AddComponent<SpriteRenderer>();
		body.transform.SetParent(trilobite.transform);
		return body;
	}

	static List<AudioClip> Clips(string name)
	{
		// Range(1, 3) yields 1, 2 and 3, so Clips("male sex") gives "male sex 1", "male sex 2" and
		// "male sex 3"; the tests match these by prefix.
		return Enumerable.Range(1, 3).Select(i => new AudioClip { name = name + " " + i }).ToList();
	}

	/* ============================ Status ============================ */
	static void PrintStatus(OrdovicianMasterScript OMS)
	{
		// The start canvas takes precedence if both are active. Line breaks in the end text become
		// spaces, so the status stays on one line.
		string canvas = OMS.startCanvas.activeSelf ? "start" : OMS.endCanvas.activeSelf ? "end: " + OMS.DescriptionText.text.Replace("\n", " ") : "none";
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		System.Console.WriteLine($"time {Engine.GameTime:F2} s, canvas {canvas}");
		// The casts to Vector2 drop z, so positions print as two values with two decimals, while
		// the camera prints all three.
		System.Console.WriteLine($"player {(Vector2)player.position} heading {(Vector2)player.up} speed {player.GetComponent<Rigidbody2D>().velocity.magnitude:F2}, camera {Object.FindObjectOfType<CameraScript>().transform.position}");
		// Males[0] is the player, already printed above, so computer males start at 1. The null
		// checks let the status print while the arrays do not exist yet.
		for (int i = 1; Global.Males != null && i < Global.Males.Length; i++)
		{
			System.Console.WriteLine($"male {i} {(Vector2)Global.Males[i].GO.transform.position} {(Global.Males[i].alive ? "alive" : "dead")}{(Global.Males[i].havingSex ? " mating" : "")}");
		}
		for (int i = 0; Global.Females != null && i < Global.Females.Length; i++)
		{
			System.Console.WriteLine($"female {i} {(Vector2)Global.Females[i].GO.transform.position}{(Global.Females[i].virgin ? " virgin" : "")}{(Global.Females[i].havingSex ? " mating" : "")}");
		}
		for (int i = 0; Global.SeaScorpions != null && i < Global.SeaScorpions.Length; i++)
		{
			System.Console.WriteLine($"sea scorpion {i} {(Vector2)Global.SeaScorpions[i].GO.transform.position}");
		}
		// Lists the clips played since the last status, in order, then clears the list so the next
		// status shows only new ones.
		System.Console.WriteLine("sounds: " + string.Join(", ", Engine.Played.Select(clip => clip.name)));
		Engine.Played.Clear();
	}
}
