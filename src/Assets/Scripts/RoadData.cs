/*
 * Per-tile data: enemies that start combat on arrival, their positions, a flag and the sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadData : MonoBehaviour
{ 
    public List<GameObject> enemies = new List<GameObject>();
    public List<Transform> enemyPositions = new List<Transform>();
    public bool isCamp = false;

    public SpriteRenderer roadTileSprite;

    private void Awake()
    {

    }
}
