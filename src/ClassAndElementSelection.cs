/*
 * Keeps the player's visible slime skin in step with PlayerStats.currentMask and refuses masks
 * that are still locked. Start resets the mask to None. After that, Update polls every frame: a
 * change to an unlocked mask swaps the skin, and a change to a locked one is written back to the
 * last accepted mask. Other scripts choose a mask only by writing currentMask, and this component
 * does the checking and the visuals.
 */
using UnityEngine;

public class ClassAndElementSelection : MonoBehaviour
{
    [SerializeField]
    private PlayerStats playerStats;

    [Header("Skin GameObjects")]
    [SerializeField]
    private GameObject slimeClassic;

    [SerializeField]
    private GameObject slimeFire;

    [SerializeField]
    private GameObject slimeWater;

    [SerializeField]
    private GameObject slimeDeath;

    /// <summary>
    /// The last mask that passed IsMaskUnlocked and was shown. Update compares against it to notice
    /// changes and to undo locked ones.
    /// </summary>
    private PlayerStats.MaskType lastValidMask;

    /// <summary>
    /// If the inspector left the reference empty, it looks on this GameObject first and then
    /// anywhere in the scene.
    /// </summary>
    private void Awake()
    {
        if (playerStats == null)
        {
            playerStats = GetComponent<PlayerStats>();
        }

        if (playerStats == null)
        {
            playerStats = FindObjectOfType<PlayerStats>();
        }
    }

    private void Start()
    {
        if (playerStats == null)
        {
            return;
        }

        // Any mask set before this Start is dropped, so each scene begins with the classic skin.
        playerStats.currentMask = PlayerStats.MaskType.None;
        lastValidMask = playerStats.currentMask;
        ApplySkin(lastValidMask);
    }

    private void Update()
    {
        if (playerStats == null)
        {
            return;
        }

        if (playerStats.currentMask != lastValidMask)
        {
            if (IsMaskUnlocked(playerStats.currentMask))
            {
                lastValidMask = playerStats.currentMask;
                ApplySkin(lastValidMask);
            }
            else
            {
                // Rolls the choice back. For example, picking Water while waterUnlocked is false
                // leaves the previous mask and skin in place.
                playerStats.currentMask = lastValidMask;
            }
        }
    }

    private bool IsMaskUnlocked(PlayerStats.MaskType mask)
    {
        switch (mask)
        {
            case PlayerStats.MaskType.Fire:
                return playerStats.fireUnlocked;
            case PlayerStats.MaskType.Water:
                return playerStats.waterUnlocked;
            case PlayerStats.MaskType.Death:
                return playerStats.deathUnlocked;
            default:
                // None and any other value count as unlocked, so going back to the classic skin is
                // always allowed.
                return true;
        }
    }

    private void ApplySkin(PlayerStats.MaskType mask)
    {
        // Every skin is hidden first so that at most one stays visible. A skin reference left
        // empty is skipped.
        if (slimeClassic != null)
        {
            slimeClassic.SetActive(false);
        }

        if (slimeFire != null)
        {
            slimeFire.SetActive(false);
        }

        if (slimeWater != null)
        {
            slimeWater.SetActive(false);
        }

        if (slimeDeath != null)
        {
            slimeDeath.SetActive(false);
        }

        switch (mask)
        {
            case PlayerStats.MaskType.Fire:
                if (slimeFire != null)
                {
                    slimeFire.SetActive(true);
                }
                break;
            case PlayerStats.MaskType.Water:
                if (slimeWater != null)
                {
                    slimeWater.SetActive(true);
                }
                break;
            case PlayerStats.MaskType.Death:
                if (slimeDeath != null)
                {
                    slimeDeath.SetActive(true);
                }
                break;
            // None, and any value without its own skin, shows the classic one.
            default:
                if (slimeClassic != null)
                {
                    slimeClassic.SetActive(true);
                }
                break;
        }
    }
}
