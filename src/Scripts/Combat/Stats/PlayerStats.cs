/*
 * Player stats. They load from the Player component's data, and death is reported through
 * deathEvent, whose responses are wired in the inspector.
 */
using Oblavia.Utils;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Player))]
public class PlayerStats : CharacterStats //handled by unique UnityEvent
{
    public UnityEvent deathEvent;

    private void Awake() {
        data = GetComponent<Player>().data;
    }

    public override void Die() {
        base.Die();
        deathEvent.Invoke();
    }
}
