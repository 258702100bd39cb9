/*
 * Row in a room list: it shows a room name and, on click, asks the scene's MultiplayerLobbyManager
 * to join the room named in its text.
 */
using UnityEngine.UI;
using UnityEngine;
using Photon.Pun;

public class RoomItem : MonoBehaviour
{
    public Text roomName;

    MultiplayerLobbyManager manager;

    private void Start()
    {
        manager = FindObjectOfType<MultiplayerLobbyManager>();
    }

    public void SetRoomName(string _roomName)
    {
        roomName.text = _roomName;
    }

    public void OnClickItem()
    {
        manager.JoinRoom(roomName.text);
    }
}
