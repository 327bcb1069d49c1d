using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Attack : MonoBehaviour
{
    public void EnemyAttack(int damage) {
        CombatManager.instance.DoEnemyAttack(damage);
    }
}
