// The start: the host's part, as Unity would do it. It registers the build's scenes in order, fills each scene when
// it loads, and plays a short scripted run through the frame loop and Input; Debug.Log lines reach the console.
using UnityEngine;
using UnityEngine.SceneManagement;

SceneManager.scenesInBuild.AddRange(new[] { "MainMenu", "Level1" });
SceneManager.sceneLoaded += (scene, mode) =>
{
    if (scene.name == "MainMenu")
    {
        Scenes.MainMenu();
    }
    else
    {
        Scenes.Level();
    }
};
SceneManager.LoadScene(0);
Engine.Frame();
Object.FindObjectOfType<MainMenu>().Play(); // The Play button
Engine.Frame();
System.Console.WriteLine("== Scene: " + SceneManager.GetActiveScene().name);
CharacterController2D player = Object.FindObjectOfType<CharacterController2D>();
Engine.Frame();
Show("start");

Walk(2, "hit by the arrow");
Walk(5, "at the chest");
Engine.Run(75);
Show("after the chest's potions");

Walk(10, "at the potion shop");
Input.Press(KeyCode.E);
Engine.Frame();
System.Console.WriteLine("== Potion shop open: " + GameObject.Find("PotionShopPanel").activeSelf);
Object.FindObjectOfType<HealthPotionStore>().BuyPotion(); // The shop's buy button
Engine.Frame();
Show("after buying a potion");

void Walk(float x, string where)
{
    Input.SetAxis("Horizontal", 1);
    while (player.transform.position.x < x)
    {
        Engine.Frame();
    }
    Input.SetAxis("Horizontal", 0);
    Engine.Frame();
    Show(where);
}

void Show(string when)
{
    UIManager hud = UIManager.Instance;
    System.Console.WriteLine($"== {when}: x {player.transform.position.x:F1}, coins{hud.coinText.text}, potions{hud.potionText.text}, health {player.GetCurrentHealth()} (slider {hud.healthSlider.value}/{hud.healthSlider.maxValue})");
}
