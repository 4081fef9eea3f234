/*
 * Mirrors the player's current class mask and element mask into two HUD image slots by copying the
 * sprite and color of prepared source images. Update polls PlayerStats each frame and calls
 * Refresh only when either value differs from the cached copy. OnEnable seeds that cache and
 * refreshes once, and Refresh is public so it can also be forced.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentMaskIconsUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private PlayerStats playerStats;

    [Header("Source Images (your prepared UI icons)")]
    [SerializeField] private Image meleeSource;
    [SerializeField] private Image rangedSource;
    [SerializeField] private Image fireSource;
    [SerializeField] private Image waterSource;
    [SerializeField] private Image deathSource;

    [Header("Target Slots (where to display the current icons)")]
    [SerializeField] private Image classTarget;
    [SerializeField] private Image elementTarget;

    [Header("Element behavior")]
    [SerializeField] private bool hideElementWhenNone = true;

    /// <summary>
    /// Cached values compared every frame to detect a change without relying on an event.
    /// </summary>
    private PlayerStats.ClassMaskType lastClass;
    private PlayerStats.MaskType lastMask;

    private void Awake()
    {
        if (playerStats == null)
            playerStats = FindObjectOfType<PlayerStats>();
    }

    private void OnEnable()
    {
        if (playerStats != null)
        {
            lastClass = playerStats.currentClassMask;
            lastMask = playerStats.currentMask;
        }
        Refresh();
    }

    private void Update()
    {
        if (playerStats == null) return;

        if (playerStats.currentClassMask != lastClass || playerStats.currentMask != lastMask)
        {
            lastClass = playerStats.currentClassMask;
            lastMask = playerStats.currentMask;
            Refresh();
        }
    }

    public void Refresh()
    {
        if (playerStats == null) return;

        // ----- CLASS SLOT -----
        if (classTarget != null)
        {
            // Any class value other than Melee shows the ranged icon.
            Image src =
                playerStats.currentClassMask == PlayerStats.ClassMaskType.Melee ? meleeSource
                                                                              : rangedSource;

            classTarget.sprite = src != null ? src.sprite : null;
            classTarget.color = src != null ? src.color : Color.white;
            // A missing source, or one without a sprite, hides the slot instead of showing a blank
            // image.
            classTarget.enabled = classTarget.sprite != null;
        }

        // ----- ELEMENT SLOT -----
        if (elementTarget != null)
        {
            Image src = null;

            switch (playerStats.currentMask)
            {
                case PlayerStats.MaskType.Fire: src = fireSource; break;
                case PlayerStats.MaskType.Water: src = waterSource; break;
                case PlayerStats.MaskType.Death: src = deathSource; break;
                default: src = null; break; // None
            }

            // With no element mask the slot is either disabled or left enabled but fully
            // transparent, depending on hideElementWhenNone.
            if (src == null)
            {
                elementTarget.sprite = null;

                if (hideElementWhenNone)
                {
                    elementTarget.enabled = false;
                }
                else
                {
                    elementTarget.enabled = true;
                    elementTarget.color = new Color(1f, 1f, 1f, 0f);
                }
            }
            else
            {
                // Enabling here and copying the source color undoes either way of hiding used
                // above.
                elementTarget.enabled = true;
                elementTarget.sprite = src.sprite;
                elementTarget.color = src.color;
            }
        }
    }
}
