// The one stand-in world of this test process (the engine is one per process), started as the mod loader starts the mod.
using System;
using System.Linq;
using GorillaNetworking;
using GTAG_NotificationLib;
using Photon.Pun;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    public static readonly Host Host = new Host(false);
    /// <summary>What a notice sent while no camera let the HUD build threw, if anything.</summary>
    public static readonly Exception EarlyNotice;

    static World()
    {
        Host.Camera.name = "Camera";
        Frames(2);
        try { NotifiLib.SendNotification("Too early"); } catch (Exception e) { EarlyNotice = e; }
        Host.Camera.name = "Main Camera";
        Frames(60);
    }

    public static void Frames(int count) => Host.Run($"frames {count}");

    public static string Hud => Host.HudText();

    /// <summary>Empties the HUD, and lets a frame pass so that the next notice is not on the same moment as the last.</summary>
    public static void ClearHud()
    {
        NotifiLib.ClearAllNotifications();
        Frames(1);
    }

    /// <summary>The local player alone in a new room of that name, then the named remote players joining it.</summary>
    public static void EnterRoom(string room, params string[] remotes)
    {
        PhotonNetworkController.Instance.AttemptToJoinSpecificRoom(room);
        foreach (string remote in remotes)
            Host.Run($"join {remote}");
        Frames(1);
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Single();
}

/// <summary>Each test starts in the running world, one frame on.</summary>
public abstract class WorldTest
{
    protected WorldTest() => World.Frames(1);
}
