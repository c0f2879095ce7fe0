/*
 * Keeps two sets of digit-texture scoreboard cells in step with the GameManager on the "ball"
 * object: the Score_ set and a ScreenScore_ copy. Start caches every part by scene name. Update
 * then polls the manager at most every 0.1 s of game time, not every frame. When the combined
 * count or the quarter changes, both boards are repainted, either as the Pregame layout or as
 * goals, behinds and score with leading zeros hidden. A separate check on game state shows or
 * hides the screen copy's labels, units digits and clock parts around the menu, and turns both
 * clock hands to the minutes elapsed.
 */
using UnityEngine;

public class ScoreboardScript : MonoBehaviour {

	/// <summary>
	/// Digit textures, set in the Inspector; Start copies them into number_textures in this order,
	/// so a digit value is its own index.
	/// </summary>
	public Texture2D Number_0;
	public Texture2D Number_1;
	public Texture2D Number_2;
	public Texture2D Number_3;
	public Texture2D Number_4;
	public Texture2D Number_5;
	public Texture2D Number_6;
	public Texture2D Number_7;
	public Texture2D Number_8;
	public Texture2D Number_9;
	/// <summary>
	/// Label textures for the fixed cells; PLAY and Menu take turns on text panel 4 depending on
	/// the quarter.
	/// </summary>
	public Texture2D Letter_G;
	public Texture2D Letter_B;
	public Texture2D Letter_S;
	public Texture2D Letter_Q;
	public Texture2D Letter_HOME;
	public Texture2D Letter_AWAY;
	public Texture2D Letter_PLAY;
	public Texture2D Letter_Menu;
	
	private GameManager gameManager;
	private bool preGame;
	/// <summary>
	/// Position i holds the texture for digit i. Every lookup below must pass 0 to 9, so the counts
	/// shown must stay under 100 and a score (goals times six plus behinds) under 1000.
	/// </summary>
	private Texture2D[] number_textures;
	private GameObject ScoreboardTextPanel1;
	private GameObject ScoreboardTextPanel2;
	private GameObject ScoreboardTextPanel3;
	private GameObject ScoreboardTextPanel4;
	/// <summary>
	/// Cells of the first board. On the G and B rows, 1 is the tens digit and 2 the units. On the S
	/// row, 1, 2 and 3 are hundreds, tens and units.
	/// </summary>
	private GameObject Score_Home;
	private GameObject Score_Away;
	private GameObject Score_G;
	private GameObject Score_B;
	private GameObject Score_S;
	private GameObject Score_Q1;
	private GameObject Score_Q2;
	private GameObject Score_Home_G1;
	private GameObject Score_Home_G2;
	private GameObject Score_Home_B1;
	private GameObject Score_Home_B2;
	private GameObject Score_Home_S1;
	private GameObject Score_Home_S2;
	private GameObject Score_Home_S3;
	private GameObject Score_Away_G1;
	private GameObject Score_Away_G2;
	private GameObject Score_Away_B1;
	private GameObject Score_Away_B2;
	private GameObject Score_Away_S1;
	private GameObject Score_Away_S2;
	private GameObject Score_Away_S3;
	
	/// <summary>
	/// The same cells as the Score_ set, painted with the same textures. Unlike that set, its
	/// labels and units digits are also shown or hidden by the game-state check.
	/// </summary>
	private GameObject ScreenScore_G;
	private GameObject ScreenScore_B;
	private GameObject ScreenScore_S;
	private GameObject ScreenScore_Q1;
	private GameObject ScreenScore_Q2;
	private GameObject ScreenScore_Home;
	private GameObject ScreenScore_Away;
	private GameObject ScreenScore_Home_G1;
	private GameObject ScreenScore_Home_G2;
	private GameObject ScreenScore_Home_B1;
	private GameObject ScreenScore_Home_B2;
	private GameObject ScreenScore_Home_S1;
	private GameObject ScreenScore_Home_S2;
	private GameObject ScreenScore_Home_S3;
	private GameObject ScreenScore_Away_G1;
	private GameObject ScreenScore_Away_G2;
	private GameObject ScreenScore_Away_B1;
	private GameObject ScreenScore_Away_B2;
	private GameObject ScreenScore_Away_S1;
	private GameObject ScreenScore_Away_S2;
	private GameObject ScreenScore_Away_S3;

