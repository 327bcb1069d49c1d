/*
 * A plain holder of a bar's whole-number maximum and current values.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public int maximum;
    public int current;
}
