/*
 * Tests the lobby, player and weapon spawners, weapon switching, scoreboard and chat helpers
 * against a simulated Unity engine and Photon server. Each test builds its objects with the Scenes
 * helpers, drives them by calling their handlers, pressing keys or advancing the engine, then
 * checks the resulting scene, room and messages sent through PhotonServer. Lobby() and Spawner()
 * build fixtures that several tests share. Because every test gets a freshly reset engine and
 * server, no state carries over from one test to the next.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Chat;
using Photon.Chat.Demo;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

/// <summary>
/// Deriving from Scene gives each test a reset Engine and PhotonServer before it runs, so rooms,
/// prefabs and sent messages start empty.
/// </summary>
public class NetworkTests : Scene
{
    // The Login scene's lobby manager, listing rooms as RoomItems (a label Text under each) under "Content".
    MultiplayerLobbyManager Lobby()
    {
        SceneManager.scenesInBuild.Add("Game");
        GameObject item = Prefab("RoomItem", "RoomItem");
        Add<RoomItem>(item, r => r.roomName = Add<Text>(Make("Label", parent: item.transform)));
        return Add<MultiplayerLobbyManager>(Make("Lobby"), l =>
        {
            l.nicknameInput = Add<InputField>(Make("Nickname"));
            l.roomNameInput = Add<InputField>(Make("RoomName"));
            l.roomItemPrefab = item.GetComponent<RoomItem>();
            l.contentObject = Make("Content").transform;
            l.avatarIndex = 1;
            l.gameSceneName = "Game";
        });
    }

    [Fact]
    public void LobbyConnectsListsRoomsAndJoinsTheClickedOne()
    {
        MultiplayerLobbyManager lobby = Lobby();
        Engine.Frame();
        lobby.OnClickConnect();
        Assert.False(PhotonNetwork.IsConnected);
        lobby.nicknameInput.text = "Ann";
        lobby.OnClickConnect();
        Assert.True(PhotonNetwork.IsConnected);
        PhotonServer.AddRoom("Arena");
        PhotonServer.AddRoom("Pit");
        // The rooms are added on the server side, so one frame has to pass before the lobby lists
        // them.
        Engine.Frame();
        RoomItem[] items = GameObject.FindGameObjectsWithTag("RoomItem").Select(g => g.GetComponent<RoomItem>()).ToArray();
        Assert.Equal(new[] { "Arena", "Pit" }, items.Select(i => i.roomName.text));
        // Every listed item must be parented under contentObject.
        Assert.All(items, i => Assert.Equal(lobby.contentObject, i.transform.parent));

        // Clicking the second item, "Pit", is expected to join that room and load the game scene.
        items[1].OnClickItem();
        Engine.Frame();
        Assert.Equal(("Pit", "Ann", 1), (PhotonNetwork.CurrentRoom.Name, PhotonNetwork.CurrentRoom.GetPlayer(2).NickName, PhotonNetwork.LocalPlayer.CustomProperties["playerAvatar"]));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LobbyRefusesEmptyRoomNameFailsMissingRoomAndCreatesAsMaster()
    {
        MultiplayerLobbyManager lobby = Lobby();
        lobby.nicknameInput.text = "Ann";
        lobby.OnClickConnect();
        lobby.OnClickCreate();
        lobby.JoinRoom("Nowhere");
        Engine.Frame();
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        lobby.roomNameInput.text = "Mine";
        // Creating a named room makes the local player the master client and moves to the game
        // scene.
        lobby.OnClickCreate();
        Engine.Frame();
        Assert.True(PhotonNetwork.IsMasterClient);
        Assert.Equal(("Mine", "Game"), (PhotonNetwork.CurrentRoom.Name, SceneManager.GetActiveScene().name));
    }

    [Fact]
    public void SpawnerInstantiatesTheChosenAvatarAtASpawnPoint()
    {
        PhotonNetwork.CreateRoom("Arena");
        // Avatar 1 picks the second entry of playerPrefabs, which is the mage.
        PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { "playerAvatar", 1 } });
        GameObject knight = Prefab("Knight", "Player"), mage = Prefab("Mage", "Player");
        Add<PhotonView>(mage);
        PhotonNetwork.Prefabs["Knight"] = knight;
        PhotonNetwork.Prefabs["Mage"] = mage;
        Add<PlayerSpawner>(Make("Spawner"), s => { s.playerPrefabs = new[] { knight, mage }; s.spawnPoints = new[] { Make("P0", 5).transform, Make("P1", -5).transform }; });
        Engine.Frame();
        GameObject spawned = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(("Mage", 5f, true), (spawned.name, System.Math.Abs(spawned.transform.position.x), spawned.GetComponent<PhotonView>().IsMine));
    }

    [Fact]
    public void OwnerKeysSwitchWeaponsThroughTheRpc()
    {
        PhotonNetwork.CreateRoom("Arena");
        GameObject fighter = Prefab("Fighter");
        Add<PhotonView>(fighter);
        Add<WeaponManager>(fighter, w => { w.sword = Make("Sword", parent: fighter.transform); w.bow = Make("Bow", parent: fighter.transform); });
        PhotonNetwork.Prefabs["Fighter"] = fighter;
        // PhotonNetwork.Instantiate makes this copy locally owned. The plain Object.Instantiate
        // copy below is assigned to Bob instead.
        WeaponManager mine = PhotonNetwork.Instantiate("Fighter", Vector3.zero, Quaternion.identity).GetComponent<WeaponManager>();
        WeaponManager theirs = Object.Instantiate(fighter, Vector3.zero, Quaternion.identity).GetComponent<WeaponManager>();
        theirs.GetComponent<PhotonView>().Owner = PhotonServer.Join("Bob");
        // Alpha2 should hide the sword and show the bow on the owned fighter only, and send one
        // "SwitchWeapon" message with "bow".
        Input.Press(KeyCode.Alpha2);
        Engine.Frame();
        Assert.Equal((false, true), (mine.sword.activeSelf, mine.bow.activeSelf));
        Assert.Equal((null, "SwitchWeapon", "bow"), (PhotonServer.sent[0].to, PhotonServer.sent[0].method, PhotonServer.sent[0].parameters[0]));
        // Bob's copy ignores the key and keeps both weapons active as built.
        Assert.Equal((true, true), (theirs.sword.activeSelf, theirs.bow.activeSelf));
        Input.Press(KeyCode.Alpha1);
        Engine.Frame();
        Assert.Equal((true, false), (mine.sword.activeSelf, mine.bow.activeSelf));
    }

    WeaponSpawner Spawner()
    {
        GameObject axe = Prefab("Axe", "Weapon");
        PhotonNetwork.Prefabs["Axe"] = axe;
        return Add<WeaponSpawner>(Make("Spawner", 10), s => { s.weaponPrefab = axe; s.spawnInterval = 1; s.spawnRadius = 2; s.spawnDuration = 2.5f; });
    }

    [Fact]
    public void MasterSpawnsWeaponsInRadiusAndClearsThemAfterDuration()
    {
        PhotonNetwork.CreateRoom("Arena");
        Spawner();
        Engine.Run(100);
        GameObject[] weapons = GameObject.FindGameObjectsWithTag("Weapon");
        Assert.Equal(2, weapons.Length);
        Assert.All(weapons, w => Assert.InRange((w.transform.position - new Vector3(10, 0)).magnitude, 0, 2));
        // Thirty more frames pass spawnDuration, and every spawned weapon is expected to be gone.
        Engine.Run(30);
        Assert.Equal(0, Count("Weapon"));
    }

    [Fact]
    public void NonMasterSpawnsNoWeaponsUntilTheMasterLeaves()
    {
        Room arena = PhotonServer.AddRoom("Arena");
        PhotonNetwork.JoinRoom("Arena");
        Spawner();
        Engine.Run(60);
        Assert.Equal(0, Count("Weapon"));
        PhotonServer.Leave(arena.GetPlayer(1));
        Engine.Run(30);
        Assert.Equal(1, Count("Weapon"));
    }

    [Fact]
    public void ScoreboardCountsKillsSyncsDropsLeaversAndSkipsBadPairs()
    {
        PhotonNetwork.NickName = "Ann";
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.CreateRoom("Arena");
        GameObject row = Prefab("Row", "Row");
        Add<Text>(row);
        GameObject board = Make("Scoreboard");
        PhotonView view = Add<PhotonView>(board);
        // Both fields are private serialized fields, so they are set by reflection, the way a
        // scene file would set them.
        ScoreboardManager scores = Add<ScoreboardManager>(board, s => { Set(s, "scorePrefab", row.GetComponent<Text>()); Set(s, "scoreboardContent", Make("Content").transform); });
        // Rows advances one frame so the board can rebuild, then returns the row texts in the
        // order they are found.
        string[] Rows() { Engine.Frame(); return GameObject.FindGameObjectsWithTag("Row").Select(r => r.GetComponent<Text>().text).ToArray(); }
        Assert.Equal(new[] { "Ann: 0" }, Rows());
        Player bob = PhotonServer.Join("Bob");
        // Bob joining should send him the current scores as actor,kills pairs; "1,0" is Ann as
        // actor 1 with no kills.
        Assert.Equal((bob, "SyncScores", "1,0"), (PhotonServer.sent[0].to, PhotonServer.sent[0].method, PhotonServer.sent[0].parameters[0]));
        scores.AddKill(bob);
        scores.AddKill(bob);
        Assert.Equal(new[] { "Ann: 0", "Bob: 2" }, Rows());
        scores.AddKill(PhotonServer.Join("Cy"));
        Assert.Equal(new[] { "Ann: 0", "Bob: 2", "Cy: 1" }, Rows());
        // Rows stack downward 50 units apart, starting at y = 0.
        Assert.Equal(new[] { 0f, -50f, -100f }, GameObject.FindGameObjectsWithTag("Row").Select(r => r.GetComponent<Text>().rectTransform.anchoredPosition.y));
        PhotonServer.Leave(bob);
        Assert.Equal(new[] { "Ann: 0", "Cy: 1" }, Rows());
        // The string is read as actor,kills pairs, as in "1,0" above, and replaces the whole
        // table. The pair with a non-numeric kill count, the pair for actor 9 and the trailing
        // unpaired 7 are expected to be skipped, so only Ann remains, with 3 kills, and Cy's row
        // drops out.
        view.RPC("SyncScores", RpcTarget.All, "1,x,1,3,9,4,7");
        Assert.Equal(new[] { "Ann: 3" }, Rows());
    }

    [Fact]
    public void ChannelSelectorShowsItsNameAndTheChannelOnClick()
    {
        ChatGui gui = Add<ChatGui>(Make("Chat"), g => g.channelText = Add<Text>(Make("ChannelText")));
        gui.channels["Region"] = new List<string> { "hi", "bye" };
        GameObject button = Make("Selector");
        Text label = Add<Text>(Make("Label", parent: button.transform));
        ChannelSelector selector = Add<ChannelSelector>(button);
        // SetChannel writes the channel name into the Text on the selector's child label.
        selector.SetChannel("Region");
        Assert.Equal("Region", label.text);
        ((IPointerClickHandler)selector).OnPointerClick(new PointerEventData());
        // Clicking shows that channel's messages joined by newlines in the chat's channelText.
        Assert.Equal("hi\nbye", gui.channelText.text);
    }

    [Fact]
    public void ChatAppIdCheckerWarnsUntilTheAppIdIsSet()
    {
        ChatAppIdCheckerUI checker = Add<ChatAppIdCheckerUI>(Make("Checker"), c => c.Description = Add<Text>(Make("Description")));
        Engine.Frame();
        // While AppIdChat is unset, the description carries a warning; once it is set, the next
        // frame clears the text.
        Assert.Contains("WARNING", checker.Description.text);
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "chat-id";
        Engine.Frame();
        Assert.Equal("", checker.Description.text);
    }

    [Fact]
    public void ChatSettingsCopyTheAppSettingsWithNullsForDefaults()
    {
        var settings = new AppSettings { AppIdChat = "id", AppVersion = "1.0", FixedRegion = "eu", Server = "names.local", Port = 5058, ProxyServer = "proxy", Protocol = ConnectionProtocol.Tcp, NetworkLogging = DebugLevel.INFO, EnableProtocolFallback = false };
        ChatAppSettings chat = settings.GetChatSettings();
        Assert.Equal(("id", "1.0", "eu", "names.local", (ushort)5058, "proxy"), (chat.AppIdChat, chat.AppVersion, chat.FixedRegion, chat.Server, chat.Port, chat.ProxyServer));
        Assert.Equal((ConnectionProtocol.Tcp, DebugLevel.INFO, false), (chat.Protocol, chat.NetworkLogging, chat.EnableProtocolFallback));
        settings.FixedRegion = "";
        settings.Server = "";
        chat = settings.GetChatSettings();
        // Empty FixedRegion and Server values are copied as null, while other fields, such as Port
        // narrowed to ushort, are copied as they are.
        Assert.Equal((null, null), (chat.FixedRegion, chat.Server));
    }
}
