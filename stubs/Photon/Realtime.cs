// Stand-in for Photon Realtime (Photon.Realtime) and Photon's Hashtable (ExitGames.Client.Photon): the players,
// rooms and settings that the scripts read.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public class Player
    {
        public int ActorNumber { get; internal set; } = -1;
        public string NickName { get; set; } = "";
        public Hashtable CustomProperties { get; } = new Hashtable();
        public bool IsLocal => this == PhotonNetwork.LocalPlayer;

        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            foreach (KeyValuePair<object, object> entry in propertiesToSet)
            {
                // Values are written at once, and a null value is stored. In Photon a null removes
                // the key, and the change comes back through OnPlayerPropertiesUpdate.
                CustomProperties[entry.Key] = entry.Value;
            }
            return true;
        }
    }

    public class RoomInfo
    {
        public string Name { get; }
        internal RoomInfo(string name) => Name = name;
    }

    public class Room : RoomInfo
    {
        internal Dictionary<int, Player> players = new Dictionary<int, Player>();
        int nextActorNumber = 1;

        internal Room(string name) : base(name) { }

        public int MasterClientId => players.Keys.Min(); // the lowest actor number still in the room

        public Player GetPlayer(int id) => players.TryGetValue(id, out Player player) ? player : null;

        internal Player Add(Player player)
        {
            player.ActorNumber = nextActorNumber++;
            players[player.ActorNumber] = player;
            return player;
        }
    }

    public class AppSettings
    {
        public string AppIdChat, AppVersion, FixedRegion, Server, ProxyServer;
        public bool IsBestRegion => string.IsNullOrEmpty(FixedRegion);
        public bool IsDefaultNameServer => string.IsNullOrEmpty(Server);
        public DebugLevel NetworkLogging = DebugLevel.ERROR;
        public ConnectionProtocol Protocol;
        public bool EnableProtocolFallback = true;
        public int Port;
    }
}

namespace ExitGames.Client.Photon
{
    // A missing key reads as null.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out object value) ? value : null;
            set => base[key] = value;
        }
    }

    public enum ConnectionProtocol { Udp, Tcp }

    public enum DebugLevel { OFF, ERROR, INFO }
}
