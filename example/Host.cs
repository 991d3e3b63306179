// The short host: builds the game's scene in the stand-in engine, starts the mod as the mod loader does (or, with --inject, as an injector does) and feeds it one input a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BepInEx;
using GorillaNetworking;
using ObveVex;
using ObveVex.Backend;
using ObveVex.UI;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in its constructor, then maps each text command to engine calls through
/// Run; every output it returns ends in a newline, or is empty.
/// </summary>
public class Host
{
    /// <summary>
    /// Printed after the echo of any line that Run cannot match, so it lists every form Run
    /// accepts.
    /// </summary>
    public const string Commands = "frames N | key K | click X Y | type TEXT X Y | join NAME [MODS] | leave NAME | talk NAME | quiet NAME | touch left|right|laser BUTTON | screen";
    public readonly GameObject Camera, Board, Laser;
    public readonly GorillaTagger Tagger;
    /// <summary>
    /// Keyed by nickname. Join refuses a name already here and leave removes it, so each name has
    /// at most one live rig and scoreboard line.
    /// </summary>
    private readonly Dictionary<string, (Player player, VRRig rig, GorillaPlayerScoreboardLine line)> remotes = new Dictionary<string, (Player, VRRig, GorillaPlayerScoreboardLine)>();
    /// <summary>
    /// Join picks a colour by the number of remotes before the new one is added, modulo five: the
    /// first join gets red and the sixth wraps back to red.
    /// </summary>
    private static readonly Color[] skinColors = { Color.red, Color.green, Color.blue, new Color(1, 1, 0), new Color(1, 0, 1) };

    public static void Main(string[] args)
    {
        // "--inject" anywhere among the arguments picks the injector start; otherwise the mod
        // starts the way BepInEx does.
        Host host = new Host(args.Contains("--inject"));
        // Reads until end of input, where ReadLine gives null. Write adds no newline because Run's
        // output carries its own, and a blank line prints nothing.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.Write(host.Run(line));
    }

    public Host(bool inject)
    {
        Engine.LoadShader("GorillaTag/UberShader");
        Camera = new GameObject("Main Camera");
        Camera.AddComponent<Camera>();
        // Eye height; the notification HUD copies this position and the camera's rotation when it
        // builds itself.
        Camera.transform.position = new Vector3(0, 1.6f, 0);
        new GameObject("Player").AddComponent<GorillaLocomotion.Player>();
        Tagger = new GameObject("GorillaTagger").AddComponent<GorillaTagger>();
        Tagger.leftHandTransform = Hand("LeftHand", -0.3f);
        Tagger.rightHandTransform = Hand("RightHand", 0.3f);
        // The local player gets a white rig as the tagger's offline rig, plus a scoreboard line as
        // remote players do. Screen reads the last tap from this rig.
        Tagger.offlineVRRig = Rig(PhotonNetwork.LocalPlayer, Color.white);
        Line(PhotonNetwork.LocalPlayer);
        new GameObject("GorillaNot").AddComponent<GorillaNot>();
        new GameObject("GorillaGameManager").AddComponent<GorillaGameManager>();
        new GameObject("PhotonNetworkController").AddComponent<PhotonNetworkController>();
        // The collider is what "touch laser" hands to Engine.Touch.
        Laser = new GameObject("GunLaser");
        Laser.AddComponent<GunLaser>();
        Laser.AddComponent<Collider>();

        // The player board: four slots, each a name Text with a portrait (child 0) and a speaker sign (child 1).
        Board = new GameObject("PlayerBoard");
        // The slots are made before PlayerBoard is added. Its OnEnable sizes its slot array from
        // the board's child count, and in Unity adding a component to an active object runs
        // OnEnable at once.
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = new GameObject("Slot" + i);
            slot.transform.parent = Board.transform;
            slot.AddComponent<Text>();
            // The portrait must stay child 0 and the speaker child 1, because Screen reads them by
            // those indices.
            new GameObject("Portrait") { transform = { parent = slot.transform } }.AddComponent<RawImage>();
            GameObject speaker = new GameObject("Speaker");
            speaker.transform.parent = slot.transform;
            speaker.SetActive(false);
        }
        Board.AddComponent<PlayerBoard>();

