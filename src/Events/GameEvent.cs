/*
 * Asset-based event: listeners register themselves, and Invoke calls RaiseEvent on each one
 * currently in the set.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Game Event", fileName = "New Game Event")]
public class GameEvent : ScriptableObject
{
    /// <summary>
    /// Being a HashSet, a listener registered twice is stored once. Adding or removing listeners
    /// while Invoke is looping would make the enumeration throw.
    /// </summary>
    private HashSet<GameEventListener> _listeners = new HashSet<GameEventListener>();

    public void Invoke() {
        foreach (var listener in _listeners) {
            listener.RaiseEvent();
        }
    }

    public void Register(GameEventListener gameEventListener) => _listeners.Add(gameEventListener);
    public void Deregister(GameEventListener gameEventListener) => _listeners.Remove(gameEventListener);

}