	/// <summary>
	/// The two ClockTime objects are turned by elapsed minutes when the game state changes. The
	/// background and clock face are only shown or hidden with the screen copy.
	/// </summary>
	private GameObject ScreenScoreboardBackground;
	private GameObject ScreenScoreboardClock;
	private GameObject ScreenScoreboardClockTime;
	private GameObject ScoreboardClockTime;

	/// <summary>
	/// Values seen at the last repaint or state check, so work is done only when something has
	/// changed.
	/// </summary>
	private GameManager.GameTime prevGameTime;
	private GameManager.GameState prevGameState;
	private int prevGameTotal;
	/// <summary>
	/// Time.time at or after which the next poll may run.
	/// </summary>
	private float nextUpdateTime;

	// Use this for initialization
	void Start () {
		// A total of 1000 needs at least 250 combined counts in the fourth quarter, so with the
		// small counts of a normal game the first poll sees a change and paints both boards.
		prevGameTotal = 1000;
		// Zero lets the very first Update poll at once.
		nextUpdateTime = 0;
		// Because this starts as GameMenu, the visibility block first runs when the state leaves
		// GameMenu. Until then the screen copy keeps the visibility it has in the scene.
		prevGameState = GameManager.GameState.GameMenu;
		// Update reads teammate and opposition goals and behinds, gameTime, gameState and
		// minutesElapsedInQuarter from this manager.
		this.gameManager = GameObject.Find ("ball").GetComponent<GameManager>();
		this.number_textures = new Texture2D[]{Number_0, Number_1, Number_2, Number_3, Number_4, Number_5, Number_6, Number_7, Number_8, Number_9};
		// This lookup must happen before anything hides these parts. GameObject.Find returns only
		// active objects, and after the Pregame sweep hides them they can be reached again only
		// through these cached fields.
		this.ScoreboardTextPanel1 = GameObject.Find ("ScoreboardTextPanel1");
		this.ScoreboardTextPanel2 = GameObject.Find ("ScoreboardTextPanel2");
		this.ScoreboardTextPanel3 = GameObject.Find ("ScoreboardTextPanel3");
		this.ScoreboardTextPanel4 = GameObject.Find ("ScoreboardTextPanel4");
		this.Score_Home = GameObject.Find ("Score_Home");
		this.Score_Away = GameObject.Find ("Score_Away");
		this.Score_G = GameObject.Find ("Score_G");
		this.Score_B = GameObject.Find ("Score_B");
		this.Score_S = GameObject.Find ("Score_S");
		this.Score_Q1 = GameObject.Find ("Score_Q1");
		this.Score_Q2 = GameObject.Find ("Score_Q2");
		this.Score_Home_G1 = GameObject.Find ("Score_Home_G1");
		this.Score_Home_G2 = GameObject.Find ("Score_Home_G2");
		this.Score_Home_B1 = GameObject.Find ("Score_Home_B1");
		this.Score_Home_B2 = GameObject.Find ("Score_Home_B2");
		this.Score_Home_B2 = GameObject.Find ("Score_Home_B2");
		this.Score_Home_S1 = GameObject.Find ("Score_Home_S1");
		this.Score_Home_S2 = GameObject.Find ("Score_Home_S2");
		this.Score_Home_S3 = GameObject.Find ("Score_Home_S3");
		this.Score_Away_G1 = GameObject.Find ("Score_Away_G1");
		this.Score_Away_G2 = GameObject.Find ("Score_Away_G2");
		this.Score_Away_B1 = GameObject.Find ("Score_Away_B1");
		this.Score_Away_B2 = GameObject.Find ("Score_Away_B2");
		this.Score_Away_S1 = GameObject.Find ("Score_Away_S1");
		this.Score_Away_S2 = GameObject.Find ("Score_Away_S2");
		this.Score_Away_S3 = GameObject.Find ("Score_Away_S3");

		// Screen copy lookups, matching the Score_ set one for one.
		this.ScreenScore_Home = GameObject.Find ("ScreenScore_Home");
		this.ScreenScore_Away = GameObject.Find ("ScreenScore_Away");
		this.ScreenScore_G = GameObject.Find ("ScreenScore_G");
		this.ScreenScore_B = GameObject.Find ("ScreenScore_B");
		this.ScreenScore_S = GameObject.Find ("ScreenScore_S");
		this.ScreenScore_Q1 = GameObject.Find ("ScreenScore_Q1");
		this.ScreenScore_Q2 = GameObject.Find ("ScreenScore_Q2");
		this.ScreenScore_Home_G1 = GameObject.Find ("ScreenScore_Home_G1");
		this.ScreenScore_Home_G2 = GameObject.Find ("ScreenScore_Home_G2");
		this.ScreenScore_Home_B1 = GameObject.Find ("ScreenScore_Home_B1");
		this.ScreenScore_Home_B2 = GameObject.Find ("ScreenScore_Home_B2");
		this.ScreenScore_Home_S1 = GameObject.Find ("ScreenScore_Home_S1");
		this.ScreenScore_Home_S2 = GameObject.Find ("ScreenScore_Home_S2");
		this.ScreenScore_Home_S3 = GameObject.Find ("ScreenScore_Home_S3");
		this.ScreenScore_Away_G1 = GameObject.Find ("ScreenScore_Away_G1");
		this.ScreenScore_Away_G2 = GameObject.Find ("ScreenScore_Away_G2");
		this.ScreenScore_Away_B1 = GameObject.Find ("ScreenScore_Away_B1");
		this.ScreenScore_Away_B2 = GameObject.Find ("ScreenScore_Away_B2");
		this.ScreenScore_Away_S1 = GameObject.Find ("ScreenScore_Away_S1");
		this.ScreenScore_Away_S2 = GameObject.Find ("ScreenScore_Away_S2");
		this.ScreenScore_Away_S3 = GameObject.Find ("ScreenScore_Away_S3");

		this.ScreenScoreboardBackground = GameObject.Find ("ScreenScoreboardBackground");
		this.ScreenScoreboardClock = GameObject.Find ("ScreenScoreboardClock");
		this.ScreenScoreboardClockTime = GameObject.Find ("ScreenScoreboardClockTime");
		this.ScoreboardClockTime = GameObject.Find ("ScoreboardClockTime");


		// Paired with the seeded total above. Whether the first poll repaints depends on the
		// total, whatever the starting quarter is.
		this.prevGameTime = GameManager.GameTime.FirstQuarter;
	}
	
