using System;
using System.IO;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and server, builds its objects with the start's Scenes helpers, and reads
// what the scripts log.
public abstract class Scene
{
    protected readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Engine.Reset();
        PhotonServer.Reset();
        Console.SetOut(log);
    }

    // A [SerializeField] private field, as the scene file sets it.
    protected static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    // A Player-tagged object with a solid box and nothing else.
    protected static GameObject PlayerBox(float x)
    {
        GameObject player = Scenes.Make("Player", x, 0, "Player");
        Scenes.Box(player, false);
        return player;
    }

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
}
