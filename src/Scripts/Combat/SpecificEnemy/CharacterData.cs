/*
 * Data asset for a character: display info, the prefab that Enemy and Player spawn, and the combat
 * numbers CharacterStats copies at Start. Attack does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Character", menuName = "Characters/Character Data")]
public class CharacterData : CharacterBase
{
    public string name;
    public string description;
    public GameObject prefab;
    public Sprite sprite;

    /// <summary>
    /// The 0–10 range only limits the inspector slider. The value becomes the speed passed to
    /// ProgressBarLooping.
    /// </summary>
    [Header("Combat")]
    [Range(0f, 10f)]
    public float attackSpeed;
    /// <summary>
    /// Asset defaults are 10 health and 1 damage.
    /// </summary>
    public int health = 10;
    public int damage = 1;
    public int defense = 0;
    public int evasion = 0;

    public override void Attack() {

    }
}
