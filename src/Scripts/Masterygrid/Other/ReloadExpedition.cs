/*
 * Debug hotkeys for scene loading. F5 reloads the active scene, F6 and F7 load fixed scene names,
 * and the active scene is captured in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReloadExpedition : MonoBehaviour
{
    Scene scene;
    Scene previousScene;
    private void Awake() 
    {
        scene = SceneManager.GetActiveScene();
    }
    void Update()
    {
        // Each key is checked separately, so pressing several in one frame queues several loads.
        if(Input.GetKeyDown(KeyCode.F5))
        {
            Reload();
        }

        //for when you just want to test the graphical subtleties
        if (Input.GetKeyDown(KeyCode.F7))
        {
            SceneManager.LoadScene("ExpeditionHyperMode");
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
            SceneManager.LoadScene("Expedition");
        }
    }

    public void Reload()
    {
        // Uses the scene active when the key is pressed, not the one cached in Awake. Any scene
        // loaded by name must be in the build settings.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
