// Stand-in for the game's own types (the tagger, rigs, anti-cheat, game manager, scoreboard, network controller and locomotion) that the mod reads, calls and patches.
using System.Linq;
using System.Runtime.CompilerServices;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class GorillaTagger : MonoBehaviour
{
    public static GorillaTagger Instance { get; private set; }
    public VRRig offlineVRRig;
    public float tagHapticStrength = 1f;
    public Transform leftHandTransform, rightHandTransform;
    /// <summary>The last controller pulse, for the host to show.</summary>
    public (bool forLeftController, float amplitude, float duration)? lastPulse;

    private void Awake() => Instance = this;

    public void StartVibration(bool forLeftController, float amplitude, float duration) => lastPulse = (forLeftController, amplitude, duration);
}

public class VRRig : MonoBehaviour
{
    public SkinnedMeshRenderer mainSkin;
    /// <summary>The player this rig shows.</summary>
    public Player owner;
    /// <summary>The last hand tap played, for the host to show.</summary>
    public (int soundIndex, bool isLeftHand, float volume)? lastTap;

    public void PlayHandTapLocal(int soundIndex, bool isLeftHand, float tapVolume) => lastTap = (soundIndex, isLeftHand, tapVolume);
}

public class GorillaNot : MonoBehaviourPunCallbacks
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnPlayerEnteredRoom(Player newPlayer) => base.OnPlayerEnteredRoom(newPlayer);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnPlayerLeftRoom(Player otherPlayer) => base.OnPlayerLeftRoom(otherPlayer);
}

public class GorillaGameManager : MonoBehaviour
{
    public static GorillaGameManager instance;

    private void Awake() => instance = this;

    public VRRig FindPlayerVRRig(Player player) => FindObjectsOfType<VRRig>().FirstOrDefault(rig => rig.owner == player);
}

public class GorillaPlayerScoreboardLine : MonoBehaviour
{
    public Player linePlayer;
    public SpriteRenderer speakerIcon;
}

namespace GorillaNetworking
{
    public class PhotonNetworkController : MonoBehaviour
    {
        public static PhotonNetworkController Instance { get; private set; }

        private void Awake() => Instance = this;

        /// <summary>Joins the named room, or makes it; an empty name joins nothing, as Photon refuses it.</summary>
        public void AttemptToJoinSpecificRoom(string roomName)
        {
            if (!string.IsNullOrEmpty(roomName))
                PhotonServer.Join(PhotonNetwork.LocalPlayer, PhotonServer.NamedRoom(roomName));
        }
    }
}

namespace GorillaLocomotion
{
    public class Player : MonoBehaviour
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FixedUpdate() { }
    }
}
