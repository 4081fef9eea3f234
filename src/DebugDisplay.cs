/*
 * Draws an on-screen IMGUI panel about the player's animation: raw input axes, the MoveX and MoveY
 * animator parameters, warnings when those parameters show motion without matching input, the
 * current state, a reset button and a frame rate. Start caches the Animator and Player2DController
 * from the assigned player, Update toggles visibility with a key, and OnGUI rebuilds the whole
 * panel on each GUI event.
 */
using UnityEngine;

public class DebugDisplay : MonoBehaviour
{
    [Header("Display Settings")]
    public bool showDebugPanel = true;
    /// <summary>
    /// Read with GetKeyDown, so holding the key flips the panel only once.
    /// </summary>
    public KeyCode toggleKey = KeyCode.F3;
    
    public GameObject player;
    private Player2DController playerController;
    private Animator playerAnimator;

    void Start()
    {
        if (player != null)
        {
            // Looked up only once. A player assigned after Start leaves the Animator unset, and
            // the panel stays hidden.
            playerController = player.GetComponent<Player2DController>();
            playerAnimator = player.GetComponent<Animator>();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(toggleKey))
        {
            showDebugPanel = !showDebugPanel;
        }
    }

    void OnGUI()
    {
        // Without a cached Animator there is nothing to read, so no box is drawn at all.
        if (!showDebugPanel || player == null || playerAnimator == null) return;

        // Styles
        GUIStyle headerStyle = new GUIStyle(GUI.skin.label);
        headerStyle.fontSize = 14;
        headerStyle.fontStyle = FontStyle.Bold;
        headerStyle.normal.textColor = Color.white;

        GUIStyle textStyle = new GUIStyle(GUI.skin.label);
        textStyle.fontSize = 12;
        textStyle.normal.textColor = Color.white;

        GUIStyle warningStyle = new GUIStyle(GUI.skin.label);
        warningStyle.fontSize = 12;
        warningStyle.fontStyle = FontStyle.Bold;
        warningStyle.normal.textColor = Color.red;

        GUIStyle valueStyle = new GUIStyle(GUI.skin.label);
        valueStyle.fontSize = 12;
        valueStyle.normal.textColor = Color.yellow;

        // Background box
        GUI.Box(new Rect(10, 10, 320, 220), "DEBUG PANEL - Player Animation");

        // Running vertical position. Each row adds its height so that sections stack below the box
        // title.
        int yPos = 40;
        
        // Input Status Section
        GUI.Label(new Rect(20, yPos, 150, 20), "Input Status:", headerStyle);
        yPos += 20;
        
        // The raw axes have no smoothing, so they show what the keys say this frame, unlike the
        // animator values below.
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");
        
        GUI.Label(new Rect(20, yPos, 100, 20), "Horizontal:", textStyle);
        GUI.Label(new Rect(120, yPos, 100, 20), horizontalInput.ToString("F3"), valueStyle);
        yPos += 18;
        
        GUI.Label(new Rect(20, yPos, 100, 20), "Vertical:", textStyle);
        GUI.Label(new Rect(120, yPos, 100, 20), verticalInput.ToString("F3"), valueStyle);
        yPos += 25;

        // Animator Parameters Section
        GUI.Label(new Rect(20, yPos, 150, 20), "Animator Parameters:", headerStyle);
        yPos += 20;
        
        float moveX = playerAnimator.GetFloat("MoveX");
        float moveY = playerAnimator.GetFloat("MoveY");
        
        GUI.Label(new Rect(20, yPos, 100, 20), "MoveX:", textStyle);
        GUI.Label(new Rect(120, yPos, 100, 20), moveX.ToString("F4"), valueStyle);
        yPos += 18;
        
        GUI.Label(new Rect(20, yPos, 100, 20), "MoveY:", textStyle);
        GUI.Label(new Rect(120, yPos, 100, 20), moveY.ToString("F4"), valueStyle);
        yPos += 25;

        // Player State Section
        GUI.Label(new Rect(20, yPos, 150, 20), "Player State:", headerStyle);
        yPos += 20;
        
        // Check for auto-motion
        bool isAutoMovingUp = moveY > 0.01f && Mathf.Abs(verticalInput) < 0.1f;
        // Sideways uses the absolute value, so Player2DController idling while facing left or
        // right (MoveX of ±0.1) also shows this warning.
        bool isAutoMovingSide = Mathf.Abs(moveX) > 0.01f && Mathf.Abs(horizontalInput) < 0.1f;
        
        // The up check looks only at positive MoveY. Player2DController idling while facing up
        // writes 0.1, which is above 0.01 and raises the warning with no key held.
        // PlayerAnimatorController's idle value of 0.001 stays below it, and facing down never
        // triggers it.
        if (isAutoMovingUp)
        {
            GUI.Label(new Rect(20, yPos, 280, 20), "WARNING: Auto-moving UP detected!", warningStyle);
            yPos += 20;
        }
        
        if (isAutoMovingSide)
        {
            GUI.Label(new Rect(20, yPos, 280, 20), "WARNING: Auto-moving SIDEWAYS detected!", warningStyle);
            yPos += 20;
        }
        
        // Animator state
        AnimatorStateInfo stateInfo = playerAnimator.GetCurrentAnimatorStateInfo(0);
        GUI.Label(new Rect(20, yPos, 100, 20), "State:", textStyle);
        // IsName compares against the state's name, so a state called Base Layer prints that text.
        // Any other state prints its short-name hash as a number.
        GUI.Label(new Rect(120, yPos, 180, 20), stateInfo.IsName("Base Layer") ? "Base Layer" : stateInfo.shortNameHash.ToString(), valueStyle);
        yPos += 20;

        // Controls Section
        GUI.Label(new Rect(20, yPos, 150, 20), "Controls:", headerStyle);
        yPos += 20;
        GUI.Label(new Rect(20, yPos, 280, 20), "F3: Toggle Debug Panel", textStyle);
        yPos += 16;
        
        // Reset button
        if (GUI.Button(new Rect(20, 190, 80, 25), "Reset Anim"))
        {
            // The zeroing lasts only until the next Update of whichever controller writes these
            // parameters every frame.
            playerAnimator.SetFloat("MoveX", 0);
            playerAnimator.SetFloat("MoveY", 0);
            Debug.Log("Animator parameters reset to zero");
        }
        
        // FPS display at bottom
        GUI.Label(new Rect(250, 195, 80, 20), "FPS: " + (1.0f / Time.deltaTime).ToString("F0"), textStyle);
    }
}
