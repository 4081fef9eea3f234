/*
 * Shows the player's stats in a window that the C key opens and closes. Four buttons spend unspent
 * points through the PlayerStats upgrade methods. The text refreshes when the window opens and on
 * each OnStatsChanged event while it is open, and the plus buttons appear only while points
 * remain. Awake looks up playerStats before OnEnable subscribes to its event.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StatusWindowUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private PlayerStats playerStats;
    [SerializeField] private GameObject windowRoot; // Panel/GameObject-ul care se deschide/închide

    [Header("Text Fields")]
    [SerializeField] private TMP_Text hpText;
    [SerializeField] private TMP_Text defenceText;
    [SerializeField] private TMP_Text attackText;
    [SerializeField] private TMP_Text attackSpeedText;
    [SerializeField] private TMP_Text expText;

    [Header("Upgrade UI")]
    [SerializeField] private TMP_Text pointsText;
    [SerializeField] private Button plusHpButton;
    [SerializeField] private Button plusDefenceButton;
    [SerializeField] private Button plusAttackButton;
    [SerializeField] private Button plusAttackSpeedButton;

    private bool isOpen;

    private void Awake()
    {
        // Awake runs before OnEnable, so a PlayerStats found here is already set when the event
        // subscription happens.
        if (playerStats == null)
            playerStats = FindObjectOfType<PlayerStats>();
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled window gets no stat events.
        if (playerStats != null)
            playerStats.OnStatsChanged += OnStatsChanged;
    }

    private void OnDisable()
    {
        if (playerStats != null)
            playerStats.OnStatsChanged -= OnStatsChanged;
    }

    private void Start()
    {
        // The window starts hidden, which matches isOpen being false.
        if (windowRoot != null)
            windowRoot.SetActive(false);

        isOpen = false;

        // buttons
        if (plusHpButton != null)
            plusHpButton.onClick.AddListener(() => { playerStats.UpgradeMaxHP(5f); });

        if (plusDefenceButton != null)
            plusDefenceButton.onClick.AddListener(() => { playerStats.UpgradeDefence(1f); });

        if (plusAttackButton != null)
            plusAttackButton.onClick.AddListener(() => { playerStats.UpgradeAttack(1f); });

        if (plusAttackSpeedButton != null)
            plusAttackSpeedButton.onClick.AddListener(() => { playerStats.UpgradeAttackSpeed(0.1f); });
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Each key press flips the state, so pressing twice opens and then closes the window.
            isOpen = !isOpen;

            if (windowRoot != null)
                windowRoot.SetActive(isOpen);

            if (isOpen)
                Refresh();
        }
    }

    private void OnStatsChanged()
    {
        // Events that arrive while the window is closed are skipped; the next opening refreshes
        // anyway.
        if (isOpen)
            Refresh();
    }

    private void Refresh()
    {
        // Without a PlayerStats the texts keep whatever they showed before.
        if (playerStats == null) return;

        // HP
        if (hpText != null)
            hpText.text = $"{Mathf.CeilToInt(playerStats.CurrentHP)} / {Mathf.CeilToInt(playerStats.MaxHP)}";

        // Defence
        if (defenceText != null)
            defenceText.text = $"{playerStats.Defence:0}";

        // Attack
        if (attackText != null)
            attackText.text = $"{playerStats.Attack:0}";

        // Attack speed
        if (attackSpeedText != null)
            attackSpeedText.text = $"{playerStats.AttackSpeed:0.0}";

        // EXP
        if (expText != null)
        {
            // Experience is rounded down, so 9.9 shows as 9. HP above is rounded up, so 12.2 of 50
            // shows as "13 / 50".
            int current = Mathf.FloorToInt(playerStats.CurrentEXP);
            int needed = Mathf.FloorToInt(playerStats.ExpToNextLevel);
            expText.text = $"{current} / {needed}";
        }

        // Points
        if (pointsText != null)
            pointsText.text = $"Points: {playerStats.UnspentPoints}";

        // With 0 points all four plus buttons are hidden, so no upgrade can be clicked.
        bool canUpgrade = playerStats.UnspentPoints > 0;
        if (plusHpButton != null) plusHpButton.gameObject.SetActive(canUpgrade);
        if (plusDefenceButton != null) plusDefenceButton.gameObject.SetActive(canUpgrade);
        if (plusAttackButton != null) plusAttackButton.gameObject.SetActive(canUpgrade);
        if (plusAttackSpeedButton != null) plusAttackSpeedButton.gameObject.SetActive(canUpgrade);
    }
}