	// Update is called once per frame
	void Update () {
		// Time.time is scaled, so while Time.timeScale is zero no poll after the first one runs.
		if (this.nextUpdateTime < Time.time) {
			// The next poll is timed from now, not from the previous deadline, so a long frame
			// brings no burst of catch-up polls.
			this.nextUpdateTime = Time.time + 0.1f;

			// Any gameTime other than the first three quarters maps to 4, including the fourth
			// quarter and Pregame. Pregame never uses the value, but it still scales the total.
			int quarter = 4;
			if (this.gameManager.gameTime == GameManager.GameTime.FirstQuarter) {
				quarter = 1;
			} else if (this.gameManager.gameTime == GameManager.GameTime.SecondQuarter) {
				quarter = 2;
			} else if (this.gameManager.gameTime == GameManager.GameTime.ThirdQuarter) {
				quarter = 3;
			}

			// The quarter times all the counts (3 goals and 2 behinds in the second quarter give
			// 2 * 5 = 10); the digits redraw when it or the quarter changes.
			int gameTotal = quarter * (this.gameManager.teammateGoals + this.gameManager.teammateBehinds + this.gameManager.oppositionGoals + this.gameManager.oppositionBehinds);

			// Either change repaints both boards. A poll with neither change leaves every digit
			// cell as it is.
			if (gameTotal != prevGameTotal || this.gameManager.gameTime != prevGameTime) {
				prevGameTotal = gameTotal;
				prevGameTime = this.gameManager.gameTime;

				// Pregame is the pre-game layout: text panels 1 and 2, quarter 1, all counts zero.
				if (this.gameManager.gameTime == GameManager.GameTime.Pregame) {
					this.preGame = true;
					this.ScoreboardTextPanel1.SetActive(true);
					this.ScoreboardTextPanel2.SetActive(true);
					this.ScoreboardTextPanel3.SetActive(false);
					this.ScoreboardTextPanel4.SetActive(false);
					
					// The label cells get their textures here, before the tag sweep below hides
					// them, so they already show the right letters when the playing branch turns
					// them back on.
					this.Score_Home.GetComponent<Renderer>().material.mainTexture = this.Letter_HOME;
					this.ScreenScore_Home.GetComponent<Renderer>().material.mainTexture = this.Letter_HOME;
					this.Score_Away.GetComponent<Renderer>().material.mainTexture = this.Letter_AWAY;
					this.ScreenScore_Away.GetComponent<Renderer>().material.mainTexture = this.Letter_AWAY;
					this.Score_G.GetComponent<Renderer>().material.mainTexture = this.Letter_G;
					this.ScreenScore_G.GetComponent<Renderer>().material.mainTexture = this.Letter_G;
					this.Score_B.GetComponent<Renderer>().material.mainTexture = this.Letter_B;
					this.ScreenScore_B.GetComponent<Renderer>().material.mainTexture = this.Letter_B;
					this.Score_S.GetComponent<Renderer>().material.mainTexture = this.Letter_S;
					this.ScreenScore_S.GetComponent<Renderer>().material.mainTexture = this.Letter_S;
					this.Score_Q1.GetComponent<Renderer>().material.mainTexture = this.Letter_Q;
					this.ScreenScore_Q1.GetComponent<Renderer>().material.mainTexture = this.Letter_Q;
					this.Score_Q2.GetComponent<Renderer>().material.mainTexture = this.Number_1;
					this.ScreenScore_Q2.GetComponent<Renderer>().material.mainTexture = this.Number_1;
					
					// Tens and hundreds cells start hidden, so a side with fewer than ten goals or
					// behinds shows a single digit.
					this.Score_Home_G1.SetActive(false);
					this.Score_Home_G1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Home_G2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Home_B1.SetActive(false);
					this.Score_Home_B1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Home_B2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Home_S1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Home_S2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Home_S1.SetActive(false);
					this.Score_Home_S2.SetActive(false);
					this.Score_Home_S3.GetComponent<Renderer>().material.mainTexture = this.Number_0;

					this.ScreenScore_Home_G1.SetActive(false);
					this.ScreenScore_Home_G1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Home_G2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Home_B1.SetActive(false);
					this.ScreenScore_Home_B1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Home_B2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Home_S1.SetActive(false);
					this.ScreenScore_Home_S2.SetActive(false);
					this.ScreenScore_Home_S1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Home_S2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Home_S3.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					
					this.Score_Away_G1.SetActive(false);
					this.Score_Away_G2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Away_B1.SetActive(false);
					this.Score_Away_B2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.Score_Away_S1.SetActive(false);
					this.Score_Away_S2.SetActive(false);
					this.Score_Away_S3.GetComponent<Renderer>().material.mainTexture = this.Number_0;

					this.ScreenScore_Away_G1.SetActive(false);
					this.ScreenScore_Away_G1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Away_G2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Away_B1.SetActive(false);
					this.ScreenScore_Away_B1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Away_B2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Away_S1.SetActive(false);
					this.ScreenScore_Away_S2.SetActive(false);
					this.ScreenScore_Away_S1.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Away_S2.GetComponent<Renderer>().material.mainTexture = this.Number_0;
					this.ScreenScore_Away_S3.GetComponent<Renderer>().material.mainTexture = this.Number_0;

					// FindGameObjectsWithTag returns only active objects, so this sweep hides the
					// tagged parts that are still showing. After it, only the cached fields can
					// bring them back.
					GameObject[] scoreboardObjects = GameObject.FindGameObjectsWithTag("scoreboard");
					foreach (GameObject o in scoreboardObjects) {
						o.SetActive(false);
					}
					
					// The same sweep for the screen copy. Its labels and units cells come back
					// through the state check, and its digit cells through the playing branch.
					GameObject[] screenScoreboardObjects = GameObject.FindGameObjectsWithTag("screenScoreboard");
					foreach (GameObject o in screenScoreboardObjects) {
						o.SetActive(false);
					}
				}
				else {
					preGame = false;
					
					// While playing, only panel 4 is shown; panel 3 is hidden in both layouts.
					this.ScoreboardTextPanel1.SetActive(false);
					this.ScoreboardTextPanel2.SetActive(false);
					this.ScoreboardTextPanel3.SetActive(false);
					this.ScoreboardTextPanel4.SetActive(true);
					// quarter is 4 for every gameTime outside the first three quarters, so panel 4
					// shows the Menu label then and PLAY during quarters 1 to 3.
					if (quarter == 4) {
						this.ScoreboardTextPanel4.GetComponent<Renderer>().material.mainTexture = this.Letter_Menu;
					} else {
						this.ScoreboardTextPanel4.GetComponent<Renderer>().material.mainTexture = this.Letter_PLAY;
					}
					
					// Turns the first board's labels back on after the Pregame sweep hid them. The
					// screen copy's labels are switched only by the state check further down.
					this.Score_Q1.SetActive(true);
					this.Score_Q2.SetActive(true);
					// quarter is always 1 to 4 here, a valid digit index.
					this.Score_Q2.GetComponent<Renderer>().material.mainTexture = this.number_textures[quarter];
					this.ScreenScore_Q2.GetComponent<Renderer>().material.mainTexture = this.number_textures[quarter];
					this.Score_Away.SetActive(true);
					this.Score_Home.SetActive(true);
					this.Score_G.SetActive(true);
					this.Score_B.SetActive(true);
					this.Score_S.SetActive(true);
					
					// Each count is split into tens and units: 14 goals gives 1 and 4, and 7
					// behinds gives 0 and 7.
					int homeGoals1 = this.gameManager.teammateGoals/10;
					int homeGoals2 = this.gameManager.teammateGoals%10;
					int homeBehinds1 = this.gameManager.teammateBehinds/10;
					int homeBehinds2 = this.gameManager.teammateBehinds%10;
					// The score is goals times six plus behinds, split into three digits. 14 goals
					// and 7 behinds make 91, giving 0, 9 and 1. 17 goals and 10 behinds make 112,
					// giving 1, 1 and 2.
					int homeScore1 = (this.gameManager.teammateGoals*6 + this.gameManager.teammateBehinds)/100;
					int homeScore2 = ((this.gameManager.teammateGoals*6 + this.gameManager.teammateBehinds)/10)%10;
					int homeScore3 = (this.gameManager.teammateGoals*6 + this.gameManager.teammateBehinds)%10;
					
					// A zero tens digit is hidden, not drawn, so 7 goals reads as a single 7
					// rather than 07.
					if (homeGoals1 == 0) {
						this.Score_Home_G1.SetActive(false);
						this.ScreenScore_Home_G1.SetActive(false);
					} else {
						this.Score_Home_G1.SetActive(true);
						this.Score_Home_G1.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeGoals1];
						this.ScreenScore_Home_G1.SetActive(true);
						this.ScreenScore_Home_G1.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeGoals1];
					}
					// The units cell always shows a digit, so no goals reads 0. Only the first
					// board's units cell is turned on here; the screen one follows the state
					// check.
					this.Score_Home_G2.SetActive(true);
					this.Score_Home_G2.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeGoals2];
					this.ScreenScore_Home_G2.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeGoals2];
					
