/*
 * Carries the player from the lobby screen into a room. A connect click leads to joining the
 * lobby, lobby updates redraw the room buttons, and both creating and joining end in OnJoinedRoom.
 * Each step waits on a Photon callback, not on the return value of the call before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

/// <summary>
/// The Login scene: connects with a nickname, creates or lists rooms, and on joining one sets "playerAvatar" for
/// PlayerSpawner and loads the game scene.
/// </summary>
public class MultiplayerLobbyManager : MonoBehaviourPunCallbacks
{
    public InputField nicknameInput;
    public InputField roomNameInput;
    public RoomItem roomItemPrefab;
    public Transform contentObject; // Parent of the listed RoomItems
    public int avatarIndex; // Index into PlayerSpawner.playerPrefabs
    public string gameSceneName = "Game";

    private List<RoomItem> roomItems = new List<RoomItem>();

    public void OnClickConnect()
    {
        // A null or empty nickname stops here, before any connection is tried.
        if (string.IsNullOrEmpty(nicknameInput.text))
        {
            Debug.Log("Enter a nickname before connecting.");
            return;
        }
        PhotonNetwork.NickName = nicknameInput.text;
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinLobby();
    }

    public void OnClickCreate()
    {
        if (string.IsNullOrEmpty(roomNameInput.text))
        {
            Debug.Log("Enter a room name before creating a room.");
            return;
        }
        // Entering the room is handled in OnJoinedRoom, the same path that JoinRoom takes.
        PhotonNetwork.CreateRoom(roomNameInput.text);
    }

    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        // All previous items are destroyed before the new list is drawn, so the list is replaced,
        // not merged, and an empty roomList leaves nothing shown.
        foreach (RoomItem item in roomItems)
        {
            Destroy(item.gameObject);
        }
        roomItems.Clear();

        foreach (RoomInfo room in roomList)
        {
            RoomItem newRoom = Instantiate(roomItemPrefab, contentObject);
            newRoom.SetRoomName(room.Name);
            roomItems.Add(newRoom);
        }
    }

    public void JoinRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }

    public override void OnJoinedRoom()
    {
        // Set before LoadLevel, so the index is already on the local player when the next scene
        // loads.
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "playerAvatar", avatarIndex } });
        PhotonNetwork.LoadLevel(gameSceneName);
    }
}
