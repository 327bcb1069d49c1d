using UnityEngine;
using Oblavia.Utils;

[RequireComponent(typeof(PlayerStats), typeof(PlayerCombat))] 
public class Player : MonoBehaviour
{
    public CharacterData data;
    //so we can have a big store of player data and create new player prefabs from there

    private void Awake() {
        if (data != null) {
            LoadData(data);
            gameObject.name = data.name;
        }
    }

    private void LoadData(CharacterData data) {
        GameObject newPlayer = Instantiate(data.prefab);
        newPlayer.transform.SetParent(transform);
        newPlayer.transform.localPosition = new Vector2(0.5f, 0.5f);
        newPlayer.transform.rotation = Quaternion.identity;
    }
}
