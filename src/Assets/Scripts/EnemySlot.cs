/*
 * Shows one enemy in the combat UI and drives its attack each frame. The slot reads the enemy's
 * components and sprite, copies its health into healthBar, and passes its combat state to
 * CombatManager.HandleAttack. Once enemy becomes null, the slot removes itself from
 * EnemySlotManager's list and destroys its own object.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySlot : MonoBehaviour
{
    public GameObject enemy;

    public EnemyStats _enemyStats;
    public EnemyCombat _enemyCombat;
    public GameObject container;
    public UnityEngine.UI.Image enemySprite;
    
    public ProgressBar healthBar;
    public ProgressBar attackBar;

    // Start is called before the first frame update
    void Start()
    {
        InitializeEnemy();
    }

    // Update is called once per frame
    void Update()
    {
        if (enemy != null)
        {
            if (_enemyStats == null)
            {
                InitializeEnemy();
            }

            UpdateEnemy();
        }

        else
        {
            // The Contains check skips removal when RemoveEnemySlot has already taken this slot
            // off the list and destroyed it.
            if (EnemySlotManager.instance._enemySlots.Contains(this))
            {
                EnemySlotManager.instance._enemySlots.Remove(this);
                Destroy(gameObject);
            }
        }
    }

    private void InitializeEnemy()
    {
        _enemyStats = enemy.GetComponent<EnemyStats>();
        _enemyCombat = enemy.GetComponent<EnemyCombat>();

        enemySprite.enabled = true;
        enemySprite.sprite = enemy.GetComponent<Enemy>().data.sprite;
    }

    private void UpdateEnemy()
    {
        healthBar.maximum = enemy.GetComponent<CharacterStats>().maxHealth;
        healthBar.current = enemy.GetComponent<CharacterStats>().currentHealth;

        CombatManager.instance.HandleAttack(_enemyCombat, _enemyStats, _enemyCombat.attackEvent);
    }
}
