/*
 * Moves the object in a circle about the Z axis, around the local position it held at Start, while
 * rotate is set.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField]
    private bool rotate;
    private Vector3 offset;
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
        // The position terms cancel, so offset is (distance, 0, 0).
        offset = transform.localPosition + new Vector3(distance, 0, 0) - center;
    }
    void Update()
    {
        Rotate();
    }

    public void SetRotate(bool value)
    {
        rotate = value;
    }

    private void Rotate()
    {
        if (rotate)
        {
            // Defaults give -65 × 1.3 = -84.5 degrees per second, multiplied by the integer value
            // of direction.
            offset = Quaternion.AngleAxis(degreesPerSecond * Time.deltaTime * rotationSpeed *  (int)direction, Vector3.forward) * offset;
            transform.localPosition = center + offset;
        }
    }

    public void ResetRotatation()
    {
        // Re-centers the circle on wherever the object now sits on its orbit.
        center = transform.localPosition;
        offset = transform.localPosition + new Vector3(distance, 0, 0) - center;
    }
}
