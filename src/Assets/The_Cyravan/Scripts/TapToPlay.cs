using UnityEngine;

/// <summary>
/// Deactivates its own GameObject when OnDeactive is called.
/// </summary>
public class TapToPlay : MonoBehaviour
{	
	public void OnDeactive()
	{
		gameObject.SetActive (false);
	}
}
