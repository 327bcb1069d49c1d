/*
 * Spawns an enemy's visual prefab from its data in Awake. The prefab becomes a child at local
 * origin, and the object takes the data's name.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public CharacterData data;

    private void Awake() {
        if (data != null) {
            LoadEnemy(data);
            gameObject.name = data.name;
        }
    }

    private void LoadEnemy(CharacterData data) {
        GameObject newEnemy = Instantiate(data.prefab);
        newEnemy.transform.SetParent(transform);
        newEnemy.transform.localPosition = Vector3.zero;
        // This sets world rotation, not local rotation, so the child stays unrotated whatever the
        // parent's rotation.
        newEnemy.transform.rotation = Quaternion.identity;
    }
}
