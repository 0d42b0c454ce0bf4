using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    /// <summary>
    /// This is going to be the coordinate where we jump to the game's starting point when you die.
    /// </summary>
    private Vector3 resetPos = new Vector3(0, 0, -10);

    /// <summary>
    /// The amount of damping when moving back to centre after horizontal movement
    /// </summary>
    public float dampTime = 0.15f;

    /// <summary>
    /// The velocity : used internally by the SetDamp function
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    /// <summary>
    /// the amount added to the ball's y axis of to ball's next platform to find the y coordinate of the game scene to go of the game scene.
    /// </summary>
    private const float Y_OFFSET = 3.5f;

    /// <summary>
    /// the amount added to the camera's x axis when is follow
    /// </summary>
    private const float X_OFFSET = 2;

    /// <summary>
    /// The target object.
    /// </summary>
    public Transform target;

    /// <summary>
    /// Main camera
    /// </summary>
    private Transform mainCam;

    /// <summary>
    /// follow flag 
    /// </summary>
    private bool follow;

    /// <summary>
    /// The target rigid body.
    /// </summary>
    private Rigidbody2D targetRigidBody;

    private Vector3 targetPos;

    /// <summary>
    /// Has camera a target.
    /// </summary>
    /// <returns></returns>
    public bool IsFollow()
    {
        return follow;
    }

    /// <summary>
    /// Update is make itself false
    /// </summary>
    void Awake()
    {
        enabled = false;
        follow = false;
    }

    /// <summary>
    /// Camera go to the plane position
    /// </summary>
    /// <param name="target"></param>
    public void ResetCam(Transform target)
    {
        if (mainCam == null)
        {
            mainCam = Camera.main.transform;
        }

        this.target = target;
        mainCam.position = resetPos;
        enabled = false;
    }

    // To ensure everything has already moved before the camera does, we use LateUpdate
    // instead of just Update to move the camera itself. 
    void LateUpdate()
    {
        //Camera follow the ball target with playing the game but only when the ball goes up, the camera goes up. Ball's jump activity and position control is make by Unity's physic engine.
        if (follow)
        {
            targetPos.x = 0;
            targetPos.y = target.position.y + Y_OFFSET;
            targetPos.z = mainCam.position.z;

            if (targetPos.y > mainCam.position.y)
            {
                mainCam.position = Vector3.SmoothDamp(mainCam.position, targetPos, ref velocity, Time.deltaTime * dampTime);
            }
        }
    }

    /// <summary>
    /// Is camera a target ?
    /// </summary>
    /// <param name="value"></param>
    public void Follow(bool value)
    {
        if (gameObject.activeSelf)
        {
            follow = value;
            enabled = value;
        }
    }
}
