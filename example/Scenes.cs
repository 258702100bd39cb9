using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: each scene's objects built in code, as its scene file would hold them. Fields
/// are set right after AddComponent, before the first frame's Start.
/// </summary>
public static class Scenes
{
    public static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.transform.parent = parent;
        return g;
    }

    // A prefab is kept outside the scene.
    public static GameObject Prefab(string name, string tag = "Untagged") => new GameObject(name) { isPrefab = true, tag = tag };

    public static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
    {
        T component = g.AddComponent<T>();
        set?.Invoke(component);
        return component;
    }

    public static BoxCollider2D Box(GameObject g, bool isTrigger, float width = 1, float height = 1) =>
        Add<BoxCollider2D>(g, b => { b.isTrigger = isTrigger; b.size = new Vector2(width, height); });

    // The player: body, box, animator, controller with its ground check, and movement, with the controller's
    // events wired to the movement as the scene wires them.
    public static CharacterController2D Player(float x, float y)
    {
        GameObject player = Make("Player", x, y, "Player");
        Add<Rigidbody2D>(player);
        Box(player, false);
        Animator animator = Add<Animator>(player);
        Transform groundCheck = Make("GroundCheck", x, y - 0.5f, parent: player.transform).transform;
        var controller = Add<CharacterController2D>(player, c => c.groundCheck = groundCheck);
        var movement = Add<PlayerMovement>(player, m => { m.controller = controller; m.animator = animator; });
        controller.OnLandEvent.AddListener(movement.OnLanding);
        controller.OnCrouchEvent.AddListener(movement.OnCrouch);
        return controller;
    }

    public static void MainMenu()
    {
        Add<MainMenu>(Make("MainMenu"));
    }

    // The first level: the run's managers, the HUD, ground, the player, an arrow flying at the player, a chest of
    // potions and the potion shop.
    public static void Level()
    {
        Add<GameManager>(Make("GameManager"), g => g.coins = 25);
        GameObject hud = Make("UIManager");
        Add<UIManager>(hud, u =>
        {
            u.coinText = Add<Text>(Make("CoinText", parent: hud.transform));
            u.potionText = Add<Text>(Make("PotionText", parent: hud.transform));
            u.healthSlider = Add<Slider>(Make("HealthSlider", parent: hud.transform));
        });
        Box(Make("Ground", 0, -1), false, 40);
        Player(0, 0);
        GameObject arrow = Make("Arrow", 3, 0);
        arrow.transform.right = Vector3.left;
        Box(arrow, true, 0.2f, 0.2f);
        Add<Projectile>(arrow);
        GameObject potion = Prefab("HealthPotion");
        Box(potion, true, 0.5f, 0.5f);
        Add<HealthPotion>(potion);
        GameObject chest = Make("Chest", 5, 0);
        Box(chest, true);
        Add<Animator>(chest);
        Add<OpenChest>(chest, c => c.healthPotionPrefab = potion);
        GameObject panel = Make("PotionShopPanel");
        Box(Make("PotionShop", 10, 0), true, 2, 2).gameObject.AddComponent<HealthPotionStore>().potionShopUI = panel;
    }
}
