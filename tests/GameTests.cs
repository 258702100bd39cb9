/*
 * Runs the game's scripts against the stub engine. Each test builds objects with the Scene helpers
 * (Make, Box, Add, Prefab, Player, PlayerBox) and sets script fields in the callback passed to
 * Add. It then advances time with Engine.Frame or Engine.Run and drives keys and axes through
 * Input. Finally it asserts on component state, the active scene, the log, object counts or the
 * shapes Gizmos recorded. Removal is checked with Unity-style null comparison after at least one
 * frame, and input is set before the frame that should react to it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class GameTests : Scene
{
    [Fact]
    public void MainMenuPlaysNextSceneOpensLoginAndQuits()
    {
        // MainMenu gets build index 0, Level1 1 and Login 2, so Play must load the scene after the
        // current one in build order, and Multiplayer must load Login by name.
        SceneManager.scenesInBuild.AddRange(new[] { "MainMenu", "Level1", "Login" });
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        MainMenu menu = Add<MainMenu>(Make("MainMenu"));
        menu.Play();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        menu.Multiplayer();
        Engine.Frame();
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        // The three Engine.Frame calls above make frameCount 3, so expecting 3 after Run(5) means
        // Quit must stop any further frames from running.
        menu.Quit();
        Engine.Run(5);
        Assert.Equal(3, Time.frameCount);
    }

    [Fact]
    public void PlayerRunsFacesJumpsLandsAndCrouches()
    {
        Box(Make("Ground", 0, -1), false, 20);
        CharacterController2D player = Player(0, 0);
        Animator animator = player.GetComponent<Animator>();
        // With the horizontal axis at -1 the player must move to negative x and flip by setting
        // localScale.x to -1, while the animator's Speed stays positive at 40.
        Input.SetAxis("Horizontal", -1);
        Engine.Run(3);
        Assert.True(player.transform.position.x < 0);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.Equal(40, animator.GetFloat("Speed"));

        Input.Press("Jump");
        Engine.Run(3);
        Assert.True(animator.GetBool("isJumping"));
        Assert.True(player.transform.position.y > 0.3f);
        // Zeroing the velocity and putting the player back at y 0 on the ground lets one frame
        // register a landing, which must clear isJumping.
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        player.transform.position = new Vector3(0, 0);
        Engine.Frame();
        Assert.False(animator.GetBool("isJumping"));

        Input.Press("Crouch");
        Engine.Run(2);
        Assert.True(animator.GetBool("isCrouching"));
        Input.Release("Crouch");
        Engine.Run(2);
        Assert.False(animator.GetBool("isCrouching"));
    }

    [Fact]
    public void FallBelowThresholdRespawnsAtStart()
    {
        GameObject player = Make("Player", 2, 3);
        Add<PlayerSpawn>(player);
        Engine.Frame();
        // The player was made at (2, 3). At y -9 it stays where it is, while y -11 sends it back,
        // so the fall threshold lies between those two values.
        player.transform.position = new Vector3(8, -9);
        Engine.Frame();
        Assert.Equal(-9, player.transform.position.y);
        player.transform.position = new Vector3(8, -11);
        Engine.Frame();
        Assert.Equal(new Vector3(2, 3), player.transform.position);
    }

    [Fact]
    public void PotionHealsUpToMaxElseIsStoredAndWaitsForAController()
    {
        GameManager game = Add<GameManager>(Make("GameManager"));
        CharacterController2D player = Player(0, 0);
        Engine.Frame();
        // Health goes from 100 to 85 after the damage, and the first potion raises it to 95, so a
        // potion heals 10. The second potion would reach 105 but is capped at 100. A third one at
        // full health goes into GameManager.healthPotions and is destroyed.
        player.TakeDamage(15);
        GameObject Potion(float x) { GameObject p = Make("Potion", x); Box(p, true); Add<HealthPotion>(p); return p; }

        GameObject first = Potion(0);
        Engine.Frame();
        Assert.Equal(95, player.GetCurrentHealth());
        Assert.True(first == null);
        Potion(0);
        Engine.Frame();
        Assert.Equal(100, player.GetCurrentHealth());
        GameObject stored = Potion(0);
        Engine.Frame();
        Assert.Equal(1, game.healthPotions);
        Assert.True(stored == null);

        // The PlayerBox has no CharacterController2D, so a potion touching it is not used up and
        // the script logs the missing component.
        PlayerBox(20);
        GameObject left = Potion(20);
        Engine.Frame();
        Assert.False(left == null);
        Assert.Contains("missing CharacterController2D", log.ToString());
    }

    [Fact]
    public void ChestOpensOnceAndSpawnsPotionsApart()
    {
        GameObject chest = Make("Chest");
        Box(chest, true);
        Animator animator = Add<Animator>(chest);
        Add<OpenChest>(chest, c => { c.healthPotionPrefab = Prefab("Potion", "Potion"); c.numHealthPotions = 3; c.spawnDelay = 0.5f; });
        GameObject player = PlayerBox(0);
        Engine.Frame();
        Assert.True(animator.GetBool("isOpen"));
        // The chest opens on the first frame the player overlaps it and spawns one potion at once.
        // With spawnDelay 0.5, the next potion must not appear within 24 more frames but must
        // appear by 26.
        Assert.Equal(1, Count("Potion"));
        Engine.Run(24);
        Assert.Equal(1, Count("Potion"));
        Engine.Run(2);
        Assert.Equal(2, Count("Potion"));
        // Leaving and re-entering the trigger must not reopen the chest, so after 100 more frames
        // the total stays at numHealthPotions, 3.
        player.transform.position = new Vector3(5, 0);
        Engine.Frame();
        player.transform.position = new Vector3(0, 0);
        Engine.Run(100);
        Assert.Equal(3, Count("Potion"));
    }

    [Fact]
    public void PotionShopTogglesInRangeAndSellsForCoins()
    {
        GameManager game = Add<GameManager>(Make("GameManager"), g => g.coins = 15);
        Text potionText = Add<Text>(Make("PotionText"));
        Add<UIManager>(Make("UIManager"), u => u.potionText = potionText);
        GameObject panel = Make("Panel"), shop = Make("Shop");
        HealthPotionStore store = Add<HealthPotionStore>(shop, s => { s.potionShopUI = panel; s.potionCost = 10; });
        PanelTogglesInRange(shop, panel);
        // Paying potionCost 10 out of 15 coins leaves 5, adds one stored potion and sets the text
        // to " 1" with its leading space. A second buy with only 5 coins changes nothing.
        store.BuyPotion();
        Assert.Equal((5, 1, " 1"), (game.coins, game.healthPotions, potionText.text));
        store.BuyPotion();
        Assert.Equal((5, 1), (game.coins, game.healthPotions));
    }

    // E toggles the panel only while the player stands in the shop's trigger, and leaving closes it.
    static void PanelTogglesInRange(GameObject shop, GameObject panel)
    {
        Box(shop, true, 2, 2);
        // The player box starts at x 5, away from the shop's trigger, so the first E press must
        // leave the panel closed.
        GameObject player = PlayerBox(5);
        Engine.Frame();
        Input.Press(KeyCode.E);
        Engine.Frame();
        Assert.False(panel.activeSelf);
        player.transform.position = new Vector3(0, 0);
        // Inside the trigger each E press flips the panel, so three presses give open, closed,
        // open.
        foreach (bool open in new[] { true, false, true })
        {
            Input.Press(KeyCode.E);
            Engine.Frame();
            Assert.Equal(open, panel.activeSelf);
        }
        player.transform.position = new Vector3(5, 0);
        Engine.Frame();
        Assert.False(panel.activeSelf);
    }

    static GameObject Weapon(string tag, int index)
    {
        GameObject prefab = Prefab(tag, tag);
        Add<Weapon>(prefab, w => w.weaponIndex = index);
        return prefab;
    }

    [Fact]
    public void WeaponShopSellsToTheHolderForCoins()
    {
        GameObject sword = Weapon("Sword", 0), bow = Weapon("Bow", 1);
        GameManager game = Add<GameManager>(Make("GameManager"), g => { g.coins = 25; g.weaponPrefabs = new[] { sword, bow }; });
        WeaponHolder holder = Add<WeaponHolder>(Make("WeaponHolder"));
        WeaponShop shop = Add<WeaponShop>(Make("WeaponShop"), s => { s.swordPrefab = sword; s.bowPrefab = bow; s.swordPrice = 20; s.bowPrice = 10; });
        GameObject panel = Make("Panel"), counter = Make("Counter");
        Add<WeaponShopInteraction>(counter, w => w.weaponShopUI = panel);
        PanelTogglesInRange(counter, panel);
        // Paying bowPrice 10 out of 25 coins leaves 15; the holder equips the bow and its
        // weaponIndex 1 is saved. The sword at 20 then costs more than the 15 left, so coins and
        // indices stay as they were.
        shop.BuyBow();
        Assert.Equal(15, game.coins);
        Assert.Equal("Bow", holder.GetCurrentWeapon().tag);
        Assert.Equal(new[] { 1 }, game.weaponIndices);
        shop.BuySword();
        Assert.Equal(15, game.coins);
        Assert.Equal(new[] { 1 }, game.weaponIndices);
    }

    [Fact]
    public void HolderEquipsFirstSavedWeaponSwitchesReplacesAppendsAndEmpties()
    {
        GameManager game = Add<GameManager>(Make("GameManager"), g =>
        {
            g.weaponPrefabs = new[] { Weapon("Sword", 0), Weapon("Bow", 1) };
            // Index 7 has no prefab among the two given, so the holder must skip it and equip the
            // bow at index 1 first; Alpha2 then selects the second held weapon, the sword.
            g.weaponIndices = new[] { 1, 7, 0 };
        });
        WeaponHolder holder = Add<WeaponHolder>(Make("WeaponHolder"));
        Engine.Frame();
        Assert.Equal("Bow", holder.GetCurrentWeapon().tag);
        Input.Press(KeyCode.Alpha2);
        Engine.Frame();
        GameObject oldSword = holder.GetCurrentWeapon();
        Assert.Equal("Sword", oldSword.tag);
        Input.Press(KeyCode.Alpha1);
        Engine.Frame();
        Assert.Equal("Bow", holder.GetCurrentWeapon().tag);

        // Adding a sword while one is held replaces it: the old one is destroyed and the saved
        // list becomes {1, 0}, which also drops the unknown 7. An Axe with the new index 2 is
        // appended as {1, 0, 2} and equipped before any frame runs.
        holder.AddWeapon(game.weaponPrefabs[0]);
        Engine.Frame();
        Assert.True(oldSword == null);
        Assert.Equal("Sword", holder.GetCurrentWeapon().tag);
        Assert.Equal(new[] { 1, 0 }, game.weaponIndices);
        holder.AddWeapon(Weapon("Axe", 2));
        Assert.Equal("Axe", holder.GetCurrentWeapon().tag);
        Assert.Equal(new[] { 1, 0, 2 }, game.weaponIndices);

        // Removing the weapons clears the holder's children but leaves the saved indices as they
        // were.
        holder.RemoveAllWeapons();
        Engine.Frame();
        Assert.Null(holder.GetComponentInChildren<Weapon>());
        Assert.Equal(new[] { 1, 0, 2 }, game.weaponIndices);
    }

    [Fact]
    public void SwitchWeaponMakesAFreshChild()
    {
        GameObject owner = Make("Player");
        Add<SwitchWeapon>(owner, s => { s.swordPrefab = Prefab("Sword", "Sword"); s.bowPrefab = Prefab("Bow", "Bow"); });
        Input.Press(KeyCode.Alpha1);
        Engine.Frame();
        GameObject sword = GameObject.FindGameObjectWithTag("Sword");
        Assert.Equal(owner.transform, sword.transform.parent);
        Input.Press(KeyCode.Alpha2);
        Engine.Frame();
        Assert.True(sword == null);
        GameObject bow = GameObject.FindGameObjectWithTag("Bow");
        // Pressing Alpha2 again destroys the current bow and makes a new one, so the same key
        // still replaces the child.
        Input.Press(KeyCode.Alpha2);
        Engine.Frame();
        Assert.True(bow == null);
        Assert.Equal(owner.transform, GameObject.FindGameObjectWithTag("Bow").transform.parent);
    }

    [Fact]
    public void PickUpFillsFirstFreeSlotAndStaysWhenFull()
    {
        GameObject player = PlayerBox(0);
        GameObject[] slots = { Make("Slot0"), Make("Slot1") };
        // Slot 0 is already marked full, so the first item must go to slot 1. The items start at x
        // 5, away from the player at x 0, and are moved onto it one at a time.
        InventoryUI inventory = Add<InventoryUI>(player, i => { i.slots = slots; i.isFull = new[] { true, false }; });
        GameObject Item() { GameObject g = Make("Item", 5); Box(g, true); Add<PickUp>(g, p => p.itemButton = Prefab("Button", "Button")); return g; }
        GameObject first = Item(), second = Item();
        Engine.Frame();
        first.transform.position = new Vector3(0, 0);
        Engine.Frame();
        Assert.True(first == null);
        Assert.Equal(new[] { true, true }, inventory.isFull);
        Assert.Equal(slots[1].transform, GameObject.FindGameObjectWithTag("Button").transform.parent);
        // With both slots full, the second item must stay in the scene and no second Button may be
        // made.
        second.transform.position = new Vector3(0, 0);
        Engine.Frame();
        Assert.False(second == null);
        Assert.Equal(1, Count("Button"));
    }

    [Fact]
    public void DoorLoadsTargetSceneOnlyInRange()
    {
        SceneManager.scenesInBuild.Add("Level2");
        GameObject door = Make("Door");
        Box(door, true);
        Add<OpenDoor>(door, d => d.targetScene = "Level2");
        GameObject player = PlayerBox(5);
        Input.Press(KeyCode.E);
        Engine.Frame();
        // The active scene's name is still empty because this test has loaded no scene, which
        // shows that pressing E out of range does nothing.
        Assert.Equal("", SceneManager.GetActiveScene().name);
        player.transform.position = new Vector3(0, 0);
        Input.Press(KeyCode.E);
        Engine.Frame();
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReturnToLobbyLoadsItAndResetsHealthButNotAnUnbuiltScene()
    {
        SceneManager.scenesInBuild.Add("Lobby");
        // Every scene load adds a LobbyManager to the new scene. DontDestroyOnLoad keeps the
        // player across the load, so its health of 100 minus 40, which is 60, must read 100 again
        // afterwards.
        SceneManager.sceneLoaded += (scene, mode) => Add<LobbyManager>(Make("LobbyManager"));
        CharacterController2D player = Player(0, 0);
        Object.DontDestroyOnLoad(player);
        ReturnToLobby back = Add<ReturnToLobby>(Make("Back"), r => r.sceneName = "Lobby");
        Engine.Frame();
        player.TakeDamage(40);
        back.GoToLobby();
        Engine.Run(2);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.Equal(100, player.GetCurrentHealth());

        // A name missing from scenesInBuild must leave Lobby active and log that the scene
        // couldn't be loaded.
        back.sceneName = "Nowhere";
        back.GoToLobby();
        Engine.Frame();
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.Contains("'Nowhere' couldn't be loaded", log.ToString());
    }

    [Fact]
    public void HudShowsCoinsPotionsAndHealth()
    {
        GameManager game = Add<GameManager>(Make("GameManager"), g => { g.coins = 7; g.healthPotions = 2; });
        UIManager hud = Add<UIManager>(Make("UIManager"), u =>
        {
            u.coinText = Add<Text>(Make("CoinText"));
            u.potionText = Add<Text>(Make("PotionText"));
            u.healthSlider = Add<Slider>(Make("HealthSlider"));
        });
        CharacterController2D player = Player(0, 0);
        Engine.Frame();
        // Counts are shown with a leading space, and the slider's maxValue and value both start at
        // the player's full health of 100; after 30 damage the value is 70.
        Assert.Equal((" 7", " 2", 100f, 100f), (hud.coinText.text, hud.potionText.text, hud.healthSlider.value, hud.healthSlider.maxValue));
        game.coins = 9;
        player.TakeDamage(30);
        Engine.Frame();
        Assert.Equal((" 9", 70f), (hud.coinText.text, hud.healthSlider.value));
    }

    [Fact]
    public void ProjectileFliesDamagesAControllerAndExpires()
    {
        CharacterController2D player = Player(0, 0);
        Box(Make("Crate", 2), false);
        GameObject Shot(float x, Vector3 right) { GameObject g = Make("Shot", x); g.transform.right = right; Box(g, true, 0.2f, 0.2f); Add<Projectile>(g); return g; }
        // The left-flying shot starts at x 3, must pass the solid crate at x 2 without stopping,
        // then hit the player for 10 (100 to 90) and be removed. The shot at x 30 flies right and
        // passes x 33 within 18 frames. It is gone after 90 more frames without hitting anything.
        GameObject hit = Shot(3, Vector3.left), miss = Shot(30, Vector3.right);
        Engine.Run(8);
        Assert.True(hit != null);
        Assert.True(hit.transform.position.x < 2);
        Engine.Run(10);
        Assert.True(hit == null);
        Assert.Equal(90, player.GetCurrentHealth());
        Assert.True(miss.transform.position.x > 33);
        Engine.Run(90);
        Assert.True(miss == null);
    }

    [Fact]
    public void MiniBossPatrolsShootsInRangeDiesAndDrawsGizmos()
    {
        GameObject player = Make("Player", 1, 30, "Player");
        GameObject pointA = Make("A", 0), pointB = Make("B", 4), shot = Prefab("Shot", "Shot");
        Add<Rigidbody2D>(shot);
        GameObject boss = Make("Boss", 1);
        Rigidbody2D body = Add<Rigidbody2D>(boss);
        Box(boss, false);
        Animator animator = Add<Animator>(boss);
        MiniBossMovement movement = Add<MiniBossMovement>(boss, m =>
        {
            m.pointA = pointA;
            m.pointB = pointB;
            m.speed = 5;
            m.projectilePrefab = shot;
            m.projectileSpeed = 8;
            m.projectileCooldown = 0.2f;
            m.detectionRange = 6;
        });
        MiniBossSkull skull = Add<MiniBossSkull>(boss, s => { s.animator = animator; s.minibossMovement = movement; s.maxHealth = 20; s.dropChance = 1; s.itemPrefab = Prefab("Item", "Item"); });
        // The player is 30 units above the boss, outside detectionRange 6, so the boss only
        // patrols between A at x 0 and B at x 4. After 30 frames it heads left at velocity -5 with
        // localScale.x -1. After 60 more frames it has turned back, and it has fired nothing.
        Engine.Run(30);
        Assert.Equal(-1, boss.transform.localScale.x);
        Assert.Equal(-5, body.velocity.x);
        Engine.Run(60);
        Assert.Equal(1, boss.transform.localScale.x);
        Assert.Equal(0, Count("Shot"));

        // Three units straight above the boss is inside the range of 6, so a shot must go upward
        // at about projectileSpeed 8.
        player.transform.position = boss.transform.position + new Vector3(0, 3);
        Engine.Run(12);
        GameObject fired = GameObject.FindGameObjectWithTag("Shot");
        Assert.Equal(8, fired.GetComponent<Rigidbody2D>().velocity.y, 0.5f);

        int deaths = 0;
        skull.OnDeath += () => deaths++;
        // 5 damage plays Hurt, and 15 more reaches maxHealth 20 and kills the boss: OnDeath fires
        // once, movement and collider are disabled, the body stops, and dropChance 1 drops one
        // item.
        skull.TakeDamage(5);
        Assert.True(animator.GetBool("Hurt"));
        skull.TakeDamage(15);
        Assert.Equal((1, false, false), (deaths, movement.enabled, boss.GetComponent<Collider2D>().enabled));
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.Equal(1, Count("Item"));

        // The expected gizmos are three wire spheres and one line. The line is white, and the last
        // sphere is red with the detection radius of 6.
        Engine.DrawGizmos();
        Assert.Equal(new[] { "WireSphere", "WireSphere", "Line", "WireSphere" }, Gizmos.drawn.Select(d => d.shape));
        Assert.Equal((6f, Color.red), (Gizmos.drawn[3].radius, Gizmos.drawn[3].color));
        Assert.Equal(Color.white, Gizmos.drawn[2].color);
    }

    [Fact]
    public void RedSkullTurnsAndFiresTowardPlayerAtFireRateAndDies()
    {
        GameObject player = Make("Player", -3, 0, "Player");
        PlayerManager players = Add<PlayerManager>(Make("PlayerManager"));
        GameObject skull = Make("Skull");
        Box(skull, false);
        Animator animator = Add<Animator>(skull);
        Transform spawnPoint = Make("SpawnPoint", 0.5f, 0, parent: skull.transform).transform;
        RedSkull red = Add<RedSkull>(skull, r =>
        {
            r.animator = animator;
            r.playerManager = players;
            r.projectilePrefab = Prefab("Shot", "Shot");
            r.projectileSpawnPoint = spawnPoint;
            r.maxHealth = 20;
            r.dropChance = 0;
            r.itemPrefab = Prefab("Item", "Item");
        });
        // The player at x -3 is to the left, so on the first frame the skull flips to localScale.x
        // -1 and fires a shot pointing left.
        Engine.Frame();
        Assert.Equal(-1, skull.transform.localScale.x);
        Assert.True(GameObject.FindGameObjectWithTag("Shot").transform.right.x < 0);
        // The next shot must come after 24 frames but by 26. Once the player is moved to x -10, no
        // shots come in 50 frames.
        Engine.Run(24);
        Assert.Equal(1, Count("Shot"));
        Engine.Run(2);
        Assert.Equal(2, Count("Shot"));
        player.transform.position = new Vector3(-10, 0);
        Engine.Run(50);
        Assert.Equal(2, Count("Shot"));

        // SetDirection with (0, 1) turns transform.right straight up. 20 damage equals maxHealth
        // and kills the skull, and dropChance 0 drops nothing.
        red.SetDirection(new Vector2(0, 1));
        Assert.Equal(1, skull.transform.right.y, 3);
        int deaths = 0;
        red.OnDeath += () => deaths++;
        red.TakeDamage(20);
        Assert.Equal((1, true, false, false), (deaths, animator.GetBool("isDead"), skull.GetComponent<Collider2D>().enabled, red.enabled));
        Assert.Equal(0, Count("Item"));
    }

    [Fact]
    public void ParallaxFollowsCameraAndLeapfrogs()
    {
        GameObject cam = Make("Camera");
        GameObject layer = Make("Layer", 0, 2);
        Add<SpriteRenderer>(layer, s => s.size = new Vector2(20, 10));
        Add<Parallax>(layer, p => { p.cam = cam; p.parallaxEffect = 0.5f; });
        Engine.Frame();
        // With parallaxEffect 0.5, a camera move of 10 moves the layer 5 while y stays at 2. At
        // camera x 50 the layer follows to 25, then jumps one sprite width of 20 ahead to 45.
        cam.transform.position = new Vector3(10, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(5, 2), layer.transform.position);
        cam.transform.position = new Vector3(50, 0);
        Engine.Run(2);
        Assert.Equal(45, layer.transform.position.x);
    }
}
