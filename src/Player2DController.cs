using UnityEngine;

/// <summary>
/// Moves the player and drives the MoveX and MoveY animator floats from smoothed axis input.
/// </summary>
public class Player2DController : MonoBehaviour
{
    private Animator animator;
    private Rigidbody2D rb;
    
    [Header("Movement")]
    public float moveSpeed = 5f;
    public float animationDeadzone = 0.1f;
    
    [Header("Animation Smoothing")]
    public float inputSmoothing = 10f;
    
    private Vector2 lastDirection = Vector2.down;
    private Vector2 rawInput;
    private Vector2 smoothedInput;
    private bool hasExternalInput;
    private float runMultiplier = 1f;

    void Start()
    {
        // An Animator on this object is required; a Rigidbody2D is optional.
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        
        // Start from idle facing down
        animator.SetFloat("MoveX", 0);
        animator.SetFloat("MoveY", 0);
        animator.SetFloat("Speed", 0);
    }

    /// <summary>
    /// The Lerp factor is deltaTime times inputSmoothing. At 60 fps and 10 it is about 0.17, so
    /// each frame closes about 17% of the remaining gap, and any factor above 1 snaps straight to
    /// the raw input.
    /// </summary>
    void Update()
    {
        // Get raw input, unless SetMovement has given it for this frame
        if (!hasExternalInput)
        {
            rawInput = new Vector2(
                Input.GetAxisRaw("Horizontal"),
                Input.GetAxisRaw("Vertical")
            );
            runMultiplier = 1f;
        }
        hasExternalInput = false;
        
        // Smooth input to prevent jerky motion
        smoothedInput = Vector2.Lerp(smoothedInput, rawInput, Time.deltaTime * inputSmoothing);
        
        // Apply deadzone
        Vector2 input = ApplyDeadzone(smoothedInput);
        
        // Normalize for consistent speed
        Vector2 normalizedInput = input.normalized;
        
        // Update animation
        UpdateAnimation(input);
        
        // Apply movement with velocity for smoother physics
        if (rb != null)
        {
            // Normalized input gives full moveSpeed once past the deadzone, whatever the smoothed
            // magnitude. A velocity needs no deltaTime, while the Translate fallback does.
            rb.linearVelocity = normalizedInput * moveSpeed * runMultiplier;
        }
        else
        {
            transform.Translate(normalizedInput * moveSpeed * runMultiplier * Time.deltaTime);
        }
    }
    
    /// <summary>
    /// Smoothed input below animationDeadzone (0.1) counts as zero, which cuts off the long tail of
    /// the Lerp as input decays.
    /// </summary>
    Vector2 ApplyDeadzone(Vector2 input)
    {
        // Only apply deadzone to determine if we should move
        if (input.magnitude < animationDeadzone)
        {
            return Vector2.zero;
        }
        return input;
    }
    
    void UpdateAnimation(Vector2 input)
    {
        bool isMoving = input.magnitude > 0.01f;
        float moveX;
        float moveY;
        
        if (isMoving)
        {
            // Store last direction
            lastDirection = input.normalized;
            
            // Set animation directions when moving
            moveX = input.normalized.x;
            moveY = input.normalized.y;
        }
        else
        {
            // Set animation to lastDirection when idle
            moveX = lastDirection.x * 0.1f;
            // When idle, the facing is kept at one tenth of its length, so the direction survives
            // while the magnitude stays small.
            moveY = lastDirection.y * 0.1f;
        }
        
        animator.SetFloat("MoveX", moveX);
        animator.SetFloat("MoveY", moveY);
        
        // Debug visualization
        DebugVisualization(moveX, moveY, isMoving);
    }
    
    void DebugVisualization(float x, float y, bool moving)
    {
        // Draw movement direction in Scene view
        Debug.DrawRay(transform.position, new Vector3(x, y, 0) * 2f, 
            moving ? Color.green : Color.yellow);
            
        // Log direction changes
        if (Input.GetKeyDown(KeyCode.Space))
        {
            string state = moving ? "WALK" : "IDLE";
            Debug.Log($"{state} | X:{x:F2} Y:{y:F2} | Dir: {GetDirectionName(x, y)}");
        }
    }
    
    string GetDirectionName(float x, float y)
    {
        if (Mathf.Abs(x) > Mathf.Abs(y))
        {
            // Ties go to vertical, and zero input reads as DOWN.
            return x > 0 ? "RIGHT" : "LEFT";
        }
        else
        {
            return y > 0 ? "UP" : "DOWN";
        }
    }
    
    // External control methods
    public void SetMovement(Vector2 direction, bool isRunning = false)
    {
        // For external control (AI, cutscenes, etc.)
        // It stands in for the axes in the next Update; call it each frame to keep control.
        rawInput = direction;
        hasExternalInput = true;
        runMultiplier = 1f;
        
        if (isRunning)
        {
            // Running is 1.5 times moveSpeed for this movement; moveSpeed itself is left as set.
            runMultiplier = 1.5f;
        }
    }
    
    public void ForceIdleDirection(Vector2 direction)
    {
        // Force a specific idle direction
        lastDirection = direction.normalized;
        animator.SetFloat("MoveX", lastDirection.x * 0.1f);
        animator.SetFloat("MoveY", lastDirection.y * 0.1f);
    }
    
    // Visual debug in Scene view
    void OnDrawGizmos()
    {
        // The animator is only assigned in Start, so nothing is drawn outside play mode.
        if (!Application.isPlaying) return;
        
        // Draw last known direction
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position + (Vector3)lastDirection, 0.1f);
        
        // Draw current facing
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, new Vector3(
            animator.GetFloat("MoveX"), 
            animator.GetFloat("MoveY"), 
            0));
    }
}
