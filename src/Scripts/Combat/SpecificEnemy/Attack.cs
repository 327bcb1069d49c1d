/*
 * Forwards an enemy's damage to the CombatManager singleton, which applies it to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Attack : MonoBehaviour
{
    public void EnemyAttack(int damage) {
        CombatManager.instance.DoEnemyAttack(damage);
    }
}
