// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime, ExitGames.Client.Photon), with the game server's rooms held in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>A missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }
    }
}

namespace Photon.Realtime
{
    public class Player
    {
        public string NickName;
        public string UserId;
        public int ActorNumber;
        public Hashtable CustomProperties = new Hashtable();

        public Player(string nickName, string userId)
        {
            NickName = nickName;
            UserId = userId;
        }
    }

    public class Room
    {
        public string Name;
        public readonly List<Player> Players = new List<Player>();
    }
}

namespace Photon.Pun
{
    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable() => PhotonServer.targets.Add(this);
        public virtual void OnDisable() => PhotonServer.targets.Remove(this);
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
    }

    public static class PhotonNetwork
    {
        public static Player LocalPlayer { get; } = new Player("LocalPlayer", "LOCAL");
        public static Room CurrentRoom => PhotonServer.RoomOf(LocalPlayer);
        public static bool InRoom => CurrentRoom != null;
        public static Player[] PlayerList => CurrentRoom?.Players.OrderBy(p => p.ActorNumber).ToArray() ?? Array.Empty<Player>();
        /// <summary>The master client is the player who has been in the room longest.</summary>
        public static bool IsMasterClient => InRoom && PlayerList[0] == LocalPlayer;

        /// <summary>Joins a room that has players, or makes one; false while in a room already.</summary>
        public static bool JoinRandomRoom()
        {
            // Makes a room when none exists, where Photon fails the join and raises
            // OnJoinRandomFailed. OnJoinedRoom is also raised before this returns, not later from
            // the server as in Photon.
            if (InRoom) return false;
            PhotonServer.Join(LocalPlayer, PhotonServer.OpenRoom());
            return true;
        }

        public static void Disconnect()
        {
            // Only leaves the room, while Photon's Disconnect also drops the server connection.
            if (InRoom) PhotonServer.Leave(LocalPlayer);
        }
    }

    /// <summary>The game server: its rooms, and the callbacks that a change to the local player's room raises.</summary>
    public static class PhotonServer
    {
        internal static readonly List<MonoBehaviourPunCallbacks> targets = new List<MonoBehaviourPunCallbacks>();
        public static readonly List<Room> Rooms = new List<Room>();
        private static int lastActor, lastRoom;

        public static Room RoomOf(Player player) => Rooms.FirstOrDefault(r => r.Players.Contains(player));

        public static Room OpenRoom() => Rooms.FirstOrDefault() ?? NamedRoom("ROOM" + ++lastRoom);

        public static Room NamedRoom(string name)
        {
            Room room = Rooms.FirstOrDefault(r => r.Name == name);
            if (room == null) Rooms.Add(room = new Room { Name = name });
            return room;
        }

        public static void Join(Player player, Room room)
        {
            if (RoomOf(player) == room) return;
            if (RoomOf(player) != null) Leave(player);
            // One counter serves all rooms, so an ActorNumber can be above 1 in a fresh room,
            // where Photon numbers each room's actors from 1.
            player.ActorNumber = ++lastActor;
            room.Players.Add(player);
            if (player == PhotonNetwork.LocalPlayer) Raise(t => t.OnJoinedRoom());
            else if (room == PhotonNetwork.CurrentRoom) Raise(t => t.OnPlayerEnteredRoom(player));
        }

        public static void Leave(Player player)
        {
            Room room = RoomOf(player);
            bool local = player == PhotonNetwork.LocalPlayer, seen = room == PhotonNetwork.CurrentRoom;
            room.Players.Remove(player);
            if (room.Players.Count == 0) Rooms.Remove(room);
            if (local) Raise(t => t.OnLeftRoom());
            else if (seen) Raise(t => t.OnPlayerLeftRoom(player));
        }

        private static void Raise(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (MonoBehaviourPunCallbacks target in targets.ToList())
                callback(target);
        }
    }
}
