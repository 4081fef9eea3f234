/*
 * Hides the mask window when the scene starts and then shows or hides it each time the key is
 * pressed.
 */
using UnityEngine;

public class MaskWindowToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject maskWindow;

    [SerializeField]
    private KeyCode toggleKey = KeyCode.V;

    private void Start()
    {
        if (maskWindow != null)
        {
            maskWindow.SetActive(false);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(toggleKey) && maskWindow != null)
        {
            // If this component sits on maskWindow itself, hiding the window stops this Update,
            // and the key can no longer reopen it.
            maskWindow.SetActive(!maskWindow.activeSelf);
        }
    }
}
