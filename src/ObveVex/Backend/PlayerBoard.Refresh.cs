/*
 * The rest of the player board: the table of refresh steps and the loop that runs them, the
 * slots read from the board's children when it is enabled, the room events that refresh it, and
 * the routine that refreshes it on a timer.
 */
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using unsafe RefreshStep = delegate*<ref int, ref int, ref int, ref UnityEngine.GameObject[], ref int, ref UnityEngine.GameObject, ref bool, ref int, ref bool, ref VRRig, ref GorillaPlayerScoreboardLine[], ref int, ref GorillaPlayerScoreboardLine, ref bool, ref bool, ObveVex.Backend.PlayerBoard, void>;

namespace ObveVex.Backend
{
    public partial class PlayerBoard
    {
        /// <summary>
        /// Each step sits at the state number that the steps before it write to reach it.
        /// </summary>
        private static unsafe void InitStepTable()
        {
            stepTable = new IntPtr[17];
            stepTable[0] = (IntPtr)(RefreshStep)(&StepBeginHide);
            stepTable[1] = (IntPtr)(RefreshStep)(&StepHideSlot);
            stepTable[2] = (IntPtr)(RefreshStep)(&StepCheckHideLoop);
            stepTable[3] = (IntPtr)(RefreshStep)(&StepCheckInRoom);
            stepTable[4] = (IntPtr)(RefreshStep)(&StepEnd);
            stepTable[5] = (IntPtr)(RefreshStep)(&StepBeginPlayers);
            stepTable[6] = (IntPtr)(RefreshStep)(&StepCheckPlayer);
            stepTable[7] = (IntPtr)(RefreshStep)(&StepShowPlayer);
            stepTable[8] = (IntPtr)(RefreshStep)(&StepCheckLine);
            stepTable[9] = (IntPtr)(RefreshStep)(&StepShowSpeaker);
            stepTable[10] = (IntPtr)(RefreshStep)(&StepNextLine);
            stepTable[11] = (IntPtr)(RefreshStep)(&StepCheckLineLoop);
            stepTable[12] = (IntPtr)(RefreshStep)(&StepAfterLines);
            stepTable[13] = (IntPtr)(RefreshStep)(&StepHideEmptySlot);
            stepTable[14] = (IntPtr)(RefreshStep)(&StepNextPlayer);
            stepTable[15] = (IntPtr)(RefreshStep)(&StepCheckPlayerLoop);
            stepTable[16] = (IntPtr)(RefreshStep)(&StepMarkDone);
        }

        /// <summary>
        /// Runs the steps from state 0 until StepMarkDone sets exitState to 17.
        /// </summary>
        private unsafe void Refresh()
        {
            int state = 0, exitState = 0, unusedValue = 0, slotIndex = 0, playerIndex = 0, lineIndex = 0;
            GameObject[] slots = null;
            GameObject slot = null;
            bool notInRoom = false, hasPlayer = false, isLinePlayer = false, hasMorePlayers = false;
            VRRig rig = null;
            GorillaPlayerScoreboardLine[] lines = null;
            GorillaPlayerScoreboardLine line = null;
            while (exitState != 17)
            {
                ((RefreshStep)stepTable[state])(ref state, ref exitState, ref unusedValue, ref slots, ref slotIndex, ref slot, ref notInRoom, ref playerIndex, ref hasPlayer, ref rig, ref lines, ref lineIndex, ref line, ref isLinePlayer, ref hasMorePlayers, this);
            }
        }

        private unsafe IEnumerator RefreshOnTimer()
        {
            RefreshRoutine routine = ((delegate*<int, RefreshRoutine>)routineFactoryTable[0])(0);
            routine.owner = this;
            return routine;
        }

        // Stands for the MonoBehaviourPunCallbacks base constructor call, which C# makes by itself; nothing calls it.
        private static void BaseConstructor(MonoBehaviourPunCallbacks callbacks) { }

        /// <summary>
        /// Takes one slot per child of the board, in order, and starts the timed refresh.
        /// </summary>
        public override unsafe void OnEnable()
        {
            base.OnEnable();
            int count = ((delegate*<Transform, int>)helperTable[3])(((delegate*<Component, Transform>)helperTable[1])(this));
            players = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                Transform child = ((delegate*<Transform, int, Transform>)helperTable[6])(((delegate*<Component, Transform>)helperTable[5])(this), i);
                ((delegate*<PlayerBoard, GameObject[]>)helperTable[4])(this)[i] = ((delegate*<Component, GameObject>)helperTable[7])(child);
            }
            ((delegate*<MonoBehaviour, IEnumerator, Coroutine>)helperTable[12])(this, ((delegate*<PlayerBoard, IEnumerator>)helperTable[11])(this));
        }

        // Each room event calls its base directly: entry 0 of these tables calls it virtually, which
        // from here would come back to the override.
        public override unsafe void OnPlayerEnteredRoom(Player newPlayer)
        {
            base.OnPlayerEnteredRoom(newPlayer);
            ((delegate*<PlayerBoard, void>)playerEnteredTable[1])(this);
        }

        public override unsafe void OnPlayerLeftRoom(Player otherPlayer)
        {
            base.OnPlayerLeftRoom(otherPlayer);
            ((delegate*<PlayerBoard, void>)playerLeftTable[1])(this);
        }

        public override unsafe void OnJoinedRoom()
        {
            base.OnJoinedRoom();
            ((delegate*<PlayerBoard, void>)joinedRoomTable[1])(this);
        }

        public override unsafe void OnLeftRoom()
        {
            base.OnLeftRoom();
            ((delegate*<PlayerBoard, void>)leftRoomTable[1])(this);
        }

        private sealed partial class RefreshRoutine
        {
            /// <summary>
            /// Seconds between two timed refreshes.
            /// </summary>
            private const float RefreshPeriod = 1f;

            public RefreshRoutine(int state)
            {
                this.state = state;
            }

            // Stands for the object base constructor call, which C# makes by itself; nothing calls it.
            private static void BaseConstructor(object routine) { }

            /// <summary>
            /// Every call refreshes the owner, then waits one period; the routine never ends.
            /// </summary>
            public unsafe bool MoveNext()
            {
                ((delegate*<PlayerBoard, void>)stepTable[2])(((delegate*<RefreshRoutine, PlayerBoard>)stepTable[1])(this));
                current = ((delegate*<float, WaitForSeconds>)stepTable[3])(RefreshPeriod);
                state = 1;
                return true;
            }

            unsafe object IEnumerator<object>.Current => ((delegate*<RefreshRoutine, object>)genericCurrentTable[0])(this);

            unsafe object IEnumerator.Current => ((delegate*<RefreshRoutine, object>)currentTable[0])(this);

            public unsafe void Reset()
            {
                throw ((delegate*<NotSupportedException>)resetTable[0])();
            }

            public void Dispose()
            {
            }
        }
    }
}
