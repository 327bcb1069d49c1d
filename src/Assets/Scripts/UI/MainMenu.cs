/*
 * Menu button handlers: start the scene after the active one in build order, open the
 * ExpeditionHyperMode scene, or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    public void PlayGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void PlayHyperMode()
    {
        SceneManager.LoadScene("ExpeditionHyperMode");
    }

    public void QuitGame()
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
