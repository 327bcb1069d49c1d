/*
 * Player side of combat. Each frame it hands its progress bar state to CombatManager.HandleAttack.
 * On an attack it picks the first living enemy on the current road and damages it with the
 * player's damage stat.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Oblavia.Utils;
using Input = UnityEngine.Input;

[RequireComponent(typeof(Player))]
public class PlayerCombat : MonoBehaviour
{
    public ProgressBar attackProgressBar;
    public float attackProgressValue;

    public UnityEvent attackEvent;

    public GameObject currentTarget;
    public EnemyStats currentTargetStats;

    private PlayerStats _playerStats;

    private void Awake() {
        _playerStats = FindObjectOfType<PlayerStats>();
        // A CombatUI must be in the scene at Awake, because its playerAttackBar becomes this
        // component's bar.
        attackProgressBar = FindObjectOfType<CombatUI>().playerAttackBar;
    }
    public void Update()
    {
        // Called every frame, but progress only changes while the game state is Fighting.
        CombatManager.instance.HandleAttack(this, _playerStats, attackEvent);
    }

    public void DoPlayerAttack() {
        // Retargeting before each hit skips enemies already destroyed since the last attack.
        SetTarget();
        currentTargetStats.TakeDamage(_playerStats.damage.GetValue());
    }

    public void SetTarget() {
        // Destroyed entries compare equal to null under Unity's object equality, so the first one
        // still alive is chosen. If none is alive, the previous target is kept.
        foreach (GameObject enemy in LoopManager.instance.currentRoad.GetComponent<RoadData>().enemies) {
            if (enemy != null) {
                this.currentTarget = enemy;
                this.currentTargetStats = currentTarget.GetComponent<EnemyStats>();
                return; //return if target is not null
            }
        }
    }
}
