/*
 * Places an object at one edge of the orthographic main camera's view, shifted by fixed offsets
 * and keeping its own z. It runs once in Start, and ExecuteInEditMode makes it run in the editor
 * as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RePositionWithCam : MonoBehaviour
{
    [SerializeField] Position position;
    [SerializeField] float offsetX;
    [SerializeField] float offsetY;

    void Start()
    {
        RePosition();
    }

    void RePosition()
    {
        gameObject.transform.position = GetPosition();
    }

    Vector3 GetPosition()
    {
        // Positions are measured from the world origin, not from the camera's position, so they
        // line up with the view edge only when the camera is centred on the origin.
        int sign = position == Position.Left || position == Position.Bottom ? -1 : 1;
        Vector3 p = Vector3.zero;

        if (position == Position.Left || position == Position.Right)
            p = new Vector3(GetCameraHorizontalExtent() * sign + offsetX, offsetY, transform.position.z);
        else if (position == Position.Top || position == Position.Bottom)
            p = new Vector3(offsetX, GetCameraVerticalExtent() * sign + offsetY, transform.position.z);

        return p;
    }

    float GetCameraHorizontalExtent()
    {
        // Half the view width: for example, orthographicSize 5 on a 1920x1080 screen gives 5 ×
        // 1.78, about 8.89 units.
        return Camera.main.orthographicSize * ((float)Screen.width / Screen.height);
    }

    float GetCameraVerticalExtent()
    {
        return Camera.main.orthographicSize;
    }

    enum Position { Left, Right, Top, Bottom }
}
