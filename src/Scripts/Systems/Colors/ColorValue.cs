/*
 * A Color stored as a shared asset.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "New Color", menuName = "Colors/Color")]
public class ColorValue : ScriptableObject
{
    public Color Value;
}
