using Assets.Scripts.Movement;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds in code the two scenes that the scripts look up by name: what a scene file would hold,
    /// with the names, tags, colliders and inspector values the scripts read.
    /// </summary>
    public static class Scenes
    {
        static readonly Vector3 scoreboardCamera = new Vector3(126, 14, 161);

        /// <summary>The match: ball, both sides, goals, buttons, menu, scoreboard, crowd and umpires.</summary>
        public static void BuildMain()
        {
            Field();

            // Spawned players stand up to 5 further along x and z each play; the home players stand
            // clear of the away players in front of them, as the camera behind the goal sees them.
            Player("HalfForward", "teammate", new Vector3(50, 0.01f, 55));
            Player("teammate0", "teammate", new Vector3(28, 0.01f, 40));
            Player("teammate1", "teammate", new Vector3(66, 0.01f, 38));
            Player("teammate2", "teammate", new Vector3(48, 0.01f, 30));
            Player("HalfBack", "opposition", new Vector3(42, 0.01f, 47));
            Player("opposition0", "opposition", new Vector3(38, 0.01f, 34));
            Player("opposition1", "opposition", new Vector3(58, 0.01f, 30));
            Player("opposition2", "opposition", new Vector3(40, 0.01f, 22));
            Player("opposition3", "opposition", new Vector3(58, 0.01f, 16));

            Make("MainMenuCanvas", Vector3.zero).AddComponent<Canvas>().gameObject.AddComponent<MenuScript>();
            Scoreboard();

            Animated("CrowdHome", new Vector3(20, 0, 30), "teammatecrowd").AddComponent<AI_Crowd>();
            Animated("CrowdAway", new Vector3(85, 0, 30), "oppositioncrowd").AddComponent<AI_Crowd>();
            Animated("Umpire", new Vector3(45, 0, 60)).AddComponent<AI_Umpire>();
            GameObject goalUmpire = Animated("GoalUmpire", new Vector3(50, 0, -1));
            AI_GoalUmpire signals = goalUmpire.AddComponent<AI_GoalUmpire>();
            signals.rightArm = Arm("GoalUmpireRightArm", new Vector3(0.3f, 1.5f, 0), goalUmpire.transform);
            signals.leftArm = Arm("GoalUmpireLeftArm", new Vector3(-0.3f, 1.5f, 0), goalUmpire.transform);
            Make("BallTrail", new Vector3(50, 1, 40)).AddComponent<ballTrail>();
        }

        /// <summary>The contest test scene: testManager, the Kicker and three players a side.</summary>
        public static void BuildTest()
        {
            Field();
            Make("Kicker", new Vector3(55, 0, 62)).AddComponent<BallPass>();
            Player("teammate1", "teammate", new Vector3(53, 0.01f, 20));
            Player("teammate2", "teammate", new Vector3(62, 0.01f, 30));
            Player("teammate3", "teammate", new Vector3(42, 0.01f, 24));
            Player("opponent1", "opposition", new Vector3(51, 0.01f, 17));
            Player("opponent2", "opposition", new Vector3(45, 0.01f, 32));
            Player("opponent3", "opposition", new Vector3(66, 0.01f, 22));
            Make("TestManager", Vector3.zero).AddComponent<testManager>();
        }

        // The ball with the GameManager comes first, so that it starts before the scripts that read
        // its state; then the camera with the boards it carries, the ground, goals and buttons.
        static void Field()
        {
            GameObject ball = Make("ball", new Vector3(50, 0.1f, 55));
            GameManager gameManager = ball.AddComponent<GameManager>();
            ball.AddComponent<BallState>();
            ball.AddComponent<TrailRenderer>();
            ball.AddComponent<SphereCollider>().radius = 0.1f;

            GameObject camera = Make("Main Camera", scoreboardCamera);
            camera.tag = "MainCamera";
            camera.transform.rotation = Quaternion.Euler(0, 45, 0);
            gameManager.mainCam = camera.AddComponent<Camera>();
            GameObject instructionCube = Make("InstructionCube", Vector3.zero, camera.transform);
            // The board sits below and ahead of the cube, so that with the cube at the camera and
            // unturned it shows in front of the camera behind the goal, which looks down 45 degrees.
            GameObject goalText = Make("GoalText", new Vector3(0, -7, 7), instructionCube.transform);
            goalText.AddComponent<TextMesh>();
            goalText.AddComponent<BoxCollider>().size = new Vector3(5, 3, 0.2f);
            Make("CountdownText", new Vector3(0, 2, 10), camera.transform).AddComponent<TextMesh>();
            Make("Rigged Hand", new Vector3(0, 0, 3), camera.transform);

            // The ground's top lies under the ball's own collider when a kick sets it down at 0.01.
            Make("Terrain", new Vector3(50, -0.6f, 75)).AddComponent<BoxCollider>().size = new Vector3(300, 1, 400);
            GameObject teamGoal = Make("teamGoal", new Vector3(50, 0, 0));
            teamGoal.AddComponent<goalTrigger>();
            BoxCollider mouth = teamGoal.AddComponent<BoxCollider>();
            mouth.center = new Vector3(0, 5, 0);
            mouth.size = new Vector3(6, 10, 0.5f);
            Make("oppositionGoal", new Vector3(50, 0, 150));
            Make("PlayButtonCube", new Vector3(56, 0, 14)).AddComponent<BoxCollider>().size = new Vector3(4, 0.5f, 2);
            Make("InstructionButtonCube", new Vector3(44, 0, 14)).AddComponent<BoxCollider>().size = new Vector3(4, 0.5f, 2);
        }

        // A body, a disc at the feet, and arm chains whose hand sits three levels below the arm
        // bone. The hand reaches above the head and its box is wider than the body's, so that a
        // ball coming down on the player meets the hand first, and a kicked ball is past the hand
        // before it rises to it. The body reaches up to the hand, so that a ball held in the hand
        // and set down for a kick is already touching the body.
        static void Player(string name, string tag, Vector3 position)
        {
            GameObject player = Animated(name, position, tag);
            BoxCollider body = player.AddComponent<BoxCollider>();
            body.center = new Vector3(0, 1.35f, 0);
            body.size = new Vector3(0.6f, 2.7f, 0.6f);
            player.AddComponent<Rigidbody>();

            GameObject disc = Make("PlayerDisc", new Vector3(0, 0.05f, 0), player.transform);
            disc.tag = "playerDisc";
            disc.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.1f, 1.4f);
            disc.AddComponent<playerDisc>();

            Transform rightArm = Arm(name + "RightArm", new Vector3(0, 2.6f, 0), player.transform);
            GameObject hand = rightArm.GetChild(0).GetChild(0).GetChild(0).gameObject;
            hand.tag = "rightHand";
            hand.AddComponent<BoxCollider>().size = new Vector3(2, 0.8f, 2);
            Transform leftArm = Arm(name + "LeftArm", new Vector3(0, 2.6f, 0), player.transform);

            AflPlayer aflPlayer = player.AddComponent<AflPlayer>();
            aflPlayer.maxSpeed = 7;
            aflPlayer.rightHand = hand;
            aflPlayer.rightArm = rightArm;
            aflPlayer.leftArm = leftArm;
            aflPlayer.bumpingEnabled = tag == "opposition";
            player.AddComponent<BallPass>();
            player.AddComponent<playerCollision>();
            player.AddComponent<Animation_Contest>().ikActive = true;
            player.AddComponent<KickBehaviour>();
            player.AddComponent<LeadBehaviour>();
            player.AddComponent<DefensiveLeadBehaviour>();
            player.AddComponent<ContestBehaviour>();
            player.AddComponent<SetShotBehaviour>();
        }

        // An arm bone with two bones and the hand below it, all at the arm's point.
        static Transform Arm(string name, Vector3 localPosition, Transform parent)
        {
            Transform arm = Make(name, localPosition, parent).transform;
            Transform forearm = Make(name + "Forearm", Vector3.zero, arm).transform;
            Transform wrist = Make(name + "Wrist", Vector3.zero, forearm).transform;
            Make(name + "Hand", Vector3.zero, wrist);
            return arm;
        }

        // The stadium board in front of the scoreboard camera, its on-screen copy, and a blank
        // placeholder texture for each digit and letter. Tagged parts are hidden before the game.
        static void Scoreboard()
        {
            Vector3 board = scoreboardCamera + Quaternion.Euler(0, 45, 0) * Vector3.forward * 40;
            GameObject holder = Make("Scoreboard", board);
            ScoreboardScript script = holder.AddComponent<ScoreboardScript>();
            // The panels stand above and below the middle of the view, where the board of
            // instructions would hide them while it is up.
            float[] heights = { 9, 4, -4, -9 };
            for (int i = 1; i <= 4; i++)
            {
                GameObject panel = Make("ScoreboardTextPanel" + i, new Vector3(0, heights[i - 1], 0), holder.transform);
                panel.AddComponent<Renderer>();
                panel.AddComponent<BoxCollider>().size = new Vector3(4, 2, 4);
            }
            GameObject screen = Make("ScreenScoreboard", Vector3.zero);
            foreach (string part in new[] { "Home", "Away", "G", "B", "S", "Q1", "Q2", "Home_G1", "Home_G2", "Home_B1", "Home_B2", "Home_S1", "Home_S2", "Home_S3", "Away_G1", "Away_G2", "Away_B1", "Away_B2", "Away_S1", "Away_S2", "Away_S3" })
            {
                Make("Score_" + part, Vector3.zero, holder.transform, "scoreboard").AddComponent<Renderer>();
                Make("ScreenScore_" + part, Vector3.zero, screen.transform, "screenScoreboard").AddComponent<Renderer>();
            }
            Make("ScreenScoreboardBackground", Vector3.zero, screen.transform, "screenScoreboard");
            Make("ScreenScoreboardClock", Vector3.zero, screen.transform, "screenScoreboard");
            Make("ScreenScoreboardClockTime", Vector3.zero, screen.transform, "screenScoreboard");
            Make("ScoreboardClockTime", Vector3.zero, holder.transform);

            script.Number_0 = Blank("Number_0");
            script.Number_1 = Blank("Number_1");
            script.Number_2 = Blank("Number_2");
            script.Number_3 = Blank("Number_3");
            script.Number_4 = Blank("Number_4");
            script.Number_5 = Blank("Number_5");
            script.Number_6 = Blank("Number_6");
            script.Number_7 = Blank("Number_7");
            script.Number_8 = Blank("Number_8");
            script.Number_9 = Blank("Number_9");
            script.Letter_G = Blank("Letter_G");
            script.Letter_B = Blank("Letter_B");
            script.Letter_S = Blank("Letter_S");
            script.Letter_Q = Blank("Letter_Q");
            script.Letter_HOME = Blank("Letter_HOME");
            script.Letter_AWAY = Blank("Letter_AWAY");
            script.Letter_PLAY = Blank("Letter_PLAY");
            script.Letter_Menu = Blank("Letter_Menu");
        }

        static GameObject Animated(string name, Vector3 position, string tag = "Untagged")
        {
            GameObject figure = Make(name, position, null, tag);
            figure.AddComponent<Animator>();
            return figure;
        }

        static Texture2D Blank(string name)
        {
            Texture2D texture = new Texture2D(1, 1);
            texture.name = name;
            return texture;
        }

        static GameObject Make(string name, Vector3 localPosition, Transform parent = null, string tag = "Untagged")
        {
            GameObject made = new GameObject(name);
            made.tag = tag;
            made.transform.parent = parent;
            made.transform.localPosition = localPosition;
            return made;
        }
    }
}
