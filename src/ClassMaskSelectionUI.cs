/*
 * Lets the player switch between the melee and ranged-mage class masks, writing the choice
 * straight into PlayerStats.currentClassMask and tinting the two button images so only the active
 * one uses selectedColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassMaskSelectionUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private PlayerStats playerStats;

    [Header("Button Images")]
    [SerializeField] private Image meleeImage;
    [SerializeField] private Image rangedImage;

    [Header("Colors")]
    [SerializeField] private Color selectedColor = Color.white;
    [SerializeField] private Color unselectedColor = new Color(0.45f, 0.45f, 0.45f, 1f);

    private void Awake()
    {
        if (playerStats == null)
            playerStats = FindObjectOfType<PlayerStats>();
    }

    private void Start()
    {
        // Paints the class PlayerStats already holds, so the tint is right before any selection is
        // made.
        ApplyVisuals(playerStats.currentClassMask);
    }

    public void SelectMelee()
    {
        SetClass(PlayerStats.ClassMaskType.Melee);
    }

    public void SelectRangedMage()
    {
        SetClass(PlayerStats.ClassMaskType.RangedMage);
    }

    private void SetClass(PlayerStats.ClassMaskType newClass)
    {
        playerStats.currentClassMask = newClass;
        ApplyVisuals(newClass);
        Debug.Log("Selected class mask: " + newClass);
    }

    private void ApplyVisuals(PlayerStats.ClassMaskType selected)
    {
        // For these two class values exactly one image gets selectedColor; any other value leaves
        // both unselected.
        meleeImage.color = selected == PlayerStats.ClassMaskType.Melee ? selectedColor : unselectedColor;
        rangedImage.color = selected == PlayerStats.ClassMaskType.RangedMage ? selectedColor : unselectedColor;
    }
}
