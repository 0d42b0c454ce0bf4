using UnityEngine;

public class Spike : MonoBehaviour
{
    private static Vector3[] spikePosition = new Vector3[]{
        new Vector3(-0.7f, 0.3f, 0),
        new Vector3(0.7f, 0.3f, 0)
    };

    /// <summary>
    /// a collider object for collision detection event.
    /// </summary>
    public Collider2D collider2D;

    /// <summary>
    /// Is there a spike on the platform ?
    /// </summary>
    private bool isActive;

    /// <summary>
    /// Is there a spike ?
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        return isActive;
    }

    /// <summary>
    /// To activate of gameObject. The spike object does not active and setted as child of the platform when the platform has been creating and the object position is set beforehand.
    /// </summary>
    /// <param name="value">active</param>
    public void SetActive(bool value)
    {
        isActive = value;
        collider2D.enabled = value;
        gameObject.SetActive(value);
    }

    /// <summary>
    /// To activate of gameObject. The spike object does not active and setted as child of the platform when the platform is being creating and the object position is set beforehand.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="direction"></param>
    public void SetActive(bool value, Direction direction)
    {
        SetActive(value);

        if (value)
        {
            collider2D.enabled = true;

            if(direction == Direction.Right)
            {
                transform.localPosition = spikePosition[1];
            }
            else if (direction == Direction.Left)
            {
                transform.localPosition = spikePosition[0];
            }
        }
    }
}
