// Stand-in for Photon PUN 2 (Photon.Pun): one local client in one process, talking to the in-process stand-in of
// the server in PhotonServer.cs. Callbacks are raised at once, on every enabled MonoBehaviourPunCallbacks in the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        public static ServerSettings PhotonServerSettings = new ServerSettings();
        public static bool IsConnected { get; internal set; }
        public static Player LocalPlayer { get; internal set; } = new Player();
        public static Room CurrentRoom { get; internal set; }
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static bool IsMasterClient => CurrentRoom != null && CurrentRoom.MasterClientId == LocalPlayer.ActorNumber;
        internal static bool inLobby;

        // Stand-in only: the prefabs that a Resources folder would hold, by name.
        public static Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        public static bool ConnectUsingSettings()
        {
            IsConnected = true;
            Callback(c => c.OnConnectedToMaster());
            return true;
        }

        public static bool JoinLobby()
        {
            inLobby = true;
            PhotonServer.ListRooms();
            return true;
        }

        public static bool CreateRoom(string roomName)
        {
            if (PhotonServer.rooms.ContainsKey(roomName))
            {
                // A taken name returns false here with no callback; in PUN the server's refusal
                // comes through OnCreateRoomFailed.
                return false;
            }
            Enter(PhotonServer.rooms[roomName] = new Room(roomName));
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!PhotonServer.rooms.TryGetValue(roomName, out Room room))
            {
                Callback(c => c.OnJoinRoomFailed(32758, "Game does not exist"));
                return false;
            }
            Enter(room);
            return true;
        }

        static void Enter(Room room)
        {
            room.Add(LocalPlayer);
            CurrentRoom = room;
            inLobby = false;
            Callback(c => c.OnJoinedRoom());
        }

        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Object.Instantiate(Prefabs[prefabName], position, rotation);
            PhotonView view = copy.GetComponent<PhotonView>();
            if (view != null)
            {
                view.Owner = LocalPlayer;
            }
            return copy;
        }

        /// <summary>
        /// Only the local object is destroyed here; PUN also removes it on the other clients.
        /// </summary>
        public static void Destroy(GameObject targetGo) => Object.Destroy(targetGo);

        internal static void Callback(Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (MonoBehaviourPunCallbacks c in Object.FindObjectsOfType<MonoBehaviourPunCallbacks>().Where(c => c.enabled))
            {
                call(c);
            }
        }
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    /// <summary>
    /// Only two targets here; PUN's RpcTarget also has MasterClient and buffered and via-server
    /// targets.
    /// </summary>
    public enum RpcTarget { All, Others }

    public class PhotonView : MonoBehaviour
    {
        // Stand-in: set by PhotonNetwork.Instantiate; a view of the scene has none and is the master client's.
        public Player Owner;
        public bool IsMine => Owner == null ? PhotonNetwork.IsMasterClient : Owner.IsLocal;

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            PhotonServer.sent.Add((null, methodName, parameters));
            if (target != RpcTarget.Others)
            {
                Execute(methodName, parameters);
            }
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (targetPlayer.IsLocal)
            {
                Execute(methodName, parameters);
            }
            else
            {
                PhotonServer.sent.Add((targetPlayer, methodName, parameters));
            }
        }

        // Runs the method of that name on this object's scripts, private ones included; it must be a [PunRPC].
        void Execute(string methodName, object[] parameters)
        {
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (script.Method(methodName)?.IsDefined(typeof(PunRPC)) == false)
                {
                    Debug.LogError("PhotonView: " + methodName + " is not marked [PunRPC].");
                }
                else
                {
                    script.Send(methodName, parameters);
                }
            }
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }
}
