/*
 * Tints the three mask buttons to show which masks are locked, unlocked or chosen, and sets
 * PlayerStats.currentMask when an unlocked button is pressed. It redraws when enabled, after its
 * own selections, and whenever PlayerStats raises OnStatsChanged. The subscription lasts only from
 * OnEnable to OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskSelectionUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    private PlayerStats playerStats;

    [Header("Button Images (drag the Image component from each button)")]
    [SerializeField]
    private Image fireImage;

    [SerializeField]
    private Image waterImage;

    [SerializeField]
    private Image deathImage;

    [Header("Colors")]
    [SerializeField]
    private Color selectedColor = Color.white;

    [SerializeField]
    private Color unselectedColor = new Color(0.45f, 0.45f, 0.45f, 1f);

    [SerializeField]
    private Color lockedColor = Color.black;

    /// <summary>
    /// Awake runs before the first OnEnable, so the lookup is done before the event subscription.
    /// </summary>
    private void Awake()
    {
        if (playerStats == null)
        {
            playerStats = FindObjectOfType<PlayerStats>();
        }
    }

    private void OnEnable()
    {
        if (playerStats != null)
        {
            playerStats.OnStatsChanged += Refresh;
        }

        // Redraws even without an event, so the colours are current each time the panel is
        // enabled.
        Refresh();
    }

    private void OnDisable()
    {
        if (playerStats != null)
        {
            // Unsubscribing keeps PlayerStats from calling Refresh on a disabled or destroyed
            // panel.
            playerStats.OnStatsChanged -= Refresh;
        }
    }

    public void SelectFire()
    {
        // Pressing a locked mask does nothing, and its button stays in lockedColor.
        if (playerStats.fireUnlocked)
        {
            SetMask(PlayerStats.MaskType.Fire);
        }
    }

    public void SelectWater()
    {
        if (playerStats.waterUnlocked)
        {
            SetMask(PlayerStats.MaskType.Water);
        }
    }

    public void SelectDeath()
    {
        if (playerStats.deathUnlocked)
        {
            SetMask(PlayerStats.MaskType.Death);
        }
    }

    private void SetMask(PlayerStats.MaskType mask)
    {
        playerStats.currentMask = mask;
        Refresh();
    }

    private void Refresh()
    {
        if (playerStats == null)
        {
            return;
        }

        ApplyVisuals(PlayerStats.MaskType.Fire, fireImage, playerStats.fireUnlocked);
        ApplyVisuals(PlayerStats.MaskType.Water, waterImage, playerStats.waterUnlocked);
        ApplyVisuals(PlayerStats.MaskType.Death, deathImage, playerStats.deathUnlocked);
    }

    private void ApplyVisuals(PlayerStats.MaskType mask, Image img, bool unlocked)
    {
        if (img == null)
        {
            return;
        }

        if (!unlocked)
        {
            img.color = lockedColor;
            return;
        }

        // Lock state wins over selection: a locked mask gets lockedColor even if currentMask names
        // it.
        img.color = playerStats.currentMask == mask ? selectedColor : unselectedColor;
    }
}
