/*
 * Draws an immediate-mode panel, shown or hidden with the R key. Its Room tab joins a typed room
 * name through the game's network controller, joins a random Photon room or disconnects. Its
 * ModChecker tab lists each player in the room with the value of their "mods" custom property and
 * their user ID. The Room and ModChecker flags work as exclusive tabs set by the two top buttons,
 * and OnGUI reads them on every GUI call. The static one-line helpers wrap the same Photon, GUI
 * and input calls, or read instance fields for callers outside the class.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BepInEx;
using HarmonyLib;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using GTAG_NotificationLib;
using Player = Photon.Realtime.Player;

[BepInPlugin("com.example.myplugin", "My Plugin", "1.0.0")]

public class MyPlugin : BaseUnityPlugin
{
    /// <summary>
    /// Flipped by R in OnGUI; while it is false no part of the panel is drawn.
    /// </summary>
    private bool showGUI = false;
    public string BlankString;
    /// <summary>
    /// Button captions for disconnect and join. They are public and not assigned in this class, so
    /// OnGUI falls back to an empty caption when they are null.
    /// </summary>
    public string DisconnectString;
    public static GameObject what;
    public string JoinRoom2;
    /// <summary>
    /// Bound to the room-name text area and passed unchanged to AttemptToJoinSpecificRoom.
    /// </summary>
    public string RoomToJoin;
    /// <summary>
    /// Room and ModChecker are exclusive tabs: each top button sets one and clears the other. Both
    /// start false, so neither tab shows until a button is clicked.
    /// </summary>
    private bool Room;
    private bool ModChecker;
    private float Boardslectcooldown;
    private bool yes;
    private GameObject pointer;

    public static string ConcatStrings(string[] parts)
    {
        return string.Concat(parts);
    }

    public static void DrawLabel(string text, GUILayoutOption[] options)
    {
        GUILayout.Label(text, options);
    }

    public static void AddSpace(float pixels)
    {
        GUILayout.Space(pixels);
    }

    public static string GetRoomToJoin(MyPlugin plugin)
    {
        return plugin.RoomToJoin;
    }

    public static string GetNickName(Player player)
    {
        return player.NickName;
    }

    /// <summary>
    /// Photon's Hashtable indexer gives null for a missing key instead of throwing. The ModChecker
    /// loop relies on this in its null test.
    /// </summary>
    public static object GetHashtableValue(Hashtable table, object key)
    {
        return table[key];
    }

    public static void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public static Player[] GetPlayerList()
    {
        return PhotonNetwork.PlayerList;
    }

    public static IInputSystem GetInput()
    {
        return UnityInput.Current;
    }

    public static string GetPlayerName(Player player)
    {
        return player.NickName;
    }

    public static bool IsRoomOpen(MyPlugin plugin)
    {
        return plugin.Room;
    }

    public static bool JoinRandomRoom()
    {
        return PhotonNetwork.JoinRandomRoom();
    }

    public static Player[] GetPlayers()
    {
        return PhotonNetwork.PlayerList;
    }

    public static bool IsGUIShown(MyPlugin plugin)
    {
        return plugin.showGUI;
    }

    public static string GetUserId(Player player)
    {
        return player.UserId;
    }

    public static Player[] GetAllPlayers()
    {
        return PhotonNetwork.PlayerList;
    }

    public static void SendNotification(string message)
    {
        GTAG_NotificationLib.NotifiLib.SendNotification(message);
    }

    /// <summary>
    /// Boxes the Rect into an object, so callers must cast the result back to Rect before use.
    /// </summary>
    public static object CreateRect(float x, float y, float width, float height)
    {
        return new Rect(x, y, width, height);
    }

    public static object CreateRectObject(float x, float y, float width, float height)
    {
        return new Rect(x, y, width, height);
    }
    
    private void Update()
    {
        Boardslectcooldown += Time.deltaTime;
    }

    public static void JoinSpecificRoom(GorillaNetworking.PhotonNetworkController controller, string roomName)
    {
        controller.AttemptToJoinSpecificRoom(roomName);
    }

    public static bool DrawButton(Rect position, string text)
    {
        return GUI.Button(position, text);
    }

    public static Rect DrawWindow(int id, Rect clientRect, GUI.WindowFunction func, string text)
    {
        return GUI.Window(id, clientRect, func, text);
    }

    public static Player[] GetPlayerListSnapshot()
    {
        return PhotonNetwork.PlayerList;
    }

    public static Player[] GetCurrentPlayers()
    {
        return PhotonNetwork.PlayerList;
    }

    public static string ConcatFour(string first, string second, string third, string fourth)
    {
        return first + second + third + fourth;
    }
    
    public static object MakeRect(float x, float y, float width, float height)
    {
        return new Rect(x, y, width, height);
    }

    public static void DragWindow()
    {
        GUI.DragWindow();
    }

    public static bool IsModCheckerOpen(MyPlugin plugin)
    {
        return plugin.ModChecker;
    }

    public static bool IsGUIVisible(MyPlugin plugin)
    {
        return plugin.showGUI;
    }

    public static Hashtable GetCustomProperties(Player player)
    {
        return player.CustomProperties;
    }

    public static string GetPlayerUserId(Player player)
    {
        return player.UserId;
    }

    public static string DrawTextArea(Rect position, string text)
    {
        return GUI.TextArea(position, text);
    }

    public static object GetProperty(Hashtable table, object key)
    {
        return table[key];
    }

    public static GorillaNetworking.PhotonNetworkController GetNetworkController()
    {
        return GorillaNetworking.PhotonNetworkController.Instance;
    }

    public static string GetDisconnectString(MyPlugin plugin)
    {
        return plugin.DisconnectString;
    }

    public static string GetJoinRoomString(MyPlugin plugin)
    {
        return plugin.JoinRoom2;
    }

    public static bool IsKeyDown(IInputSystem input, KeyCode key)
    {
        return input.GetKeyDown(key);
    }

    public static Hashtable GetPlayerProperties(Player player)
    {
        return player.CustomProperties;
    }

    /// <summary>
    /// Throws NullReferenceException when value is null. OnGUI calls ToString only after it has
    /// checked for null.
    /// </summary>
    public static string ToText(object value)
    {
        return value.ToString();
    }

    /// <summary>
    /// Array.Empty hands back one shared cached empty array, so no call allocates.
    /// </summary>
    public static GUILayoutOption[] NoLayoutOptions()
    {
        return Array.Empty<GUILayoutOption>();
    }
    
    /// <summary>
    /// Immediate-mode GUI keeps no widgets between calls, so every control below is rebuilt from
    /// the current field values each time. OnGUI runs for several events in a frame, so the key is
    /// checked only on the frame's one Repaint; it comes first so a toggle applies within that call.
    /// </summary>
    void OnGUI()
    {
        IInputSystem input = UnityInput.Current;
        if (input.GetKeyDown(KeyCode.R) && Event.current.type == EventType.Repaint)
        {
            showGUI = !showGUI;
        }

        if (showGUI)
        {
            GUI.Box(new Rect(10, 10, 200, 90), $"| Dorvevik's Gorilla Tag Template | {PluginInfo.Version}");

            // GUI.Button is true only on the event where the click completes, so each branch runs
            // once per click.
            if (GUI.Button(new Rect(20, 20, 200, 20), "Room"))
            {
                Room = true;
                ModChecker = false;
            }

            if (GUI.Button(new Rect(230, 20, 200, 20), "ModChecker"))
            {
                Room = false;
                ModChecker = true;
            }

            if (Room)
            {
                // TextArea returns the edited text, and assigning it back is what keeps typed
                // characters from one call to the next.
                RoomToJoin = GUI.TextArea(new Rect(20, 50, 120, 20), RoomToJoin);

                if (GUI.Button(new Rect(20, 80, 120, 20), JoinRoom2 ?? ""))
                {
                    // The typed name is passed on as it is, with no trimming and no empty check.
                    GorillaNetworking.PhotonNetworkController.Instance.AttemptToJoinSpecificRoom(RoomToJoin);
                }

                if (GUI.Button(new Rect(20, 110, 120, 20), "Join Random Room"))
                {
                    // The result of matchmaking arrives later through Photon callbacks, not at
                    // this call.
                    PhotonNetwork.JoinRandomRoom();
                }

                if (GUI.Button(new Rect(20, 140, 120, 20), DisconnectString ?? ""))
                {
                    PhotonNetwork.Disconnect();
                }
            }

            // This button sits outside the Room block, so it shows whenever the panel is open. It
            // disconnects from Photon first and then posts a notification.
            if (GUI.Button(new Rect(230, 50, 120, 20), "AntiReport"))
            {
                PhotonNetwork.Disconnect();
                GTAG_NotificationLib.NotifiLib.SendNotification("AntiReport Has Been Enabled.");
            }

            if (ModChecker)
            {
                // GUILayout places rows from the top-left of the screen, and this space pushes the
                // list below the first button row.
                GUILayout.Space(40);

                // Outside a room PlayerList is empty, so no rows are drawn.
                for (int i = 0; i < PhotonNetwork.PlayerList.Length; i++)
                {
                    // A null value means the player has no "mods" property and gets "MODS: NONE".
                    // Example: a player Alpha with mods "x,y" and user ID 123 shows as NAME:Alpha
                    // > MODS: x,y > USERID: 123.
                    if (PhotonNetwork.PlayerList[i].CustomProperties["mods"] != null)
                    {
                        GUILayout.Label($"NAME:{PhotonNetwork.PlayerList[i].NickName} > MODS: {PhotonNetwork.PlayerList[i].CustomProperties["mods"].ToString()} > USERID: {PhotonNetwork.PlayerList[i].UserId}");
                    }
                    else
                    {
                        GUILayout.Label($"NAME: {PhotonNetwork.PlayerList[i].NickName} > MODS: NONE  USERID: {PhotonNetwork.PlayerList[i].UserId}");
                    }
                }
            }

            GUI.DragWindow();
        }
    }
}
