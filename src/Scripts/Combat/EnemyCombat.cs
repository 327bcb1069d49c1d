/*
 * Enemy side of combat. CombatManager.HandleAttack reads and writes attackProgressBar and
 * attackProgressValue here, and DoEnemyAttack deals this enemy's damage stat to the PlayerStats
 * found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Oblavia.Utils;

public class EnemyCombat : MonoBehaviour
{
    public ProgressBar attackProgressBar;
    public float attackProgressValue;

    public UnityEvent attackEvent;

    private EnemyStats _enemyStats;
    public PlayerStats currentTarget;

    private void Awake() {
        currentTarget = FindObjectOfType<PlayerStats>();
        _enemyStats = GetComponent<EnemyStats>();
    }

    public void DoEnemyAttack() {
        Debug.Log("attacked " + currentTarget + "with " + _enemyStats.damage + " damage");
        // The player's defense is subtracted inside TakeDamage.
        currentTarget.TakeDamage(_enemyStats.damage.GetValue());
    }
}
