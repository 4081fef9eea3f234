using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuUI : MonoBehaviour
{
    [SerializeField] private string battleSceneName = "Battle";

    public void Play()
    {
        // The scene must be in the build settings, or loading fails.
        SceneManager.LoadScene(battleSceneName);
    }

    public void Quit()
    {
        Application.Quit();

        // Doar ca debug în editor (ca să nu crezi că “nu merge”)
        Debug.Log("Quit (merge doar in build).");
    }
}
