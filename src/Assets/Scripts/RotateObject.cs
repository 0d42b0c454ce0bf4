using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField]
    private bool rotate;
    private Vector3 v;
    private Vector3 center;

    [Range(1f, 2f)]
    [SerializeField] private float rotationSpeed = 1.3f;

    [SerializeField] RotationDirection direction = RotationDirection.Right;
    [SerializeField] private float distance = 10f;
    [SerializeField] private float degreesPerSecond = -65f;
    
    public RotateObject()
    {
    }

    void Start()
    {
        center = transform.localPosition;
        v = transform.localPosition + new Vector3(distance, 0, 0) - center;
    }
    void Update()
    {
        Rotate();
    }

    public void SetRotate(bool b)
    {
        rotate = b;
    }

    private void Rotate()
    {
        if (rotate)
        {
            v = Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime * rotationSpeed *  (int)direction, Vector3.forward) * v;
            transform.localPosition = center + v;
        }
    }

    public void ResetRotatation()
    {
        center = transform.localPosition;
        v = transform.localPosition + new Vector3(distance, 0, 0) - center;
    }
}
