/*
 * Handlers for UI buttons that set PlayerStats.currentMask and then close the mask window.
 */
using UnityEngine;

public class MaskButtonActions : MonoBehaviour
{
    [SerializeField]
    private PlayerStats playerStats;

    [SerializeField]
    private GameObject maskWindow;

    private void Awake()
    {
        if (playerStats == null)
        {
            playerStats = FindObjectOfType<PlayerStats>();
        }
    }

    public void SelectFireMask()
    {
        SetMask(PlayerStats.MaskType.Fire);
    }

    public void SelectWaterMask()
    {
        SetMask(PlayerStats.MaskType.Water);
    }

    public void SelectDeathMask()
    {
        SetMask(PlayerStats.MaskType.Death);
    }

    /// <summary>
    /// There is no unlock check here. When ClassAndElementSelection watches the same PlayerStats,
    /// its Update sets a locked choice back to the last accepted mask. The window closes either
    /// way.
    /// </summary>
    private void SetMask(PlayerStats.MaskType mask)
    {
        playerStats.currentMask = mask;
        Debug.Log($"Selected mask: {mask}");

        if (maskWindow != null)
        {
            maskWindow.SetActive(false);
        }
    }
}
