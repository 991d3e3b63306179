/*
 * Gives the player-left-room patch the same nickname, message and notification helpers, plus the
 * local player and whether this client is master client.
 */
using HarmonyLib;
using Photon.Pun;
using Photon.Realtime;
namespace ObveVex.Backend
{
	[HarmonyPatch(typeof(GorillaNot))]
	[HarmonyPatch("OnPlayerLeftRoom", MethodType.Normal)]
	internal class OnLeave : HarmonyPatch
	{
		public static Player getLocalPlayer() => PhotonNetwork.LocalPlayer;

		/// <summary>
		/// A null player throws here.
		/// </summary>
		public static string NickName(Player player) => player.NickName;

		public static string FormatPlayerMessage(string nickName, string verb, string ending) => nickName + verb + ending;

		public static void LogPlayerLeft(string message) => GTAG_NotificationLib.NotifiLib.SendNotification(message);

		/// <summary>
		/// Read afresh from Photon on every call, so the result follows any change of master
		/// client.
		/// </summary>
		public static bool isMasterClient() => PhotonNetwork.IsMasterClient;

		/// <summary>
		/// Runs after GorillaNot.OnPlayerLeftRoom and names the player who went.
		/// </summary>
		public static void Postfix(Player otherPlayer) => LogPlayerLeft(FormatPlayerMessage(NickName(otherPlayer), " left", " the room"));
	}
}
