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
        Input.SetAxis("Horizontal", -1);
        Engine.Run(3);
        Assert.True(player.transform.position.x < 0);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.Equal(40, animator.GetFloat("Speed"));

        Input.Press("Jump");
        Engine.Run(3);
        Assert.True(animator.GetBool("isJumping"));
        Assert.True(player.transform.position.y > 0.3f);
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

        Box(Make("Dummy", 20, 0, "Player"), false);
        GameObject left = Potion(20);
        Engine.Frame();
        Assert.False(left == null);
        Assert.Contains("missing CharacterController2D", log.ToString());
    }
}
