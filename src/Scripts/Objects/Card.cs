/*
 * Holds a card's display name, description text and sprite as an asset.
 */
using UnityEngine;

public class Card : ScriptableObject {
    public string name;
    public string description;
    public Sprite sprite;
}
