/*
 * Runtime stats shared by enemies and players. Subclasses set data in Awake, and Start copies
 * health, stats and attack speed from it. TakeDamage subtracts defense, never lets a hit go below
 * zero, and calls the overridable Die once health reaches zero or less.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterStats : MonoBehaviour //ENEMIES AND PLAYERS
{
    //very similar to inventories

    public CharacterData data;
    public int maxHealth;
    [Range(0f, 10f)] public float attackSpeed;

    public Stat damage;
    public Stat defense;
    public Stat evasion;

    /// <summary>
    /// The setter is private, so only LoadStatsFromData and TakeDamage change health.
    /// </summary>
    public int currentHealth { get; private set; }

    private void Start() {
        LoadStatsFromData();
    }

    public void TakeDamage(int damage) {
        // For example, 5 damage against 2 defense deals 3. Against 7 defense it gives -2, which is
        // clamped to 0, so high defense never heals.
        damage -= defense.GetValue();
        damage = Mathf.Clamp(damage, 0, int.MaxValue);
        currentHealth -= damage;
        Debug.Log(transform.name + " takes " + damage + " damage.");

        if (currentHealth <= 0) {
            Die();
        }
    }

    private void LoadStatsFromData() {
        // Without data, currentHealth stays at its default of 0 and the stats keep their
        // serialized values.
        if (data != null) {
            maxHealth = data.health;
            currentHealth = maxHealth;

            damage.SetValue(data.damage);
            defense.SetValue(data.defense);
            evasion.SetValue(data.evasion);
            attackSpeed = data.attackSpeed;

            print("set " + name + "'s current health to " + maxHealth);
        }
    }

    public virtual void Die() {
        Debug.Log(transform.name + " died");
    }
}
