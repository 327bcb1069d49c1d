using UnityEngine;

public class UpdatePosition : MonoBehaviour
{
    public Transform pos;
    public Transform targetPos;

    // Start is called before the first frame update
    void Start()
    {
    }

    void Update() {
        if (targetPos != null) {
            transform.position = targetPos.transform.position;
        }
    }

    private void SetPos(Vector3 _pos, Vector3 _targetPos) {
        _pos = _targetPos;
    }
}
