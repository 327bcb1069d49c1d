/*
 * Player-specific character data. Its Attack calls CharacterData.Attack, which is empty.
 */
using UnityEngine;

public class PlayerData : CharacterData
{
    public override void Attack() {
        base.Attack();
    }
}
