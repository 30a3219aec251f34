/*
 * Runs the game flow. Start shows the start canvas. StartGame, from the menu button, initializes
 * the trilobite and scorpion masters and then lifts DoNotRun after 0.1 s. Escape, or any EndGame
 * call, freezes play, shows the matching message and quits after 5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrdovicianMasterScript : MonoBehaviour
{
    [HideInInspector]
    public static bool escapeEnd = false;

    public GameObject startCanvas;
    public GameObject endCanvas;
    public Text DescriptionText;
    
    private TrilobiteMasterScript TMS;
    private SeaScorpionMasterScript SSMS;
    
    private GameObject Player;

    void Start()
    {
		TMS = FindObjectOfType<TrilobiteMasterScript>();
		SSMS = FindObjectOfType<SeaScorpionMasterScript>();

		Player = GameObject.FindGameObjectWithTag("Player");

		LoadSettings();
	    startCanvas.SetActive(true);
    }

	void Update()
	{
		if (Global.DoNotRun) return;
		
    	if (Input.GetKey(KeyCode.Escape)) EndGame(Global.enumEndGame.ESCAPE);
	}
	
	public void StartGame()
	{ // menu start button
		TMS.Initialize();
		SSMS.Initialize();
		
		startCanvas.SetActive(false);
		// Updates stay gated for a further 0.1 s after both Initialize calls have returned.
		Invoke("Delay", 0.1f);
	}
	
	void Delay()
	{
		Global.DoNotRun = false;
	}

	public void EndGame(Global.enumEndGame endGame)
	{
		Global.DoNotRun = true;

		// The enum value picks the message; for example EATEN, value 1, shows the second string.
		DescriptionText.text = Global.EndGameStrings[(int)endGame];
		endCanvas.SetActive(true);
		
		Invoke("AllDone", 5f);
	}

	public void AllDone()
	{
		SaveSettings();
		Application.Quit();
	}

	void LoadSettings()
	{
	}

	void SaveSettings()
	{
	}
}
