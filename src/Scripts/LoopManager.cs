/*
 * Singleton holding the game state and the day cycle. The game starts in Planning. Space toggles
 * between Planning and Looping, while CombatManager moves it to and from Fighting. Only in Looping
 * does Update call CountTime, which advances dayProgress through UtilsClass.ProgressBarLooping
 * with dayEvents and keeps a floored copy for display.
 */
using Oblavia.Utils;
using UnityEngine;
using UnityEngine.Events;

public class LoopManager : MonoBehaviour
{
    public static LoopManager instance;


    public GameObject currentRoad;

    public enum GameState { Looping, Planning, Fighting }
    /// <summary>
    /// Serialized, so the inspector value overrides this default of 10.
    /// </summary>
    [SerializeField] private float secondsUntilNextDay = 10f;

    public int loopCount; //days

    public float dayProgress;
    public float bossProgress;
    public int currentDayProgress;

    public float defaultSpeed;
    public FloatValue warpSpeed;
    public bool timewarp;

    public GameState gameState;

    public UnityEvent dayEvents;

    /// <summary>
    /// EnemyStats.Die adds one per death.
    /// </summary>
    public int killCount;

    /// <summary>
    /// A later copy logs a warning and leaves the first instance in place.
    /// </summary>
    void Awake() {
        if (instance != null) {
            Debug.LogWarning("More than one instance of " + this.name + " found!");
            return;
        }
        instance = this;
    }

    void Start()
    {
        gameState = GameState.Planning;
    }

    private void Update() {
        HandleGameStateChange();

        switch (gameState){
            case GameState.Looping: //timecounting only allowed in looping mode
                CountTime();
            break;
        }
    }

    private void HandleGameStateChange() {
        // The else-if matters: without it, a single press in Planning would switch to Looping and
        // straight back.
        if (Input.GetKeyDown(KeyCode.Space) && gameState == GameState.Planning) {
            gameState = GameState.Looping;
        } else if(Input.GetKeyDown(KeyCode.Space) && gameState == GameState.Looping) {
            gameState = GameState.Planning;
        }
    }

    private void CountTime() { //time in seconds
        // With the default of 10, timewarp gives 5 and the fight value gives 20. The speed chosen
        // is the fight value in Fighting, otherwise the timewarp value when timewarp is on,
        // otherwise the base.
        float timeWarpSpeed = secondsUntilNextDay / 2;
        float fightSpeed = secondsUntilNextDay * 2; //when a fight is going you become half as fast

        // Needs MainUI.instance and its dayBar to exist.
        dayProgress = UtilsClass.ProgressBarLooping(dayProgress, MainUI.instance.dayBar.maximum,
        gameState == GameState.Fighting ? fightSpeed : timewarp ? timeWarpSpeed : secondsUntilNextDay, dayEvents);
        // Floored copy of dayProgress, e.g. 6.8 becomes 6.
        currentDayProgress = Mathf.FloorToInt(dayProgress);
    }

    public void ResetDayProgress() {
        print("day progress reset");
        dayProgress = 0;
    }

    public void Test() {
        print("Oi cunt its a new day");
    }
}
