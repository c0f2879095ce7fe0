using System;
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
