/*
 * Keeps a fixed set of slot objects in step with the Photon room's player list. A refresh runs as
 * a chain of static step methods that share one set of ref locals, and each step picks the next
 * one by writing a state number. The chain first hides every slot. Then, if the client is in a
 * room, it walks PhotonNetwork.PlayerList by index, fills the slot at the same index and scans
 * every GorillaPlayerScoreboardLine to mirror that player's speaker icon. The static constructor
 * fills static tables once with function pointers to thin wrappers; each room callback is paired
 * with a refresh, and the nested RefreshRoutine enumerator holds pieces for refreshing its owner
 * and creating a WaitForSeconds.
 */
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ObveVex.Backend
{
    public partial class PlayerBoard : MonoBehaviourPunCallbacks
    {
        /// <summary>
        /// Slot i shows PhotonNetwork.PlayerList[i], so this array must be at least as long as the
        /// player list. Each slot is assumed to carry a Text on itself, a RawImage on child 0 for
        /// the portrait and a child 1 that is toggled as the speaker indicator.
        /// </summary>
        public GameObject[] players;

        /// <summary>
        /// Function-pointer addresses stored as IntPtr. An entry is identified only by its
        /// position, and it must be cast back to the same delegate* signature it was stored with
        /// before it is called.
        /// </summary>
        private static IntPtr[] helperTable;

        private static IntPtr[] routineFactoryTable;

        private static IntPtr[] stepTable;

        private static IntPtr[] updateHelperTable;

        /// <summary>
        /// Filled by InitPlayerEnteredTable: index 0 forwards to the PUN base OnPlayerEnteredRoom
        /// and index 1 refreshes the board.
        /// </summary>
        private static IntPtr[] playerEnteredTable;

        /// <summary>
        /// Same layout as playerEnteredTable, for a player leaving.
        /// </summary>
        private static IntPtr[] playerLeftTable;

        /// <summary>
        /// Same layout, for this client joining a room.
        /// </summary>
        private static IntPtr[] joinedRoomTable;

        /// <summary>
        /// Same layout, for this client leaving a room.
        /// </summary>
        private static IntPtr[] leftRoomTable;

        private static IntPtr[] baseCallbackTable;

        /// <summary>
        /// Returns the board's live array, not a copy, so writes through it change the board's
        /// slots; GetPlayers1 behaves the same.
        /// </summary>
        public static GameObject[] GetPlayers2(PlayerBoard board) => board.players;

        /// <summary>
        /// Refresh1 to Refresh4 all run the same refresh method. Each one is stored in a different
        /// callback table, so every room event has its own entry point.
        /// </summary>
        public static void Refresh1(PlayerBoard board) => board.Refresh();

        public static void Refresh2(PlayerBoard board) => board.Refresh();

        public static void Refresh3(PlayerBoard board) => board.Refresh();

        public static void Refresh4(PlayerBoard board) => board.Refresh();

        /// <summary>
        /// Thin static wrappers around single Unity members. The receiver is passed as the first
        /// argument so that each wrapper's address can be stored as a plain function pointer, and
        /// numbered duplicates behave identically.
        /// </summary>
        public static Transform GetTransform1(Component b) => b.transform;

        public static GameObject GetGameObject1(Component b) => b.gameObject;

        public static Transform GetTransform4(Component b) => b.transform;

        /// <summary>
        /// Unity's GetChild throws when the index is outside 0 to childCount - 1, so the slot
        /// layout must provide children 0 and 1.
        /// </summary>
        public static Transform GetChild1(Transform b, int g) => b.GetChild(g);

        public static Transform GetChild2(Transform b, int g) => b.GetChild(g);

        public static Transform GetTransform3(GameObject b) => b.transform;

        public static GameObject GetGameObject2(Component b) => b.gameObject;

        public static Transform GetTransform2(Component b) => b.transform;

        public static Transform GetChild3(Transform b, int g) => b.GetChild(g);

        public static Transform GetChild4(Transform b, int g) => b.GetChild(g);

        public static int GetChildCount1(Transform b) => b.childCount;

        public static int GetChildCount2(Transform b) => b.childCount;

        /// <summary>
        /// Renderer.material hands back the renderer's own material instance and creates that
        /// instance on first access, so reading it can allocate.
        /// </summary>
        public static Material GetMaterial(Renderer b) => b.material;

        public static Color GetColor(Material b) => b.color;

        public static Texture GetMainTexture(Material b) => b.mainTexture;

        public static void SetTexture(RawImage b, Texture g) => b.texture = g;

        public static void SetColor(Graphic b, Color g) => b.color = g;

        public static bool IsEnabled(Renderer b) => b.enabled;

        /// <summary>
        /// Returns null when the GameObject has no RawImage; the refresh steps use the result
        /// without checking.
        /// </summary>
        public static RawImage GetRawImage(GameObject b) => b.GetComponent<RawImage>();

        public static SkinnedMeshRenderer GetMainSkin(VRRig b) => b.mainSkin;

        public static void SetActive(GameObject b, bool g) => b.SetActive(g);

        public static Text GetText(GameObject b) => b.GetComponent<Text>();

        public static string GetNickName(Player b) => b.NickName;

        public static string ToUpper(string b) => b.ToUpper();

        public static void SetText(Text b, string g) => b.text = g;

        public static GorillaGameManager GetGameManager() => GorillaGameManager.instance;

        public static VRRig FindRig(GorillaGameManager b, Player g) => b.FindPlayerVRRig(g);

        /// <summary>
        /// Searches the loaded scene for active scoreboard lines on every call, so its cost grows
        /// with the scene.
        /// </summary>
        public static GorillaPlayerScoreboardLine[] FindScoreboardLines() => FindObjectsOfType<GorillaPlayerScoreboardLine>();

        public static Player GetLinePlayer(GorillaPlayerScoreboardLine b) => b.linePlayer;

        public static SpriteRenderer GetSpeakerIcon(GorillaPlayerScoreboardLine b) => b.speakerIcon;

        public static GameObject[] GetPlayers1(PlayerBoard b) => b.players;

        public static void CallOnEnable(MonoBehaviourPunCallbacks b) => b.OnEnable();

        public static Player[] GetPlayerList1() => PhotonNetwork.PlayerList;

        public static Player[] GetPlayerList3() => PhotonNetwork.PlayerList;

        public static bool IsInRoom() => PhotonNetwork.InRoom;

        public static Player[] GetPlayerList2() => PhotonNetwork.PlayerList;

        public static void CallOnPlayerEnteredRoom(MonoBehaviourPunCallbacks b, Player g) => b.OnPlayerEnteredRoom(g);

        public static Player[] GetPlayerList4() => PhotonNetwork.PlayerList;

        public static void CallOnPlayerLeftRoom(MonoBehaviourPunCallbacks b, Player g) => b.OnPlayerLeftRoom(g);

        public static Player[] GetPlayerList5() => PhotonNetwork.PlayerList;

        public static void CallOnJoinedRoom(MonoBehaviourPunCallbacks b) => b.OnJoinedRoom();

        public static void CallOnLeftRoom(MonoBehaviourPunCallbacks b) => b.OnLeftRoom();

        private static void StepEnd(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            state = 16;
        }

        private static void StepNextPlayer(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            playerIndex++;
            // PhotonNetwork.PlayerList is read again at each bound check rather than cached, so a
            // join or leave during a refresh changes the length this loop is tested against.
            hasMorePlayers = playerIndex < PhotonNetwork.PlayerList.Length;
            // With a worked case of 3 players: index 2 becomes 3, 3 < 3 is false, so the value is
            // 0 * -10 + 16 = 16 and the walk ends; while players remain the value is 6.
            state = (hasMorePlayers ? 1 : 0) * -10 + 16;
        }

        /// <summary>
        /// Taken when the list entry at playerIndex is null. The matching slot is hidden and the
        /// index advances exactly as in StepNextPlayer, so a null entry never stops the walk.
        /// </summary>
        private static void StepHideEmptySlot(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            self.players[playerIndex].SetActive(false);
            playerIndex++;
            hasMorePlayers = playerIndex < PhotonNetwork.PlayerList.Length;
            state = (hasMorePlayers ? 1 : 0) * -10 + 16;
        }

        /// <summary>
        /// Skips a line whose player does not match. moreLines * -4 + 12 yields 8 to examine the
        /// next line and 12 once every line has been seen.
        /// </summary>
        private static void StepNextLine(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            lineIndex++;
            int moreLines = lineIndex < lines.Length ? 1 : 0;
            state = moreLines * -4 + 12;
        }

        /// <summary>
        /// Entry test of the line scan. If no scoreboard lines were found, 0 &lt; 0 is false and
        /// the state becomes 12 without touching the speaker child.
        /// </summary>
        private static void StepCheckLineLoop(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            int moreLines = lineIndex < lines.Length ? 1 : 0;
            state = moreLines * -4 + 12;
        }

        /// <summary>
        /// Copies whether the matched line's speaker icon renderer is enabled onto the slot's child
        /// 1. The scan does not stop at a match, so if two lines share a player, the last one found
        /// decides the indicator.
        /// </summary>
        private static void StepShowSpeaker(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            self.players[playerIndex].transform.GetChild(1).gameObject.SetActive(line.speakerIcon.enabled);
            lineIndex++;
            int moreLines = lineIndex < lines.Length ? 1 : 0;
            state = moreLines * -4 + 12;
        }

        /// <summary>
        /// Bound test of the player walk without advancing the index. With an empty player list the
        /// value is 16 at once, and no slot is filled.
        /// </summary>
        private static void StepCheckPlayerLoop(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            hasMorePlayers = playerIndex < PhotonNetwork.PlayerList.Length;
            state = (hasMorePlayers ? 1 : 0) * -10 + 16;
        }

        private static void StepCheckLine(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            line = lines[lineIndex];
            // Compares the line's player with the current list entry using ==.
            isLinePlayer = line.linePlayer == PhotonNetwork.PlayerList[playerIndex];
            int notLinePlayer = isLinePlayer ? 0 : 1;
            // A match gives 0 * 1 + 9 = 9 and a mismatch gives 1 * 1 + 9 = 10.
            state = notLinePlayer * 1 + 9;
        }

        /// <summary>
        /// Records completion by setting exitState to 17 and leaves state unchanged.
        /// </summary>
        private static void StepMarkDone(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            exitState = 17;
        }

        /// <summary>
        /// Activates the slot before writing to it, then fills the name and portrait. The
        /// scoreboard lines are fetched once per player and lineIndex is reset, so every player's
        /// scan starts from the first line.
        /// </summary>
        private static void StepShowPlayer(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            self.players[playerIndex].SetActive(true);
            // ToUpper without arguments follows the current culture's casing rules, so the shown
            // name can vary with the machine's locale.
            self.players[playerIndex].GetComponent<Text>().text = PhotonNetwork.PlayerList[playerIndex].NickName.ToUpper();

            // A player who has just entered may have no rig yet; the portrait is then filled by a
            // later refresh.
            rig = GorillaGameManager.instance.FindPlayerVRRig(PhotonNetwork.PlayerList[playerIndex]);

            // Only the texture reference and the colour value are copied. A later change to the
            // rig's tint shows on the portrait only after the next refresh.
            if (rig != null)
            {
                self.players[playerIndex].transform.GetChild(0).gameObject.GetComponent<RawImage>().texture = rig.mainSkin.material.mainTexture;
                self.players[playerIndex].transform.GetChild(0).gameObject.GetComponent<RawImage>().color = rig.mainSkin.material.color;
            }

            lines = FindObjectsOfType<GorillaPlayerScoreboardLine>();
            lineIndex = 0;
            state = 11;
        }

        private static void StepCheckInRoom(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            // inRoom * 1 + 4 gives 5 when the client is in a room and 4 when it is not.
            notInRoom = !PhotonNetwork.InRoom;
            int inRoom = notInRoom ? 0 : 1;
            state = inRoom * 1 + 4;
        }

        /// <summary>
        /// Does no work of its own; it only links the end of the line scan to state 14.
        /// </summary>
        private static void StepAfterLines(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            state = 14;
        }

        /// <summary>
        /// Resets playerIndex so that each refresh walks the list from its first player. Slot and
        /// list indexes stay aligned only because both start at 0.
        /// </summary>
        private static void StepBeginPlayers(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            playerIndex = 0;
            state = 15;
        }

        private static void StepCheckPlayer(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            // Indexing PlayerList at playerIndex relies on the preceding bound check against the
            // same list.
            hasPlayer = PhotonNetwork.PlayerList[playerIndex] != null;
            int noPlayer = hasPlayer ? 0 : 1;
            // A present player gives 0 * 6 + 7 = 7 and a null entry gives 1 * 6 + 7 = 13.
            state = noPlayer * 6 + 7;
        }

        private static void StepHideSlot(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            // Hides one slot and advances the index. With 4 slots, index 3 becomes 4, so moreSlots
            // is 0 and the state is 0 * -2 + 3 = 3; while slots remain it is 1.
            slot = slots[slotIndex];
            slot.SetActive(false);

            slotIndex++;
            int moreSlots = slotIndex < slots.Length ? 1 : 0;
            state = moreSlots * -2 + 3;
        }

        private static void StepCheckHideLoop(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            // Entry test of the hide pass. An empty players array gives state 3 at once, and no
            // slot is touched.
            int moreSlots = slotIndex < slots.Length ? 1 : 0;
            state = moreSlots * -2 + 3;
        }

        private static void StepBeginHide(ref int state, ref int exitState, ref int unusedValue, ref GameObject[] slots, ref int slotIndex, ref GameObject slot, ref bool notInRoom, ref int playerIndex, ref bool hasPlayer, ref VRRig rig, ref GorillaPlayerScoreboardLine[] lines, ref int lineIndex, ref GorillaPlayerScoreboardLine line, ref bool isLinePlayer, ref bool hasMorePlayers, PlayerBoard self)
        {
            // Copies the array reference, not its elements, so the hide pass walks the board's
            // current array.
            slots = self.players;
            slotIndex = 0;
            state = 2;
        }

        private static unsafe void InitPlayerLeftTable()
        {
            // Index 0 forwards to the PUN base callback and index 1 refreshes the board, the same
            // two-entry order as the other room-event tables.
            playerLeftTable = new IntPtr[2];
            playerLeftTable[0] = (IntPtr)(delegate*<MonoBehaviourPunCallbacks, Player, void>)&CallOnPlayerLeftRoom;
            playerLeftTable[1] = (IntPtr)(delegate*<PlayerBoard, void>)&Refresh2;
        }

        private static unsafe void InitJoinedRoomTable()
        {
            joinedRoomTable = new IntPtr[2];
            joinedRoomTable[0] = (IntPtr)(delegate*<MonoBehaviourPunCallbacks, void>)&CallOnJoinedRoom;
            joinedRoomTable[1] = (IntPtr)(delegate*<PlayerBoard, void>)&Refresh3;
        }

        private static unsafe void InitLeftRoomTable()
        {
            leftRoomTable = new IntPtr[2];
            leftRoomTable[0] = (IntPtr)(delegate*<MonoBehaviourPunCallbacks, void>)&CallOnLeftRoom;
            leftRoomTable[1] = (IntPtr)(delegate*<PlayerBoard, void>)&Refresh4;
        }

        private static unsafe void InitBaseCallbackTable()
        {
            // Holds a single pointer to BaseConstructor, stored under a
            // MonoBehaviourPunCallbacks-to-void signature.
            baseCallbackTable = new IntPtr[1];
            baseCallbackTable[0] = (IntPtr)(delegate*<MonoBehaviourPunCallbacks, void>)&BaseConstructor;
        }

        /// <summary>
        /// Runs once, before the type is first used, so every table is filled before any instance
        /// callback or helper can read it. InitStepTable is called
        /// before any other table is built.
        /// </summary>
        static PlayerBoard()
        {
            InitStepTable();
            InitBaseCallbackTable();
            InitLeftRoomTable();
            InitJoinedRoomTable();
            InitPlayerLeftTable();
            InitPlayerEnteredTable();
            InitRoutineFactoryTable();
            InitHelperTable();
        }

        private static unsafe void InitHelperTable()
        {
            // Entries 11 and 12 form the pair needed to start the refresh coroutine:
            // CreateRefreshEnumerator builds the enumerator and StartRoutine runs it. The
            // remaining entries cover OnEnable and transform or child lookups.
            helperTable = new IntPtr[13];
            helperTable[0] = (IntPtr)(delegate*<MonoBehaviourPunCallbacks, void>)&CallOnEnable;
            helperTable[1] = (IntPtr)(delegate*<Component, Transform>)&GetTransform4;
            helperTable[2] = (IntPtr)(delegate*<Transform, int, Transform>)&GetChild4;
            helperTable[3] = (IntPtr)(delegate*<Transform, int>)&GetChildCount1;
            helperTable[4] = (IntPtr)(delegate*<PlayerBoard, GameObject[]>)&GetPlayers1;
            helperTable[5] = (IntPtr)(delegate*<Component, Transform>)&GetTransform1;
            helperTable[6] = (IntPtr)(delegate*<Transform, int, Transform>)&GetChild2;
            helperTable[7] = (IntPtr)(delegate*<Component, GameObject>)&GetGameObject1;
            helperTable[8] = (IntPtr)(delegate*<Component, Transform>)&GetTransform2;
            helperTable[9] = (IntPtr)(delegate*<Transform, int, Transform>)&GetChild1;
            helperTable[10] = (IntPtr)(delegate*<Transform, int>)&GetChildCount2;
            helperTable[11] = (IntPtr)(delegate*<PlayerBoard, IEnumerator>)&CreateRefreshEnumerator;
            helperTable[12] = (IntPtr)(delegate*<MonoBehaviour, IEnumerator, Coroutine>)&StartRoutine;
        }

        private static unsafe void InitPlayerEnteredTable()
        {
            playerEnteredTable = new IntPtr[2];
            playerEnteredTable[0] = (IntPtr)(delegate*<MonoBehaviourPunCallbacks, Player, void>)&CallOnPlayerEnteredRoom;
            playerEnteredTable[1] = (IntPtr)(delegate*<PlayerBoard, void>)&Refresh1;
        }

        private static unsafe void InitRoutineFactoryTable()
        {
            routineFactoryTable = new IntPtr[1];
            // Single entry that creates a RefreshRoutine from a starting state.
            routineFactoryTable[0] = (IntPtr)(delegate*<int, RefreshRoutine>)&CreateRefreshRoutine;
        }

        /// <summary>
        /// StartCoroutine ties the routine to owner, which stops running it when owner's GameObject
        /// is deactivated or destroyed.
        /// </summary>
        public static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) => owner.StartCoroutine(routine);

        /// <summary>
        /// Only the starting state is passed in, and owner is not among the arguments.
        /// </summary>
        private static RefreshRoutine CreateRefreshRoutine(int state) => new RefreshRoutine(state);

        /// <summary>
        /// Delegates to RefreshOnTimer on the given board.
        /// </summary>
        public static IEnumerator CreateRefreshEnumerator(PlayerBoard board) => board.RefreshOnTimer();

        private sealed partial class RefreshRoutine : IEnumerator<object>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Position within the routine; its starting value comes from the factory.
            /// </summary>
            private int state;

            /// <summary>
            /// Value last produced by the routine and returned by both Current getters.
            /// </summary>
            private object current;

            /// <summary>
            /// Board that this routine refreshes; RefreshOwner is called on the value read through
            /// GetOwner.
            /// </summary>
            public PlayerBoard owner;

            private static IntPtr[] reportTable;

            private static IntPtr[] stepTable;

            private static IntPtr[] currentTable;

            private static IntPtr[] resetTable;

            private static IntPtr[] genericCurrentTable;

            /// <summary>
            /// Runs once before RefreshRoutine is first used, so all five tables are ready before
            /// any routine steps.
            /// </summary>
            static RefreshRoutine()
            {
                InitGenericCurrentTable();
                InitResetTable();
                InitCurrentTable();
                InitStepTable();
                InitReportTable();
            }

            /// <summary>
            /// Stores BaseConstructor under an object-to-void signature.
            /// </summary>
            private static unsafe void InitReportTable()
            {
                reportTable = new IntPtr[1];
                reportTable[0] = (IntPtr)(delegate*<object, void>)&BaseConstructor;
            }

            public static int GetState(RefreshRoutine routine) => routine.state;

            public static PlayerBoard GetOwner(RefreshRoutine routine) => routine.owner;

            /// <summary>
            /// Refreshes through the same method that Refresh1 to Refresh4 call, so a timed refresh
            /// and an event-driven refresh produce the same board.
            /// </summary>
            public static void RefreshOwner(PlayerBoard board) => board.Refresh();

            /// <summary>
            /// Builds a new WaitForSeconds on every call; Unity's coroutine scheduler treats a
            /// yielded WaitForSeconds as a delay in scaled game time.
            /// </summary>
            public static WaitForSeconds CreateWait(float seconds) => new WaitForSeconds(seconds);

            private static unsafe void InitStepTable()
            {
                // Index order matters: 0 reads the state, 1 the owner, 2 refreshes the owner and 3
                // builds the wait.
                stepTable = new IntPtr[4];
                stepTable[0] = (IntPtr)(delegate*<RefreshRoutine, int>)&GetState;
                stepTable[1] = (IntPtr)(delegate*<RefreshRoutine, PlayerBoard>)&GetOwner;
                stepTable[2] = (IntPtr)(delegate*<PlayerBoard, void>)&RefreshOwner;
                stepTable[3] = (IntPtr)(delegate*<float, WaitForSeconds>)&CreateWait;
            }

            /// <summary>
            /// Reads the routine's current field directly, with no side effects.
            /// </summary>
            public static object GetCurrent1(RefreshRoutine routine) => routine.current;

            private static unsafe void InitCurrentTable()
            {
                currentTable = new IntPtr[1];
                currentTable[0] = (IntPtr)(delegate*<RefreshRoutine, object>)&GetCurrent1;
            }

            /// <summary>
            /// Builds a fresh NotSupportedException each time it is called rather than reusing one
            /// instance.
            /// </summary>
            public static NotSupportedException CreateResetException() => new NotSupportedException();

            private static unsafe void InitResetTable()
            {
                resetTable = new IntPtr[1];
                resetTable[0] = (IntPtr)(delegate*<NotSupportedException>)&CreateResetException;
            }

            /// <summary>
            /// Same result as GetCurrent1; each getter is stored in its own table.
            /// </summary>
            public static object GetCurrent2(RefreshRoutine routine) => routine.current;

            private static unsafe void InitGenericCurrentTable()
            {
                genericCurrentTable = new IntPtr[1];
                genericCurrentTable[0] = (IntPtr)(delegate*<RefreshRoutine, object>)&GetCurrent2;
            }
        }
    }
}
