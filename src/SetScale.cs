/*
 * Sets x and y scale to a shared FloatValue at Start and keeps z. It is read once, so later
 * changes to the value do not rescale.
 */
using UnityEngine;

public class SetScale : MonoBehaviour
{
    public FloatValue gameScale;

    private void Start() {
        transform.localScale = new Vector3(gameScale.Value, gameScale.Value, transform.localScale.z); //the z is very important!!
    }

    private void Update() {
    }
}
