using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class PanelTests : WorldTest
{
    static MyPlugin Panel()
    {
        MyPlugin panel = World.Find<MyPlugin>();
        if (!MyPlugin.IsGUIShown(panel))
            World.Host.Run("key R");
        return panel;
    }

    static string Drawn => string.Join("\n", Engine.Drawn);

    [Fact]
    public void EachPressOfRTogglesThePanelOnce()
    {
        MyPlugin panel = World.Find<MyPlugin>();
        bool shown = MyPlugin.IsGUIShown(panel);
        World.Host.Run("key R");
        Assert.NotEqual(shown, MyPlugin.IsGUIShown(panel));
        World.Host.Run("key R");
        Assert.Equal(shown, MyPlugin.IsGUIShown(panel));
    }

    [Fact]
    public void RoomTabJoinsTheTypedRoomARandomRoomAndDisconnects()
    {
        PhotonNetwork.Disconnect();
        Panel();
        Assert.Contains("| 1.0.0", Drawn);
        World.Host.Run("click 25 25");
        World.Host.Run("type CAVE1 25 55");
        World.Host.Run("click 25 85");
        Assert.Equal("CAVE1", PhotonNetwork.CurrentRoom.Name);

        World.Host.Run("click 25 145");
        Assert.False(PhotonNetwork.InRoom);
        World.Host.Run("click 25 115");
        Assert.True(PhotonNetwork.InRoom);

        World.Host.Run("key R");
        Assert.Empty(Engine.Drawn);
    }

    [Fact]
    public void JoinWithNoTypedNameJoinsNoRoom()
    {
        PhotonNetwork.Disconnect();
        Panel().RoomToJoin = null;
        int errors = Engine.Errors.Count;
        World.Host.Run("click 25 25");
        World.Host.Run("click 25 85");
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal(errors, Engine.Errors.Count);
    }

    [Fact]
    public void AntiReportLeavesTheRoomAndSaysSo()
    {
        World.ClearHud();
        World.EnterRoom("REPORTED");
        Panel();
        World.Host.Run("click 235 55");
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal("AntiReport Has Been Enabled.\n", World.Hud);
    }

    [Fact]
    public void ModCheckerTabListsEachPlayersModsAndUserId()
    {
        PhotonNetwork.Disconnect();
        Panel();
        World.Host.Run("click 235 25");
        Assert.DoesNotContain("Label", Drawn);

        World.EnterRoom("CHECKED", "Cid fly,speed", "Dee");
        World.Frames(1);
        string[] rows = Engine.Drawn.Where(c => c.StartsWith("Label")).ToArray();
        Assert.Contains("Label NAME:Cid > MODS: fly,speed > USERID: USER", rows[1]);
        Assert.Contains("Label NAME: Dee > MODS: NONE  USERID: USER", rows[2]);
        Assert.DoesNotContain("TextArea", Drawn);
    }
}
