/*
 * Shows the player's current and maximum HP every frame, as a fill ratio and as rounded-up text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HealthBarManager : MonoBehaviour
{
    [SerializeField]
    private PlayerStats playerStats;

    [SerializeField]
    private Image fillImage;

    [SerializeField]
    private TMP_Text hpText;

    private void Update()
    {
        if (playerStats == null)
        {
            return;
        }

        float fill = playerStats.CurrentHP / playerStats.MaxHP;
        fillImage.fillAmount = fill;

        if (hpText != null)
        {
            // Rounding up makes a player with 0.4 HP show 1 rather than 0.
            hpText.text = $"{Mathf.CeilToInt(playerStats.CurrentHP)} / {Mathf.CeilToInt(playerStats.MaxHP)}";
        }
    }
}
