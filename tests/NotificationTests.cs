using System;
using GTAG_NotificationLib;
using UnityEngine;
using Xunit;

public class NotificationTests : WorldTest
{
    [Fact]
    public void HudFollowsTheCameraAndShowsEachNoticeOnItsOwnLine()
    {
        World.ClearHud();
        GameObject follower = GameObject.Find("NOTIFICATIONLIB_HUD_OBJ").transform.parent.gameObject;
        World.Host.Camera.transform.position = new Vector3(2, 1.5f, -3);
        World.Frames(1);
        Assert.Equal(World.Host.Camera.transform.position, follower.transform.position);

        NotifiLib.SendNotification("First");
        World.Frames(1);
        NotifiLib.SendNotification("Second\n");
        Assert.Equal("First\nSecond\n", World.Hud);
    }

    [Fact]
    public void NoticeBeforeTheHudShowsNothingAndThrowsNothing()
    {
        Assert.Null(World.EarlyNotice);
        Assert.DoesNotContain("Too early", World.Hud);
    }

    [Fact]
    public void PlayersJoiningAndLeavingAreNamedOnceEach()
    {
        World.ClearHud();
        World.EnterRoom("NOTICES");
        World.Host.Run("join Ann");
        Assert.Equal("Ann joined the room\n", World.Hud);
        World.Frames(1);
        World.Host.Run("join Bob");
        World.Frames(1);
        World.Host.Run("leave Ann");
        Assert.Equal("Ann joined the room\nBob joined the room\nAnn left the room\n", World.Hud);
    }

    [Fact]
    public void OldestLineDropsEachTimeTheDecayTimePasses()
    {
        World.ClearHud();
        NotifiLib.SendNotification("Old");
        World.Frames(1);
        NotifiLib.SendNotification("New");
        // The counter may hold frames from an earlier notice, so wait for the first drop.
        for (int i = 0; i < 152 && World.Hud.Contains("Old"); i++)
            World.Frames(1);
        Assert.Equal("New\n", World.Hud);
        World.Frames(150);
        Assert.Equal("New\n", World.Hud);
        World.Frames(1);
        Assert.Equal("", World.Hud);
    }

    [Fact]
    public void ClearingDropsAllOrTheOldestLines()
    {
        World.ClearHud();
        foreach (string notice in new[] { "One", "Two", "Three" })
        {
            NotifiLib.SendNotification(notice);
            World.Frames(1);
        }
        NotifiLib.ClearPastNotifications(1);
        Assert.Equal("Two\nThree\n", World.Hud);
        NotifiLib.ClearPastNotifications(5);
        Assert.Equal("", World.Hud);

        NotifiLib.SendNotification("Four");
        NotifiLib.ClearAllNotifications();
        Assert.Equal("", World.Hud);
    }
}