        // Only one of the two starts runs: the return skips the BepInEx-style component setup.
        if (inject)
        {
            Loading.Loader.Load();
            return;
        }
        // The manager object is kept across scene loads. It gets one component for each type in
        // the Plugin assembly that carries BepInPlugin directly, since inherited attributes are
        // not counted.
        GameObject loader = new GameObject("BepInEx_Manager");
        UnityEngine.Object.DontDestroyOnLoad(loader);
        foreach (Type plugin in typeof(Plugin).Assembly.GetTypes().Where(t => t.IsDefined(typeof(BepInPlugin), false)))
            loader.AddComponent(plugin);
    }

    /// <summary>
    /// Hands sit 1 up and 0.3 forward, with x at -0.3 for the left hand and 0.3 for the right.
    /// </summary>
    private Transform Hand(string name, float x)
    {
        GameObject hand = new GameObject(name);
        hand.transform.position = new Vector3(x, 1, 0.3f);
        return hand.transform;
    }

    /// <summary>
    /// The skin texture is named "skin-" plus the nickname, so a player Ann gets skin-Ann, which is
    /// how Screen can tell rigs apart.
    /// </summary>
    private static VRRig Rig(Player owner, Color color)
    {
        VRRig rig = new GameObject(owner.NickName + " Rig").AddComponent<VRRig>();
        rig.owner = owner;
        rig.mainSkin = rig.gameObject.AddComponent<SkinnedMeshRenderer>();
        rig.mainSkin.material = new Material(Shader.Find("Standard")) { color = color, mainTexture = new Texture { name = "skin-" + owner.NickName } };
        return rig;
    }

    /// <summary>
    /// The speaker icon starts disabled; the talk and quiet commands switch its enabled flag.
    /// </summary>
    private static GorillaPlayerScoreboardLine Line(Player player)
    {
        GorillaPlayerScoreboardLine line = new GameObject(player.NickName + " Line").AddComponent<GorillaPlayerScoreboardLine>();
        line.linePlayer = player;
        GameObject speaker = new GameObject("Speaker") { transform = { parent = line.transform } };
        line.speakerIcon = speaker.AddComponent<SpriteRenderer>();
        line.speakerIcon.enabled = false;
        return line;
    }

    /// <summary>Runs one input line and returns what it prints.</summary>
    public string Run(string input)
    {
        // Empty entries are dropped, so "  key   A" is two words. A blank line returns "" rather
        // than the usage text.
        string[] words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // Most commands take their single argument from the last word.
        string last = words[words.Length - 1];
        switch (words[0])
        {
            // A count that is not an integer falls through to the usage text; a zero or negative
            // count runs no frames but still reports the frame number.
            case "frames" when words.Length == 2 && int.TryParse(last, out int count):
                for (int i = 0; i < count; i++) Engine.Frame();
                return $"frame {Time.frameCount}\n";
            // Matching ignores case, so "key space" gives KeyCode.Space.
            case "key" when words.Length == 2 && Enum.TryParse(last, true, out KeyCode key):
                Engine.PressKey(key);
                return Frame();
            case "click" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
                Engine.Click(x, y);
                return Frame();
            // The text is every word between "type" and the two trailing numbers, rejoined with
            // single spaces. "type hello world 10 20" types "hello world" at (10, 20).
            case "type" when words.Length >= 4 && float.TryParse(words[words.Length - 2], out float x) && float.TryParse(last, out float y):
                Engine.Type(string.Join(" ", words.Skip(1).Take(words.Length - 3)), x, y);
                return Frame();
            // Only the third word becomes the mods property, and any later words are ignored. A
            // name that is already present falls through to the usage text.
            case "join" when words.Length >= 2 && !remotes.ContainsKey(words[1]):
                Player player = new Player(words[1], "USER" + (remotes.Count + 100));
                if (words.Length > 2) player.CustomProperties["mods"] = words[2];
                // As in the game, the player enters the room first and the rig and scoreboard line come after.
                PhotonServer.Join(player, PhotonNetwork.CurrentRoom ?? PhotonServer.OpenRoom());
                // remotes.Count is read before the entry is stored, so the first join gets
                // skinColors[0].
                remotes[player.NickName] = (player, Rig(player, skinColors[remotes.Count % skinColors.Length]), Line(player));
                return $"{player.NickName} joined {PhotonServer.RoomOf(player).Name}\n";
            // The rig and line are hidden, not destroyed. Removing the entry lets the same name
            // join again.
            case "leave" when words.Length == 2 && remotes.TryGetValue(last, out var gone):
                PhotonServer.Leave(gone.player);
                gone.rig.gameObject.SetActive(false);
                gone.line.gameObject.SetActive(false);
                remotes.Remove(last);
                return $"{last} left\n";
            // Talk and quiet share one body; the command word alone decides whether the icon turns
            // on or off.
            case "talk" when words.Length == 2 && remotes.ContainsKey(last):
            case "quiet" when words.Length == 2 && remotes.ContainsKey(last):
                remotes[last].line.speakerIcon.enabled = words[0] == "talk";
                return $"{last} {(words[0] == "talk" ? "talks" : "is quiet")}\n";
            // Before the wrist menu is built its button table is empty, so every touch falls
            // through to the usage text.
            case "touch" when words.Length == 3 && WristMenu.buttons.TryGetValue(last, out GameObject button):
                Collider touching = words[1] == "left" ? DorvevikGUI.leftInteractor : words[1] == "right" ? DorvevikGUI.rightInteractor : words[1] == "laser" ? Laser.GetComponent<Collider>() : null;
                // A hand word other than left, right or laser breaks out of the switch to the
                // usage text.
                if (touching == null) break;
                Engine.Touch(touching, button);
                return Frame();
            case "screen":
                return Screen();
        }
        // Reached by anything unmatched or stopped by a guard, including a break from inside a
        // case.
        return $"? {input}\n  {Commands}\n";
    }

    /// <summary>
    /// Each input command advances one frame so the mod reacts before the reply is printed.
    /// </summary>
    private static string Frame()
    {
        Engine.Frame();
        return $"frame {Time.frameCount}\n";
    }

    /// <summary>The HUD's text, or null before the HUD is built.</summary>
    public static string HudText() => GameObject.Find("NOTIFICATIONLIB_HUD_OBJ")?.transform.GetChild(0).GetComponent<Text>().text;

    /// <summary>What the player sees: the panel, the HUD, the room, the board, the wrist menu and the hands.</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("GUI:\n");
        foreach (string control in Engine.Drawn) screen.Append($"  {control}\n");
        string hud = HudText();
        // Each HUD line is prefixed with "  | " and empty lines are dropped, so a built HUD with
        // no text shows only "HUD:".
        screen.Append(hud == null ? "HUD: not built\n" : "HUD:\n" + string.Concat(hud.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => $"  | {l}\n")));
        screen.Append(PhotonNetwork.InRoom ? $"Room: {PhotonNetwork.CurrentRoom.Name} ({string.Join(", ", PhotonNetwork.PlayerList.Select(p => p.NickName))})\n" : "Room: none\n");
        screen.Append("Board:\n");
        for (int i = 0; i < Board.transform.childCount; i++)
        {
            GameObject slot = Board.transform.GetChild(i).gameObject;
            RawImage portrait = slot.transform.GetChild(0).GetComponent<RawImage>();
            // An inactive slot prints as hidden. An active one shows its name text, the portrait's
            // texture name and colour, and whether its speaker child is active.
            screen.Append(slot.activeSelf
                ? $"  slot {i}: {slot.GetComponent<Text>().text}, portrait {portrait.texture?.name} {portrait.color}, speaker {(slot.transform.GetChild(1).gameObject.activeSelf ? "on" : "off")}\n"
                : $"  slot {i}: hidden\n");
        }
        screen.Append(WristMenu.buttons.Count == 0 ? "Wrist: not built\n" : "Wrist:\n");
        foreach (var button in WristMenu.buttons)
        {
            Material look = button.Value.GetComponent<Renderer>().material;
            screen.Append($"  {button.Key}: {(WristMenu.IsOn(button.Key) ? "on" : "off")}, shader {look.shader?.name}, colour {look.color}\n");
        }
        // Physics is reported on its own line, whether or not it has a button.
        screen.Append($"  Physics: {(WristMenu.IsOn("Physics") ? "on" : "off")}\n");
        // Both values are nullable and print "none" until a tap or pulse has been recorded.
        var tap = Tagger.offlineVRRig.lastTap;
        var pulse = Tagger.lastPulse;
        screen.Append(tap == null ? "Tap: none\n" : $"Tap: {tap.Value.soundIndex} on the {(tap.Value.isLeftHand ? "left" : "right")} hand, volume {tap.Value.volume}\n");
        screen.Append(pulse == null ? "Pulse: none\n" : $"Pulse: {(pulse.Value.forLeftController ? "left" : "right")} controller, amplitude {pulse.Value.amplitude}, {pulse.Value.duration} s\n");
        return screen.ToString();
    }
}
