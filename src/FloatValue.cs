/*
 * A shared float stored as an asset. SetValue overwrites it and ApplyChange adds to it; the
 * FloatValue overloads read the other asset's current Value at call time.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "FloatValue", menuName = "Scriptable Variables/Float Value")]
public class FloatValue : ScriptableObject
{
    public float Value;

    public void SetValue(float value) {
        Value = value;
    }

    public void SetValue(FloatValue value) {
        Value = value.Value;
    }

    public void ApplyChange(float amount) {
        Value += amount;
    }

    public void ApplyChange(FloatValue amount) {
        Value += amount.Value;
    }
}
