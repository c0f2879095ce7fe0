using System;
using System.Linq;
using System.Globalization;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A scene of example/ driven by its commands, with what it prints kept.</summary>
class Play
{
    readonly StringWriter printed = new StringWriter();
    public readonly Session session;
    public readonly GameManager gameManager;
    public readonly BallState ballState;

    public Play(string sceneName)
    {
        Console.SetOut(printed);
        session = new Session(sceneName);
        gameManager = GameObject.Find("ball").GetComponent<GameManager>();
        ballState = gameManager.GetComponent<BallState>();
    }

    public string output => printed.ToString();

    /// <summary>The main scene at the half forward's mark after GO, the first play of a new game.</summary>
    public static Play AtFirstMark()
    {
        Play play = new Play("main");
        play.Run("menu new", "wait 4", "tap PlayButtonCube", "wait 5");
        Assert.Equal(GameManager.GameState.MarkTaken, play.gameManager.gameState);
        return play;
    }

    /// <summary>Puts the loose ball in play just past the home goal line at x, 3 high.</summary>
    public void BallOverTheLineAt(float x)
    {
        gameManager.gameState = GameManager.GameState.BallInPlay;
        ballState.playerWithBallName = string.Empty;
        gameManager.ball.transform.parent = null;
        gameManager.ball.transform.position = new Vector3(x, 3, -0.5f);
    }

    /// <summary>Sends every player but the ball holder and those named far up the field.</summary>
    public void SendAwayAllBut(params string[] names)
    {
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("teammate").Concat(GameObject.FindGameObjectsWithTag("opposition")))
        {
            if (player.name != ballState.playerWithBallName && !names.Contains(player.name))
            {
                player.transform.position = new Vector3(player.transform.position.x, 0.01f, 140);
            }
        }
    }

    /// <summary>Runs frames until the condition holds, for at most the given time; whether it held.</summary>
    public bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds * Host.framesPerSecond; frame++)
        {
            if (condition())
            {
                return true;
            }
            session.Run("wait " + (1f / Host.framesPerSecond).ToString(CultureInfo.InvariantCulture));
        }
        return condition();
    }

    public void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            session.Run(command);
        }
    }

    public static string Point(float x, float z) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", x, z);

    /// <summary>The object of that name, active or not.</summary>
    public static GameObject Any(string name) => GameObject.scene.Find(o => o.name == name);

    public static T Find<T>(string name) => Any(name).GetComponent<T>();

    /// <summary>The name of the texture the object shows.</summary>
    public static string Shown(string name) => Find<Renderer>(name).material.mainTexture?.name;
}
