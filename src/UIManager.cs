/*
 * Keeps one persistent UIManager. Awake stores the first instance in the static Instance and keeps
 * it across scene loads, destroying any later copy. Start and every Update copy GameManager's
 * coins and healthPotions counts into the two Text labels; each update method returns with a
 * warning when its label is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;
    public Text potionText;
    public Text coinText; // Reference to the coin text UI
    public Slider healthSlider; // Reference to the health slider UI

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Debug.Log("UIManager initialized: " + Instance);
        }
        else
        {
            Debug.Log("UIManager duplicate found and destroyed: " + this);
            Destroy(gameObject);
        }
    }

    void Start()
    {
        Debug.Log("UIManager initialized, using GameManager instance: " + GameManager.Instance);
        UpdateCoinText(); // Initialize coin text
        UpdatePotionText(); // Initialize potion text
    }

    void Update()
    {
        // Start reads GameManager.Instance without this check, so GameManager must already exist
        // when UIManager starts.
        if (GameManager.Instance != null)
        {
            Debug.Log("UIManager using GameManager instance: " + GameManager.Instance);
            UpdateCoinText(); // Continuously update coins
            UpdatePotionText();
        }
    }

    public void UpdateCoinText()
    {
        if (coinText == null)
        {
            Debug.LogWarning("CoinText reference is missing in UIManager.");
            return;
        }

        // A leading space is added, so 25 coins shows as " 25".
        coinText.text = " " + GameManager.Instance.coins.ToString();
        Debug.Log("UIManager updated coin text: " + coinText.text);
    }

    public void UpdatePotionText()
    {
        if (potionText == null)
        {
            Debug.LogWarning("PotionText reference is missing in UIManager.");
            return;
        }

        potionText.text = " " + GameManager.Instance.healthPotions.ToString();
        Debug.Log("UIManager updated potion text: " + potionText.text);
    }
}
