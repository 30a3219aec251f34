/*
 * Exercises the game through the example's scene. Each test rebuilds the scene with a fixed seed
 * through Load, and most also click start through StartGame. Tests then move objects by hand or
 * hold keys with Engine.SetInput, and time advances only through Engine.Step, 0.02 s a step.
 * Assertions read the static Global arrays (Males, with the player at index 0, Females and
 * SeaScorpions), transforms, animator speeds, recorded sounds and the end canvas text. Private
 * reads a script's private fields by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The game's state is static, so the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/* ============================ Support ============================ */
	/// <summary>Builds and loads the example's scene as a new process has it.</summary>
	static OrdovicianMasterScript Load(int seed)
	{
		// Global is static, so values left by an earlier test are reset here. A started game
		// clears DoNotRun, and the reverse-thrust test leaves StopPlayer set.
		Global.DoNotRun = true;
		Global.StopPlayer = false;
		// Seeding before BuildScene makes every random draw from Awake onward repeat for the same
		// seed.
		Random.InitState(seed);
		Program.BuildScene();
		Engine.LoadScene();
		return Object.FindObjectOfType<OrdovicianMasterScript>();
	}

	/// <summary>Clicks start and runs until the creatures are released.</summary>
	static OrdovicianMasterScript StartGame(int seed = 1)
	{
		OrdovicianMasterScript OMS = Load(seed);
		OMS.StartGame();
		// 0.1 s is five steps.
		Run(0.1f);
		return OMS;
	}

	static void Run(float seconds)
	{
		// Rounding keeps a float quotient such as 4.9999 from being truncated to 4. Run(0.1f)
		// takes 5 steps and Run(1) takes 50.
		int steps = (int)System.MathF.Round(seconds / Engine.FIXED_STEP);
		for (int i = 0; i < steps; i++) Engine.Step();
	}

	static void RunUntil(System.Func<bool> done)
	{
		// Stops after at most 500 steps, 10 s of game time; the final assert then fails the test
		// if the condition never came true.
		for (int i = 0; i < 500 && !done(); i++) Engine.Step();
		Assert.True(done());
	}

	static void PlaceBeside(int male, int female)
	{
		// Puts the male one world unit to the right of the female, near enough that the tests
		// expect mating within a step or a few.
		Global.Males[male].GO.transform.position = Global.Females[female].GO.transform.position + new Vector3(1, 0, 0);
	}

	static void AssertEnded(OrdovicianMasterScript OMS, Global.enumEndGame endGame)
	{
		Assert.True(OMS.endCanvas.activeSelf);
		// The text must equal the EndGameStrings entry at the enum's integer value exactly.
		Assert.Equal(Global.EndGameStrings[(int)endGame], OMS.DescriptionText.text);
	}

	static object Private(object owner, string field)
	{
		// Finds only fields declared on the runtime type itself. A wrong name makes GetField
		// return null and the read throw.
		return owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	/* ============================ Start ============================ */
	[Fact]
	public void StartPlacesCreaturesAndHidesStartScreen()
	{
		OrdovicianMasterScript OMS = Load(1);
		Assert.True(OMS.startCanvas.activeSelf);
		Assert.Null(GameObject.FindGameObjectWithTag("Female"));
		Assert.Null(GameObject.FindGameObjectWithTag("Male"));

		OMS.StartGame();
		Run(0.1f);

		Assert.False(Global.DoNotRun);
		Assert.False(OMS.startCanvas.activeSelf);
		// All three females start at y 76 with x 16, 32 and 48, and after five steps each is still
		// within 0.5 of her start.
		Assert.Equal(new float[] {16, 32, 48}, Global.Females.Select(f => f.startPos.x).OrderBy(x => x));
		Assert.All(Global.Females, f => Assert.Equal(76f, f.startPos.y));
		Assert.All(Global.Females, f => Assert.True(Vector2.Distance(f.GO.transform.position, f.startPos) < 0.5f));
		Vector3 player = GameObject.FindGameObjectWithTag("Player").transform.position;
		Assert.Equal(4f, player.y);
		// The males use seven slots at y 4, x 8 to 56 in steps of 8. The player takes 8, 24, 40 or
		// 56, and the six computer males fill the rest; for example, a player at 24 leaves 8, 16,
		// 32, 40, 48 and 56.
		Assert.Contains(player.x, new float[] {8, 24, 40, 56});
		Assert.Equal(new float[] {8, 16, 24, 32, 40, 48, 56}.Where(x => x != player.x),
			Global.Males.Skip(1).Select(m => m.GO.transform.position.x).OrderBy(x => x));
		Assert.All(Global.Males, m => Assert.Equal(4f, m.GO.transform.position.y));
		// Each sea scorpion starts on its left patrol point.
		Assert.All(Global.SeaScorpions, s => Assert.Equal(s.leftPoint, (Vector2)s.GO.transform.position));
	}

	/* ============================ Level ============================ */
	[Fact]
	public void LevelHasThreeRowsOfFourIslandsEachFromItsOwnBlock()
	{
		for (int seed = 0; seed < 20; seed++)
		{
			Load(seed);
			SceneryMasterScript SMS = Object.FindObjectOfType<SceneryMasterScript>();
			GameObject[] islands = (GameObject[])Private(SMS, "Islands");
			List<float> rotations = (List<float>)Private(SMS, "rotations");
			List<int> blocks = new List<int>();
			for (int row = 0; row < 3; row++)
			{
				for (int col = 0; col < 4; col++)
				{
					Transform island = islands[row * 4 + col].transform;
					// Islands are stored row by row: index row * 4 + col sits at x = 8.6 + 15.6 *
					// col and y = 16 + 24 * row. For example, index 11 (row 2, col 3) is at (55.4,
					// 64).
					Assert.Equal(8.6f + 15.6f * col, island.position.x, 3);
					Assert.Equal(16f + 24f * row, island.position.y, 3);
					Assert.Same(SMS.NMS2.transform, island.Parent);
				}
				// Each turn is the signed angle from world up to the island's up, rounded and
				// moved into 0 to 359, so -90 reads 270.
				float[] rowRotations = islands.Skip(row * 4).Take(4)
					.Select(i => (System.MathF.Round(Vector3.SignedAngle(Vector3.up, i.transform.up, Vector3.forward)) + 360) % 360).ToArray();
				// The private rotations list holds eight blocks of four. Single demands that each
				// row's four turns match exactly one block.
				blocks.Add(Enumerable.Range(0, 8).Single(b => rotations.Skip(b * 4).Take(4).SequenceEqual(rowRotations)));
			}
			Assert.Equal(3, blocks.Distinct().Count());
		}
	}

	/* ============================ Swimming ============================ */
	[Fact]
	public void PlayerSwimsAlongItsHeadingAndTurnsClockwise()
	{
		StartGame();
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Rigidbody2D RB2 = player.GetComponent<Rigidbody2D>();
		Animator Anim = player.GetComponent<Animator>();
		Engine.Step();
		Assert.Equal(0f, Anim.speed);

		Vector3 start = player.position;
		Engine.SetInput(1, 0, false);
		Run(1);
		Assert.True(player.position.y - start.y > 3);
		// After a second of thrust the player has risen more than 3 units with x unchanged, so it
		// starts facing straight up.
		Assert.Equal(start.x, player.position.x, 4);
		float speed = RB2.velocity.magnitude;
		Engine.Step();
		// After one more step, the animator speed is three times the speed the body had going into
		// that step.
		Assert.Equal(speed * 3f, Anim.speed, 4);

		Engine.SetInput(0, 1, false);
		Run(0.5f);
		// Holding right turns the heading clockwise: the signed angle about +z falls below -20
		// degrees within 25 steps.
		Assert.True(Vector3.SignedAngle(Vector3.up, player.up, Vector3.forward) < -20);
	}

	[Fact]
	public void ReverseThrustIsThirtyPercentAndAStoppedPlayerIgnoresKeys()
	{
		StartGame();
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Rigidbody2D RB2 = player.GetComponent<Rigidbody2D>();
		Engine.SetInput(-1, 0, false);
		Run(0.5f);
		float back = RB2.velocity.y;
		Engine.SetInput(0, 0, false);
		Engine.Step();
		// Zeroing the velocity by hand makes both runs start from rest with the same heading.
		RB2.velocity = Vector2.zero;
		Engine.SetInput(1, 0, false);
		Run(0.5f);
		// The body's step is linear in force, so from rest over the same 25 steps velocity scales
		// with thrust: reverse gives 0.3 of the forward speed, with opposite sign.
		Assert.Equal(-0.3f * RB2.velocity.y, back, 4);

		Engine.SetInput(0, 0, false);
		Engine.Step();
		RB2.velocity = Vector2.zero;
		Vector3 held = player.position;
		// While StopPlayer is set, held keys neither move nor turn the player.
		Global.StopPlayer = true;
		Engine.SetInput(1, 1, false);
		Run(0.5f);
		Assert.Equal(held, player.position);
		Assert.Equal(Vector3.up, player.up);
	}

	/* ============================ Camera and surface ============================ */
	[Fact]
	public void CameraFollowsThePlayerInsideItsBounds()
	{
		StartGame();
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Transform camera = Object.FindObjectOfType<CameraScript>().transform;
		player.position = new Vector3(30, 40, 0);
		Run(8);
		// After 8 s the camera has settled on the player to two decimals, since (30, 40) lies
		// inside its bounds.
		Assert.Equal(30f, camera.position.x, 2);
		Assert.Equal(40f, camera.position.y, 2);

		player.position = new Vector3(-50, 200, 0);
		for (int i = 0; i < 400; i++)
		{
			Engine.Step();
			// On each of the 400 steps the camera stays inside its bounds at its fixed z, and it
			// ends at the corner nearest the player: minimum x, maximum y.
			Assert.InRange(camera.position.x, Global.CAMERA_MIN_X, Global.CAMERA_MAX_X);
			Assert.InRange(camera.position.y, Global.CAMERA_MIN_Y, Global.CAMERA_MAX_Y);
			Assert.Equal(Global.CAMERA_Z, camera.position.z);
		}
		Assert.Equal(Global.CAMERA_MIN_X, camera.position.x, 2);
		Assert.Equal(Global.CAMERA_MAX_Y, camera.position.y, 2);
	}

	[Fact]
	public void SurfaceDriftsAroundItsBase()
	{
		// The game is not started here; the surface drifts from load on.
		Load(1);
		Transform surface = Object.FindObjectOfType<SurfaceScript>().transform;
		List<Vector3> path = new List<Vector3>();
		for (int i = 0; i < 1000; i++)
		{
			Engine.Step();
			path.Add(surface.position);
		}
		// Over 1000 steps (20 s) each axis stays within 1 of -2, with 0.05 to spare, and sweeps
		// more than 1 unit.
		Assert.All(path, p => Assert.InRange(p.x, -3.05f, -0.95f));
		Assert.All(path, p => Assert.InRange(p.y, -3.05f, -0.95f));
		Assert.True(path.Max(p => p.x) - path.Min(p => p.x) > 1);
		Assert.True(path.Max(p => p.y) - path.Min(p => p.y) > 1);
	}

	/* ============================ Computer males ============================ */
	[Fact]
	public void ComputerMalesSwimTowardVirginFemales()
	{
		StartGame();
		// The distance for male i is stored at before[i - 1].
		float[] before = Global.Males.Skip(1).Select(m => Vector2.Distance(m.GO.transform.position, m.targetFemale.transform.position)).ToArray();
		Run(1);
		for (int i = 1; i < Global.NUMBER_MALES; i++)
		{
			Assert.Contains(Global.Females, f => f.GO == Global.Males[i].targetFemale && f.virgin);
			// After 1 s each male targets a virgin female and has closed more than 2 units on her.
			Assert.True(Vector2.Distance(Global.Males[i].GO.transform.position, Global.Males[i].targetFemale.transform.position) < before[i - 1] - 2);
			// The agent's velocity is its last step's motion per second, and the animator runs at
			// three times that speed.
			Assert.Equal(Global.Males[i].TS.Agent.velocity.magnitude * 3f, Global.Males[i].GO.GetComponent<Animator>().speed, 3);
		}
	}

	[Fact]
	public void DeadOrMatingMaleStopsSteeringAndWalking()
	{
		StartGame();
		Global.Males[1].alive = false;
		// A dead male's agent keeps its old destination while the female he chased moves on.
		Vector3 destination = Global.Males[1].TS.Agent.destination;
		Run(1);
		Assert.Equal(destination, Global.Males[1].TS.Agent.destination);
		Assert.NotEqual(destination, Global.Males[1].targetFemale.transform.position);

		PlaceBeside(2, 0);
		Run(0.1f);
		Assert.True(Global.Males[2].havingSex);
		Assert.Equal(0f, Global.Males[2].GO.GetComponent<Animator>().speed);
	}

	/* ============================ Females ============================ */
	[Fact]
	public void FemalesWanderInsideTheirArea()
	{
		StartGame();
		List<Vector3>[] targets = Enumerable.Range(0, 3).Select(i => new List<Vector3>()).ToArray();
		// Over 750 steps (15 s) each female stays inside the female area, and each must pick more
		// than one destination.
		for (int i = 0; i < 750; i++)
		{
			Engine.Step();
			for (int j = 0; j < 3; j++)
			{
				Vector3 p = Global.Females[j].GO.transform.position;
				Assert.InRange(p.x, Global.FEMALE_MIN_X, Global.FEMALE_MAX_X);
				Assert.InRange(p.y, Global.FEMALE_MIN_Y, Global.FEMALE_MAX_Y);
				targets[j].Add(Global.Females[j].GO.GetComponent<NavMeshAgent>().destination);
			}
		}
		Assert.All(targets, t => Assert.True(t.Distinct().Count() > 1));
	}

	[Fact]
	public void FemalesWanderOnWhileOneMates()
	{
		StartGame();
		PlaceBeside(1, 0);
		Run(0.1f);
		Assert.True(Global.Females[0].havingSex);
		for (int j = 1; j < 3; j++)
		{
			NavMeshAgent agent = Global.Females[j].GO.GetComponent<NavMeshAgent>();
			Vector3 reached = agent.destination;
			// Placing female j on her destination makes her arrive there. Within 0.1 s she must
			// choose a new one, even though female 0 is mating.
			Global.Females[j].GO.transform.position = reached;
			Run(0.1f);
			Assert.NotEqual(reached, agent.destination);
		}
	}

	/* ============================ Sea scorpions ============================ */
	[Fact]
	public void SeaScorpionsPatrolBetweenTheirPoints()
	{
		StartGame();
		// Disabled agents stay still, so no computer male swims into a scorpion during its patrol.
		for (int i = 1; i < Global.NUMBER_MALES; i++) Global.Males[i].TS.Agent.enabled = false;
		float[] farthest = new float[2];
		for (int i = 0; i < 1500; i++)
		{
			Engine.Step();
			for (int k = 0; k < 2; k++)
			{
				Vector3 p = Global.SeaScorpions[k].GO.transform.position;
				// Over 30 s each scorpion keeps its left point's y and reaches within 0.5 of its
				// right point's x. It then ends more than 10 units back from its farthest x.
				Assert.Equal(Global.SeaScorpions[k].leftPoint.y, p.y, 4);
				farthest[k] = System.Math.Max(farthest[k], p.x);
			}
		}
		for (int k = 0; k < 2; k++)
		{
			Assert.True(farthest[k] > Global.SeaScorpions[k].rightPoint.x - 0.5f);
			Assert.True(Global.SeaScorpions[k].GO.transform.position.x < farthest[k] - 10);
		}
	}

	[Fact]
	public void SeaScorpionGrabsANearbyPlayerAndTheGameEndsEaten()
	{
		OrdovicianMasterScript OMS = StartGame();
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		player.position = Global.SeaScorpions[0].GO.transform.position + new Vector3(0, 5, 0);
		// The grab sets StopPlayer; RunUntil waits up to 10 s for it.
		RunUntil(() => Global.StopPlayer);
		Run(0.6f);
		Vector3 held = player.position;
		Engine.SetInput(1, 1, false);
		// From the grab, 1.9 s pass with the player held and no ending; 0.2 s more brings EATEN,
		// so it arrives between 1.9 and 2.1 s after the grab.
		Run(1.3f);
		Assert.Equal(held, player.position);
		Assert.False(OMS.endCanvas.activeSelf);
		Run(0.2f);
		AssertEnded(OMS, Global.enumEndGame.EATEN);
	}

	[Fact]
	public void SeaScorpionKillsAGrabbedComputerMale()
	{
		StartGame();
		// The male is placed half a unit right of scorpion 1's head. Within 0.1 s he is dead with
		// his agent disabled, and StopPlayer stays false.
		Global.Males[1].GO.transform.position = Global.SeaScorpions[1].SSS.Head.transform.position + new Vector3(0.5f, 0, 0);
		Run(0.1f);
		Assert.False(Global.Males[1].alive);
		Assert.False(Global.Males[1].TS.Agent.enabled);
		Assert.False(Global.StopPlayer);
	}

	[Fact]
	public void SeaScorpionPatrolsAgainWhenItsPreyGetsAway()
	{
		StartGame();
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Transform scorpion = Global.SeaScorpions[1].GO.transform;
		player.position = scorpion.position + new Vector3(0, 5, 0);
		Run(0.1f);
		// Scorpion 1 has left its patrol line and risen toward the player.
		Assert.True(scorpion.position.y > Global.SeaScorpions[1].leftPoint.y);
		// With the player moved back down to y 4, the scorpion must move more than 2 units within
		// a second.
		player.position = new Vector3(player.position.x, 4, 0);
		Vector3 lost = scorpion.position;
		Run(1);
		Assert.True(Vector2.Distance(lost, scorpion.position) > 2);
	}

	/* ============================ Mating ============================ */
	[Fact]
	public void PlayerMatingAVirginWins()
	{
		OrdovicianMasterScript OMS = StartGame();
		// Males[0] is the player. Clearing Played counts only this mating's sounds.
		PlaceBeside(0, 0);
		Engine.Played.Clear();
		Run(0.6f);
		Assert.Equal(Color.red, Global.Males[0].BodySR.color);
		Assert.Equal(Color.red, Global.Females[0].BodySR.color);
		Run(1.2f);
		// By 1.8 s exactly two mating clips have played, the player's first. Names carry a number,
		// such as "player sex 2", hence StartsWith.
		Assert.Collection(Engine.Played.Select(c => c.name).Where(n => n.Contains("sex")),
			n => Assert.StartsWith("player sex", n),
			n => Assert.StartsWith("female sex", n));
		Assert.False(OMS.endCanvas.activeSelf);
		Run(1);
		AssertEnded(OMS, Global.enumEndGame.WIN);
	}

	[Fact]
	public void ComputerMalesMatingEveryVirginLose()
	{
		OrdovicianMasterScript OMS = StartGame();
		// Males 1 to 3 each sit beside a different female, so computer males mate every virgin and
		// LOSE follows within 3 s.
		for (int j = 0; j < 3; j++) PlaceBeside(j + 1, j);
		Run(3);
		AssertEnded(OMS, Global.enumEndGame.LOSE);
	}

	[Fact]
	public void AMaleMatesOnlyOneOfTwoFemalesInReach()
	{
		StartGame();
		PlaceBeside(1, 0);
		// Female 1 is one unit right of male 1, who is one unit right of female 0, so he has a
		// female on each side. After one step only one of them mates.
		Global.Females[1].GO.transform.position = Global.Males[1].GO.transform.position + new Vector3(1, 0, 0);
		Engine.Step();
		Assert.True(Global.Males[1].havingSex);
		Assert.Single(Global.Females, f => f.havingSex);
	}

	[Fact]
	public void MatingANonVirginWinsNothingAndRestoresColours()
	{
		OrdovicianMasterScript OMS = StartGame(2);
		PlaceBeside(1, 0);
		Run(2.6f);
		Assert.Equal(Global.Males[1].BodyColor, Global.Males[1].BodySR.color);
		// After 2.6 s male 1 has his own colour back, and female 0's body is (0.6, 0.1, 0.6).
		Assert.Equal(new Color(0.6f, 0.1f, 0.6f), Global.Females[0].BodySR.color);

		Run(2);
		// The player then mates the same female, who is no longer a virgin: red while mating, no
		// ending after 2 s, and his colour restored.
		PlaceBeside(0, 0);
		Run(0.6f);
		Assert.Equal(Color.red, Global.Males[0].BodySR.color);
		Run(2);
		Assert.False(OMS.endCanvas.activeSelf);
		Assert.Equal(Global.Males[0].BodyColor, Global.Males[0].BodySR.color);
	}

	/* ============================ Esc ============================ */
	[Fact]
	public void EscEndsAStartedGameAndQuitsFiveSecondsLater()
	{
		OrdovicianMasterScript OMS = Load(1);
		// Esc stays held from here on; before start it ends nothing.
		Engine.SetInput(0, 0, true);
		Run(0.5f);
		Assert.False(OMS.endCanvas.activeSelf);

		OMS.StartGame();
		Run(0.2f);
		AssertEnded(OMS, Global.enumEndGame.ESCAPE);
		Run(4.8f);
		// ESCAPE appears within 0.2 s of the start. The game has not quit at 5.0 s from the start
		// but has by 5.2 s, about five seconds after the ending.
		Assert.False(Engine.HasQuit);
		Run(0.2f);
		Assert.True(Engine.HasQuit);
	}
}
