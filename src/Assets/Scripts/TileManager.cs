using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// manages all the road tiles
/// </summary>
public class TileManager : MonoBehaviour
{
    public List<GameObject> _roadTiles = new List<GameObject>();
    public List<RoadData> _roadDatas = new List<RoadData>();

    public RoadData camp;
}
