/*
 * Singleton that runs combat. Awake finds the combat canvas, PlayerStats and PlayerCombat.
 * Combatants call HandleAttack every frame, and their attack progress only moves while LoopManager
 * is in Fighting. InitializeCombat builds enemy slots, switches to Fighting and shows the canvas.
 * EnemyStats.Die destroys the player's target, asks AllEnemiesDead, and calls EndCombat, which
 * returns to Looping and hides the canvas.
 */
using System.Collections;
using System.Collections.Generic;
using Oblavia.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CombatManager : MonoBehaviour
{
    public static CombatManager instance;

    private PlayerStats _playerStats;
    private PlayerCombat _playerCombat;

    public Canvas combatCanvas;

    void Awake()
    {
        // A later copy logs a warning and skips the lookups below, so the first instance stays the
        // one everybody uses.
        if (instance != null) {
            Debug.LogWarning("More than one instance of " + this.name + " found");
            return;
        }
        instance = this;

        // A tagged object with a Canvas must exist when this runs; otherwise FindGameObjectWithTag
        // returns null and GetComponent throws.
        combatCanvas = GameObject.FindGameObjectWithTag("CombatCanvas").GetComponent<Canvas>();
        _playerStats = FindObjectOfType<PlayerStats>();
        _playerCombat = FindObjectOfType<PlayerCombat>();

    }

    private float attackInterval;

    /// <summary>
    /// OnEnable runs after Awake on the same object, so _playerStats is already found here. The
    /// interval is copied once per enable and does not follow later attackSpeed changes.
    /// </summary>
    private void OnEnable() {
        attackInterval = _playerStats.attackSpeed;
    }



    /// <summary>
    /// The float progress goes through UtilsClass.ProgressBarLooping with the bar maximum, the
    /// attack speed and the attack event, and the returned value is stored. Keeping it as a float
    /// lets fractions build up over frames, while the bar only shows the floored whole number, e.g.
    /// 3.7 shows as 3.
    /// </summary>
    public void HandleAttack(PlayerCombat playerCombat, PlayerStats playerStats, UnityEvent attackEvent) {
        if (LoopManager.instance.gameState == LoopManager.GameState.Fighting) {
            playerCombat.attackProgressValue = UtilsClass.ProgressBarLooping(playerCombat.attackProgressValue,
            playerCombat.attackProgressBar.maximum, playerStats.attackSpeed, attackEvent);

            int progressValueAsInt = Mathf.FloorToInt(playerCombat.attackProgressValue);
            playerCombat.attackProgressBar.current = progressValueAsInt;
        }
    }

    /// <summary>
    /// Same steps as the player overload, using the enemy's own progress, bar and attackSpeed.
    /// </summary>
    public void HandleAttack(EnemyCombat enemyCombat, EnemyStats enemyStats, UnityEvent attackEvent) {
        if (LoopManager.instance.gameState == LoopManager.GameState.Fighting) {
            enemyCombat.attackProgressValue = UtilsClass.ProgressBarLooping(enemyCombat.attackProgressValue,
            enemyCombat.attackProgressBar.maximum, enemyStats.attackSpeed, attackEvent);

            int progressValueAsInt = Mathf.FloorToInt(enemyCombat.attackProgressValue);
            enemyCombat.attackProgressBar.current = progressValueAsInt;
        }
    }

    /// <summary>
    /// Defense is subtracted inside TakeDamage, not here.
    /// </summary>
    public void DoEnemyAttack(int damage) {
        _playerStats.TakeDamage(damage);
    }

    public void InitializeCombat(List<GameObject> enemyList) {
        print("Initializing combat...");

        // With an empty list it only logs, and the game state and canvas stay as they were.
        if (enemyList.Count > 0) {
            EnemySlotManager.instance.CreateEnemySlots(enemyList);

            LoopManager.instance.gameState = LoopManager.GameState.Fighting;
            // Deactivating and then reactivating the canvas object makes its components run
            // OnDisable and OnEnable again, even if combat UI was already showing.
            combatCanvas.gameObject.SetActive(false);
            combatCanvas.enabled = false;
            combatCanvas.gameObject.SetActive(true);
            combatCanvas.enabled = true;
        } else {
            print("Couldnt initialize combat! No enemies on current tile.");
        }
    }

    public void EndCombat() {
        print("ending combat");
        LoopManager.instance.gameState = LoopManager.GameState.Looping;
        combatCanvas.gameObject.SetActive(false);
        combatCanvas.enabled = false;
    }

    /// <summary>
    /// Must be started with StartCoroutine. Both colour arguments are overwritten: the image goes
    /// fully transparent for 0.1 scaled seconds, then gets back the colour it had when the
    /// coroutine began.
    /// </summary>
    private IEnumerator FlashColor(Image image, Color defaultColor, Color flashColor) {
        defaultColor = image.color;
        flashColor = new Color(0, 0, 0, 0);

        image.color = flashColor;
        yield return new WaitForSeconds(0.1f);
        image.color = defaultColor;
    }

    public void DestroyCurrentTarget() {
        // Destroys the object PlayerCombat last chose in SetTarget. Unity defers the actual
        // destruction until the end of the frame.
        Destroy(_playerCombat.currentTarget);
    }

    public bool AllEnemiesDead() { //checks all enemy slots to see if theyre empty. if yes combat ends
        // An enemy counts as dead at zero or negative health. With no slots at all, the result is
        // true.
        foreach (EnemySlot enemySlot in EnemySlotManager.instance._enemySlots) {
            if (enemySlot._enemyStats.currentHealth > 0) {
                return false;
            }
        }
        return true;
    }
}
