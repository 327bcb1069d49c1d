/*
 * Enemy-specific character data. Its Attack calls CharacterData.Attack, which is empty.
 */
using UnityEngine;

public class EnemyData : CharacterData
{
    public override void Attack() {
        base.Attack();
    }
}
