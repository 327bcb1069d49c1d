/*
 * Abstract asset base that makes every character data type provide an Attack method.
 */
using UnityEngine;

public abstract class CharacterBase : ScriptableObject
{
   public abstract void Attack();
}
