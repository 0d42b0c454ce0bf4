/*
 * Holds theme sprite sets. Change picks one set and applies its platform and background sprites to
 * the given base platform and base background.
 */
using UnityEngine;

[System.Serializable]
public class Theme
{
	public Sprite background;
	public Sprite foreground;
	public Sprite platform;
}

public class Themes : MonoBehaviour {

	#region VARIABLE DECLARATION
	public Theme[] themes;
	#endregion

	#region PUBLIC METHODS
	public int GetThemeNo()
	{
		// The integer overload excludes the maximum, so the result is 0 or 1 and only the first
		// two themes can be chosen.
		return Random.Range(0, 2);
	}

	public void Change(PlatformFactory platforms, BackgroundManager backgrounds)
	{
		int no = GetThemeNo ();
		platforms.basePlatfrom.spriteRenderer.sprite = themes[no].platform;
		backgrounds.@base.spriteRenderer.sprite = themes[no].background;
	}
	#endregion
}
