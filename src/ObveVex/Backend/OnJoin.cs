/*
 * Supplies helpers for the patch on GorillaNot's player-entered-room handler: read a player's
 * nickname, build message text and show it as a notification.
 */
using HarmonyLib;
using Photon.Pun;
using Photon.Realtime;
namespace ObveVex.Backend
{
	[HarmonyPatch(typeof(GorillaNot))]
	[HarmonyPatch("OnPlayerEnteredRoom", MethodType.Normal)]
	internal class OnJoin : HarmonyPatch
	{
		public static string NickName(Player player) => player.NickName;

		/// <summary>
		/// Plain concatenation without separators, so ("A", "x", "B") gives "AxB".
		/// </summary>
		public static string FormatPlayerMessage(string nickName, string verb, string ending) => nickName + verb + ending;

		public static void LogPlayerJoin(string message) => GTAG_NotificationLib.NotifiLib.SendNotification(message);

		/// <summary>
		/// Runs after GorillaNot.OnPlayerEnteredRoom and names the player who came in.
		/// </summary>
		public static void Postfix(Player newPlayer) => LogPlayerJoin(FormatPlayerMessage(NickName(newPlayer), " joined", " the room"));
	}
}
