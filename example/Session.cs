/*
 * Builds the chosen scene, then turns each typed command into mouse input and frames: every press,
 * hold and release calls Host.SetMouse and runs one Frame, and Frame prints whatever changed since
 * the frame before. The last game state, banner text and board text are kept between frames, so
 * each change prints once, on the frame it first shows. Run reports bad input without ending the
 * loop, and returns false once Host.quit is set.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// One scene and the commands typed for it. Runs the engine's frames, turns commands into mouse
    /// input, and prints every change of the game state, of the banner and of the board of
    /// instructions.
    /// </summary>
    public class Session
    {
        public const string help = "Commands: menu new|exit|multi, tap NAME, tap X Z, drag NAME X Z [X Z ...], swipe DX DY, wait SECONDS, show";

        readonly GameManager gameManager;
        readonly GameObject countdownText;
        readonly TextMesh banner;
        readonly GameObject goalText;
        readonly TextMesh board;
        GameManager.GameState lastState;
        string lastBanner;
        /// <summary>
        /// Starts empty because Frame treats a hidden board as empty text, so a board hidden at the
        /// start prints nothing; a board already up prints on the first frame.
        /// </summary>
        string lastBoard = string.Empty;

        public Session(string sceneName)
        {
            Host.Reset();
            if (sceneName == "main")
            {
                Scenes.BuildMain();
            }
            else if (sceneName == "test")
            {
                Scenes.BuildTest();
            }
            else
            {
                throw new ArgumentException("The scenes are main and test, not " + sceneName);
            }
            // Scenes.Field makes ball, CountdownText and GoalText in both scenes, so these finds
            // succeed in either one.
            gameManager = GameObject.Find("ball").GetComponent<GameManager>();
            countdownText = GameObject.Find("CountdownText");
            banner = countdownText.GetComponent<TextMesh>();
            goalText = GameObject.Find("GoalText");
            board = goalText.GetComponent<TextMesh>();
            // State and banner are recorded before the first frame, so the constructor's frame
            // prints only what that frame itself changes.
            lastState = gameManager.gameState;
            lastBanner = banner.text;
            Frame();
        }

        /// <summary>Runs one command; false once the game has quit.</summary>
        public bool Run(string line)
        {
            // Empty entries are dropped, so extra spaces are harmless and a blank line runs
            // nothing.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return !Host.quit;
            }
            try
            {
                switch (words[0])
                {
                    case "menu":
                        Menu(words[1]);
                        break;
                    case "tap":
                        // Exactly three words mean a field point, so "tap 50 40" taps the ground
                        // at x 50, z 40; any other count takes words[1] as a name, and a bare
                        // "tap" throws IndexOutOfRangeException, which the catch below reports.
                        Vector3 point = words.Length == 3 ? FieldPoint(words, 1) : ObjectPoint(words[1]);
                        Press(point);
                        Release(point);
                        break;
                    case "drag":
                        // Every number is read before the button goes down, so a bad drag leaves it up.
                        if (words.Length < 4 || words.Length % 2 != 0)
                        {
                            throw new ArgumentException("A drag takes a name and X Z pairs.");
                        }
                        // Each number is parsed only so that a FormatException comes before Press.
                        Array.ForEach(words[2..], word => Number(word));
                        Press(ObjectPoint(words[1]));
                        // For "drag HalfForward 50 60 52 70" this holds at (50, 60), then at (52,
                        // 70), and Release then lets go at (52, 70) again.
                        for (int i = 2; i + 1 < words.Length; i += 2)
                        {
                            Hold(FieldPoint(words, i));
                        }
                        Release(FieldPoint(words, words.Length - 2));
                        break;
                    case "swipe":
                        // "swipe 0 200" holds at 40, 80, 120, 160 and 200 pixels above the centre,
                        // then releases at 200.
                        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                        Vector3 swipe = new Vector3(Number(words[1]), Number(words[2]), 0);
                        Press(centre);
                        for (int step = 1; step <= 5; step++)
                        {
                            Hold(centre + swipe * (step / 5f));
                        }
                        Release(centre + swipe);
                        break;
                    case "wait":
                        // At N frames per second, "wait 1.5" runs Math.Round(1.5 × N) frames; a
                        // negative or tiny wait runs none, and the loop stops early once the game
                        // quits.
                        for (int frames = (int)Math.Round(Number(words[1]) * Host.framesPerSecond); frames > 0 && !Host.quit; frames--)
                        {
                            Frame();
                        }
                        break;
                    case "show":
                        Show();
                        break;
                    default:
                        Console.WriteLine("Unknown command. " + help);
                        break;
                }
            }
            catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is ArgumentException)
            {
                // Only these three exception types are reported here; any other ends the program.
                Console.WriteLine(exception.Message + " " + help);
            }
            return !Host.quit;
        }

        // Calls the menu buttons' handlers as the UI does, within a frame.
        void Menu(string button)
        {
            GameObject canvas = GameObject.Find("MainMenuCanvas");
            MenuScript menu = canvas == null ? null : canvas.GetComponent<MenuScript>();
            // The test scene has no MainMenuCanvas, so Find returns null there; this check covers
            // that and a canvas without MenuScript.
            if (menu == null)
            {
                throw new ArgumentException("This scene has no menu.");
            }
            if (button == "new")
            {
                menu.onNewGameClick();
            }
            else if (button == "exit")
            {
                menu.onExitClick();
            }
            else if (button == "multi")
            {
                menu.onNewMultiGameClick();
            }
            else
            {
                throw new ArgumentException("The menu's buttons are new, exit and multi.");
            }
            // The frame after the click lets its effects print straight away.
            Frame();
        }

        void Press(Vector3 screenPoint)
        {
            Host.SetMouse(screenPoint, true);
            Frame();
        }

        /// <summary>
        /// A hold is a press at the new point; the button stays down from one frame to the next.
        /// </summary>
        void Hold(Vector3 screenPoint) => Press(screenPoint);

        void Release(Vector3 screenPoint)
        {
            Host.SetMouse(screenPoint, false);
            Frame();
        }

        /// <summary>
        /// Maps the ground point at height 0 through Camera.main, which finds the camera Field tags
        /// MainCamera.
        /// </summary>
        static Vector3 FieldPoint(string[] words, int index) =>
            Camera.main.WorldToScreenPoint(new Vector3(Number(words[index]), 0, Number(words[index + 1])));

        static Vector3 ObjectPoint(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                throw new ArgumentException("No active object is named " + name + ".");
            }
            // Uses the object's pivot; for a player that is the point at his feet.
            return Camera.main.WorldToScreenPoint(target.transform.position);
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same on every machine.
        /// </summary>
        static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        void Frame()
        {
            Host.RunFrame();
            if (gameManager.gameState != lastState)
            {
                Console.WriteLine("state " + lastState + " -> " + gameManager.gameState);
                lastState = gameManager.gameState;
            }
            if (banner.text != lastBanner)
            {
                lastBanner = banner.text;
                Console.WriteLine("banner " + Escaped(lastBanner));
            }
            // A deactivated board counts as empty, so hiding it prints a bare "board".
            string boardShown = goalText.activeInHierarchy ? board.text : string.Empty;
            if (boardShown != lastBoard)
            {
                lastBoard = boardShown;
                Console.WriteLine(lastBoard == string.Empty ? "board" : "board " + Escaped(lastBoard));
            }
        }

        /// <summary>
        /// Escaping newlines keeps each printed change on one line.
        /// </summary>
        static string Escaped(string text) => text.Replace("\n", "\\n");

        void Show()
        {
            BallState ballState = gameManager.ball.GetComponent<BallState>();
            // An empty holder name prints as "-".
            string holder = ballState.playerWithBallName == string.Empty ? "-" : ballState.playerWithBallName;
            string shown = countdownText.activeInHierarchy ? Escaped(banner.text) : string.Empty;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "t={0:F2} state={1} time={2} minutes={3} holder={4} ball={5} score={6}.{7}-{8}.{9} banner={10} scoreboard={11}",
                Time.time, gameManager.gameState, gameManager.gameTime, gameManager.minutesPlayedInQuarter, holder,
                gameManager.ball.transform.position, gameManager.teammateGoals, gameManager.teammateBehinds,
                gameManager.oppositionGoals, gameManager.oppositionBehinds, shown, Scoreboard()));
        }

        // What the camera shows of the board: the on-screen copy while it is up, else the stadium
        // board; its letters and digits read from their textures' names, hidden ones left out.
        static string Scoreboard()
        {
            // Find sees only active objects, so the on-screen copy is read while its background is
            // active, else the stadium board.
            string prefix = GameObject.Find("ScreenScoreboardBackground") != null ? "ScreenScore_" : "Score_";
            // Hidden parts are left out because Find returns null for them; each texture name
            // loses its prefix, so Number_7 gives "7" and Letter_G gives "G".
            string Drawn(params string[] parts) => string.Concat(parts.Select(part => GameObject.Find(prefix + part)).Where(shown => shown != null)
                .Select(shown => shown.GetComponent<Renderer>().material.mainTexture.name.Replace("Number_", "").Replace("Letter_", "")));
            string Side(string side) => Drawn(side + "_G1", side + "_G2") + "." + Drawn(side + "_B1", side + "_B2") + "." + Drawn(side + "_S1", side + "_S2", side + "_S3");
            // Reads as the quarter, then goals.behinds.score for home, a dash, and the same for
            // away, for example "Q2 3.4.22-1.2.8".
            return Drawn("Q1", "Q2") + " " + Side("Home") + "-" + Side("Away");
        }
    }
}
