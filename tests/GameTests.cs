using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static, so the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/* ============================ Support ============================ */
	/// <summary>Builds and loads the example's scene as a new process has it.</summary>
	static OrdovicianMasterScript Load(int seed)
	{
		Global.DoNotRun = true;
		Global.StopPlayer = false;
		Random.InitState(seed);
		Program.BuildScene();
		Engine.LoadScene();
		return Object.FindObjectOfType<OrdovicianMasterScript>();
	}

	/// <summary>Clicks start and runs until the creatures are released.</summary>
	static OrdovicianMasterScript StartGame(int seed)
	{
		OrdovicianMasterScript OMS = Load(seed);
		OMS.StartGame();
		Run(0.1f);
		return OMS;
	}

	static void Run(float seconds)
	{
		int steps = (int)System.MathF.Round(seconds / Engine.FIXED_STEP);
		for (int i = 0; i < steps; i++) Engine.Step();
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
		Assert.Equal(new float[] {16, 32, 48}, Global.Females.Select(f => f.startPos.x).OrderBy(x => x));
		Assert.All(Global.Females, f => Assert.Equal(76f, f.startPos.y));
		Assert.All(Global.Females, f => Assert.True(Vector2.Distance(f.GO.transform.position, f.startPos) < 0.5f));
		Vector3 player = GameObject.FindGameObjectWithTag("Player").transform.position;
		Assert.Equal(4f, player.y);
		Assert.Contains(player.x, new float[] {8, 24, 40, 56});
		Assert.Equal(new float[] {8, 16, 24, 32, 40, 48, 56}.Where(x => x != player.x),
			Global.Males.Skip(1).Select(m => m.GO.transform.position.x).OrderBy(x => x));
		Assert.All(Global.Males, m => Assert.Equal(4f, m.GO.transform.position.y));
		Assert.All(Global.SeaScorpions, s => Assert.Equal(s.leftPoint, (Vector2)s.GO.transform.position));
	}
}
