using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests : WorldTest
{
    static GameObject Slot(int index) => World.Host.Board.transform.GetChild(index).gameObject;

    static string[] Names => Enumerable.Range(0, 4).Select(i => Slot(i).activeSelf ? Slot(i).GetComponent<Text>().text : null).ToArray();

    static bool Speaker(int index) => Slot(index).transform.GetChild(1).gameObject.activeSelf;

    [Fact]
    public void SlotsMirrorTheRoomsPlayers()
    {
        PhotonNetwork.Disconnect();
        Assert.Equal(new string[4], Names);

        World.EnterRoom("BOARD", "Eve", "Finn");
        Assert.Equal(new[] { "LOCALPLAYER", "EVE", "FINN", null }, Names);
        Material skin = World.Find<GorillaGameManager>().FindPlayerVRRig(PhotonNetwork.PlayerList[1]).mainSkin.material;
        RawImage portrait = Slot(1).transform.GetChild(0).GetComponent<RawImage>();
        Assert.Same(skin.mainTexture, portrait.texture);
        Assert.Equal(skin.color, portrait.color);

        PhotonNetwork.Disconnect();
        Assert.Equal(new string[4], Names);
    }

    [Fact]
    public void PlayerWhoseRigComesAfterEnteringGetsTheSlotAndThenThePortraitOnTheTimer()
    {
        World.EnterRoom("LATE", "Lou");
        Assert.Equal(new[] { "LOCALPLAYER", "LOU", null, null }, Names);
        World.Frames(50);
        Texture skin = World.Find<GorillaGameManager>().FindPlayerVRRig(PhotonNetwork.PlayerList[1]).mainSkin.material.mainTexture;
        Assert.Same(skin, Slot(1).transform.GetChild(0).GetComponent<RawImage>().texture);
    }

    [Fact]
    public void PlayerLeavingRefillsTheSlotsAndHidesTheLast()
    {
        World.EnterRoom("REFILL", "Gil", "Hal", "Ivy");
        Assert.Equal(new[] { "LOCALPLAYER", "GIL", "HAL", "IVY" }, Names);
        World.Host.Run("leave Gil");
        Assert.Equal(new[] { "LOCALPLAYER", "HAL", "IVY", null }, Names);
    }

    [Fact]
    public void SpeakerSignFollowsThatPlayersLineOnTheTimer()
    {
        World.EnterRoom("VOICE", "Jo", "Kit");
        World.Host.Run("talk Kit");
        World.Frames(50);
        Assert.False(Speaker(0));
        Assert.False(Speaker(1));
        Assert.True(Speaker(2));
        World.Host.Run("quiet Kit");
        World.Frames(50);
        Assert.False(Speaker(2));
    }
}
