/*
 * Enemy stats. Awake takes the data from the Enemy component before the base Start loads it. On
 * death it destroys the player's current target, takes itself off the current road's enemy list,
 * ends combat if every slot is dead, and adds to the kill count.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class EnemyStats : CharacterStats
{
    private void Awake() {
        data = GetComponent<Enemy>().data;
    }

    public override void Die() {
        base.Die();
        CombatManager.instance.DestroyCurrentTarget();
        if (LoopManager.instance.currentRoad.GetComponent<RoadData>().enemies.Contains(this.gameObject)) {
            LoopManager.instance.currentRoad.GetComponent<RoadData>().enemies.Remove(this.gameObject);
        }
        // This enemy's health is already zero or less here, so it counts as dead in the check.
        if (CombatManager.instance.AllEnemiesDead()) {
            CombatManager.instance.EndCombat();
        }
        LoopManager.instance.killCount++;
    }
}
