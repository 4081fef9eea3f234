/*
 * Mirrors the player's experience every frame on a UI fill image and as "current / needed" text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExpBarManager : MonoBehaviour
{
    [SerializeField]
    private PlayerStats playerStats;

    [SerializeField]
    private Image fillImage;

    [SerializeField]
    private TMP_Text expText;

    private void Update()
    {
        if (playerStats == null)
        {
            return;
        }

        // The fill is the share of the level reached, so 30 of 100 EXP gives 0.3.
        float fill = playerStats.CurrentEXP / playerStats.ExpToNextLevel;
        fillImage.fillAmount = fill;

        if (expText != null)
        {
            // Flooring shows 99.9 EXP as 99, so the text never reads as a full level too early.
            expText.text = $"{Mathf.FloorToInt(playerStats.CurrentEXP)} / {Mathf.FloorToInt(playerStats.ExpToNextLevel)}";
        }
    }
}
