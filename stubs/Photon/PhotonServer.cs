// Stand-in for the Photon cloud server, in process: it holds the rooms and their players. Its public calls are
// stand-in only: the host and the tests play the other clients with them.
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;

namespace Photon.Pun
{
    public static class PhotonServer
    {
        internal static Dictionary<string, Room> rooms = new Dictionary<string, Room>();

        // The RPCs that this client sent for the other clients (to: null for all of them), as the server relays them.
        public static List<(Player to, string method, object[] parameters)> sent = new List<(Player, string, object[])>();

        // A room that another client made; that client is its master (actor 1).
        public static Room AddRoom(string roomName)
        {
            var room = new Room(roomName);
            room.Add(new Player());
            rooms[roomName] = room;
            ListRooms();
            return room;
        }

        // A remote player joins the local player's room.
        public static Player Join(string nickName)
        {
            Player player = PhotonNetwork.CurrentRoom.Add(new Player { NickName = nickName });
            PhotonNetwork.Callback(c => c.OnPlayerEnteredRoom(player));
            return player;
        }

        // A remote player leaves; when it was the master, the lowest actor left takes over.
        public static void Leave(Player player)
        {
            Room room = PhotonNetwork.CurrentRoom;
            int master = room.MasterClientId;
            room.players.Remove(player.ActorNumber);
            PhotonNetwork.Callback(c => c.OnPlayerLeftRoom(player));
            if (room.MasterClientId != master)
            {
                PhotonNetwork.Callback(c => c.OnMasterClientSwitched(room.GetPlayer(room.MasterClientId)));
            }
        }

        public static void Reset()
        {
            rooms.Clear();
            sent.Clear();
            PhotonNetwork.IsConnected = false;
            PhotonNetwork.LocalPlayer = new Player();
            PhotonNetwork.CurrentRoom = null;
            PhotonNetwork.inLobby = false;
            PhotonNetwork.Prefabs.Clear();
            PhotonNetwork.PhotonServerSettings = new ServerSettings();
        }

        internal static void ListRooms()
        {
            if (PhotonNetwork.inLobby)
            {
                PhotonNetwork.Callback(c => c.OnRoomListUpdate(rooms.Values.Cast<RoomInfo>().ToList()));
            }
        }
    }
}
