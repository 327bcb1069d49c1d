/*
 * Keeps the first MainUI as the static instance and copies the loop's current day progress into
 * the day bar every frame.
 */
using UnityEngine;

public class MainUI : MonoBehaviour
{
    public static MainUI instance;

    public ProgressBar dayBar;

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("More than one instance of " + name + " found");
        }

        else instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        dayBar.current = LoopManager.instance.currentDayProgress;
    }
}
