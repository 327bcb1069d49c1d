/*
 * An integer stat with a base value plus a list of modifiers. The modifier list is private and not
 * marked for serialization, so it only exists at runtime.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Stat
{
    [SerializeField] private int baseValue;

    private List<int> modifiers = new List<int>();

    public int GetValue() {
        // For example, base 3 with modifiers +2 and -1 gives 4.
        return baseValue + modifiers.Sum();
    }

    public void SetValue(int value) {
        baseValue = value;
    }

    public void AddModifier(int modifier) {
        // Zero modifiers are ignored, since they would not change the sum.
        if (modifier != 0) {
            modifiers.Add(modifier);
        }
    }

    public void RemoveModifier(int modifier) {
        if (modifier != 0) {
            // List.Remove only drops the first matching value, so two equal modifiers need two
            // removals.
            modifiers.Remove(modifier);
        }
    }

}