					if (homeBehinds1 == 0) {
						this.Score_Home_B1.SetActive(false);
						this.ScreenScore_Home_B1.SetActive(false);
					} else {
						this.Score_Home_B1.SetActive(true);
						this.Score_Home_B1.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeBehinds1];
						this.ScreenScore_Home_B1.SetActive(true);
						this.ScreenScore_Home_B1.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeBehinds1];
					}
					this.Score_Home_B2.SetActive(true);
					this.Score_Home_B2.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeBehinds2];
					this.ScreenScore_Home_B2.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeBehinds2];
					
					// The hundreds digit shows only for scores of 100 or more.
					if (homeScore1 == 0) {
						this.Score_Home_S1.SetActive(false);
						this.ScreenScore_Home_S1.SetActive(false);
					} else {
						this.Score_Home_S1.SetActive(true);
						this.Score_Home_S1.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeScore1];
						this.ScreenScore_Home_S1.SetActive(true);
						this.ScreenScore_Home_S1.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeScore1];
					}
					
					// The middle digit hides only when the hundreds digit is also zero. So 105
					// keeps its 0 and reads 105, while 9 drops both leading cells and reads 9.
					if (homeScore1 == 0 && homeScore2 == 0) {
						this.Score_Home_S2.SetActive(false);
						this.ScreenScore_Home_S2.SetActive(false);
					} else {
						this.Score_Home_S2.SetActive(true);
						this.Score_Home_S2.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeScore2];
						this.ScreenScore_Home_S2.SetActive(true);
						this.ScreenScore_Home_S2.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeScore2];
					}
					
					// The score's units cell is turned on for both boards, so a scoreless side
					// reads 0 on each.
					this.Score_Home_S3.SetActive(true);
					this.Score_Home_S3.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeScore3];
					this.ScreenScore_Home_S3.SetActive(true);
					this.ScreenScore_Home_S3.GetComponent<Renderer>().material.mainTexture = this.number_textures[homeScore3];
					
					// The away side repeats the home steps with the opposition counts and the Away
					// cells.
					int awayGoals1 = this.gameManager.oppositionGoals/10;
					int awayGoals2 = this.gameManager.oppositionGoals%10;
					int awayBehinds1 = this.gameManager.oppositionBehinds/10;
					int awayBehinds2 = this.gameManager.oppositionBehinds%10;
					// 6 goals and 8 behinds make 44, giving 0, 4 and 4, so only the last two score
					// cells show.
					int awayScore1 = (this.gameManager.oppositionGoals*6 + this.gameManager.oppositionBehinds)/100;
					int awayScore2 = ((this.gameManager.oppositionGoals*6 + this.gameManager.oppositionBehinds)/10)%10;
					int awayScore3 = (this.gameManager.oppositionGoals*6 + this.gameManager.oppositionBehinds)%10;
					
					if (awayGoals1 == 0) {
						this.Score_Away_G1.SetActive(false);
						this.ScreenScore_Away_G1.SetActive(false);
					} else {
						this.Score_Away_G1.SetActive(true);
						this.Score_Away_G1.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayGoals1];
						this.ScreenScore_Away_G1.SetActive(true);
						this.ScreenScore_Away_G1.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayGoals1];
					}
					this.Score_Away_G2.SetActive(true);
					this.Score_Away_G2.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayGoals2];
					this.ScreenScore_Away_G2.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayGoals2];
					
					if (awayBehinds1 == 0) {
						this.Score_Away_B1.SetActive(false);
						this.ScreenScore_Away_B1.SetActive(false);
					} else {
						this.Score_Away_B1.SetActive(true);
						this.Score_Away_B1.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayBehinds1];
						this.ScreenScore_Away_B1.SetActive(true);
						this.ScreenScore_Away_B1.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayBehinds1];
					}
					// As on the home side, only the first board's units cell for behinds is turned
					// on here.
					this.Score_Away_B2.SetActive(true);
					this.Score_Away_B2.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayBehinds2];
					this.ScreenScore_Away_B2.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayBehinds2];
					
					if (awayScore1 == 0) {
						this.Score_Away_S1.SetActive(false);
						this.ScreenScore_Away_S1.SetActive(false);
					} else {
						this.Score_Away_S1.SetActive(true);
						this.Score_Away_S1.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayScore1];
						this.ScreenScore_Away_S1.SetActive(true);
						this.ScreenScore_Away_S1.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayScore1];
					}
					
					if (awayScore1 == 0 && awayScore2 == 0) {
						this.Score_Away_S2.SetActive(false);
						this.ScreenScore_Away_S2.SetActive(false);
					} else {
						this.Score_Away_S2.SetActive(true);
						this.Score_Away_S2.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayScore2];
						this.ScreenScore_Away_S2.SetActive(true);
						this.ScreenScore_Away_S2.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayScore2];
					}
					
					// Both boards' units cells are turned on, matching the home side's score.
					this.Score_Away_S3.SetActive(true);
					this.ScreenScore_Away_S3.SetActive(true);
					this.Score_Away_S3.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayScore3];
					this.ScreenScore_Away_S3.GetComponent<Renderer>().material.mainTexture = this.number_textures[awayScore3];
				}
			}

			// This check is separate from the score repaint, so a change of state with no change
			// in score still updates visibility and the clock hands.
			if (this.prevGameState != this.gameManager.gameState) {
				// Only GameMenu hides the screen copy; any other state shows it.
				bool inMenu = this.gameManager.gameState == GameManager.GameState.GameMenu;
				this.prevGameState = this.gameManager.gameState;
				// Only labels and units cells are switched here. Tens and hundreds cells get their
				// visibility from the score repaint alone.
				this.ScreenScore_Q1.SetActive(!inMenu);
				this.ScreenScore_Q2.SetActive(!inMenu);
				this.ScreenScore_Away.SetActive(!inMenu);
				this.ScreenScore_Home.SetActive(!inMenu);
				this.ScreenScore_G.SetActive(!inMenu);
				this.ScreenScore_B.SetActive(!inMenu);
				this.ScreenScore_S.SetActive(!inMenu);
				this.ScreenScore_Home_G2.SetActive(!inMenu);
				this.ScreenScore_Home_B2.SetActive(!inMenu);
				this.ScreenScore_Home_S3.SetActive(!inMenu);
				this.ScreenScore_Away_G2.SetActive(!inMenu);
				this.ScreenScore_Away_B2.SetActive(!inMenu);
				this.ScreenScore_Away_S3.SetActive(!inMenu);

				// The screen clock's background, face and hand follow the same menu rule.
				this.ScreenScoreboardBackground.SetActive(!inMenu);
				this.ScreenScoreboardClock.SetActive(!inMenu);
				this.ScreenScoreboardClockTime.SetActive(!inMenu);

				// Each elapsed minute turns a hand 6 degrees about z, so 10 minutes gives -60. The
				// hands are set only when the game state changes, not on every poll.
				this.ScoreboardClockTime.transform.localEulerAngles = new Vector3(6, 0, -1 * gameManager.minutesElapsedInQuarter * 6);
				this.ScreenScoreboardClockTime.transform.localEulerAngles = new Vector3(0, -6, -1 * gameManager.minutesElapsedInQuarter * 6);
			}
		}
	}
}
