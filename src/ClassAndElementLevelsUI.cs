/*
 * Shows the player's melee, ranged and element levels as "Lv N" texts, redrawing whenever
 * PlayerStats raises OnStatsChanged. The handler is attached in OnEnable and removed in OnDisable,
 * so a disabled panel stops listening, and OnEnable redraws once so the texts are current before
 * any change arrives.
 */
using UnityEngine;
using TMPro;

public class ClassAndElementLevelsUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private PlayerStats playerStats;

    [Header("Class Level Texts")]
    [SerializeField] private TMP_Text meleeLevelText;
    [SerializeField] private TMP_Text rangedLevelText;

    [Header("Element Level Texts")]
    [SerializeField] private TMP_Text fireLevelText;
    [SerializeField] private TMP_Text waterLevelText;
    [SerializeField] private TMP_Text deathLevelText;

    private void Awake()
    {
        // Awake runs before OnEnable, so this lookup finishes before the subscription is
        // attempted.
        if (playerStats == null)
            playerStats = Object.FindObjectOfType<PlayerStats>();
    }

    private void OnEnable()
    {
        if (playerStats != null)
            playerStats.OnStatsChanged += Refresh;

        Refresh();
    }

    private void OnDisable()
    {
        if (playerStats != null)
            playerStats.OnStatsChanged -= Refresh;
    }

    private void Refresh()
    {
        if (playerStats == null) return;

        if (meleeLevelText != null)
            meleeLevelText.text = $"Lv {playerStats.MeleeLevel}";

        if (rangedLevelText != null)
            rangedLevelText.text = $"Lv {playerStats.RangedLevel}";

        if (fireLevelText != null)
            fireLevelText.text = playerStats.fireUnlocked ? $"Lv {playerStats.FireLevel}" : "";

        if (waterLevelText != null)
            waterLevelText.text = playerStats.waterUnlocked ? $"Lv {playerStats.WaterLevel}" : "";

        if (deathLevelText != null)
            deathLevelText.text = playerStats.deathUnlocked ? $"Lv {playerStats.DeathLevel}" : "";
    }
}
