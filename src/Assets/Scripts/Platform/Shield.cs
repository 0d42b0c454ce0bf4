using UnityEngine;

/// <summary>
/// A collectible that Player picks up on layer 17 to gain a 10 second shield against enemies.
/// </summary>
public class Shield : MonoBehaviour
{
    /// <summary>
    /// Canvas event with the player collider.
    /// </summary>
    public Collider2D collider2D;

    /// <summary>
    /// CHecks a probability whether shield is created.
    /// </summary>
    /// <param name="probability"></param>
    /// <returns>probability control</returns>
    public static bool IsAvailable(int probability)
    {
        // The integer Range yields 0..99. A probability of 50 passes on 50 of 100 values, 0 or
        // less never passes, and 100 or more always passes.
        if (UnityEngine.Random.Range(0, 100) < probability)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Activation of the shield.
    /// </summary>
    /// <param name="value"></param>
    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
        // The collider is kept in step with the object so a hidden shield cannot be picked up.
        collider2D.enabled = value;
    }
}
