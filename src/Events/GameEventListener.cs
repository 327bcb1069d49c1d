/*
 * Links a GameEvent asset to inspector-wired UnityEvent responses. The component stays registered
 * from Awake until OnDestroy, even while it is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    [SerializeField] private GameEvent _gameEvent;
    [SerializeField] private UnityEvent _unityEvent;

    private void Awake() => _gameEvent.Register(this);
    private void OnDestroy() => _gameEvent.Deregister(this);

    public void RaiseEvent() => _unityEvent.Invoke();
}
