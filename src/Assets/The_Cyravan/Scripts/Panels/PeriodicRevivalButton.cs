/*
 * Resume button shown between games, offered for coins or for a reward video. SetActive with a
 * type records the offer and swaps the icons to match. MenuUi reads the type to hide the button
 * when the balance or the videos run out. A click marks the scheme's current periodic revive as
 * pending and hides the button.
 */
using UnityEngine;
using MelvoVel.Ads;
using MelvoVel.Foundation;
using UnityEngine.UI;

public class PeriodicRevivalButton : MonoBehaviour 
{	
	#region VARIABLE DECLARATION
	public Text buttonText;
	public GameObject coinIcon;
	public GameObject videoIcon;
	/// <summary>
	/// Not changed by the one-argument SetActive, so hiding the button that way keeps the last
	/// type.
	/// </summary>
	Type type;
	
	public enum Type
	{
		None = 0,
		Coin,
		Video,
	}

	#endregion
	
	#region PUBLIC METHODS
	public Type GetButtonType()
	{
		return type;
	}

	public void UpdateUIText()
	{
		buttonText.text = LocaleManager.Translate ("resume");
	}

	public bool IsActive()
	{
		return gameObject.activeSelf;
	}

	public void SetActive(bool value)
	{
		gameObject.SetActive (value);
	}

	/// <summary>
	/// Activating with Type.None shows the button, sets the type to None and leaves both icons as
	/// they were.
	/// </summary>
	public void SetActive(bool value, Type type)
	{
		gameObject.SetActive (value);

		if(value && type == Type.Coin)
		{
			this.type = type;
			coinIcon.SetActive(true);
			videoIcon.SetActive(false);

			AnalyticsService.Report("Periodic_Revival_Offered_By_Coin");
		}
		else if(value && type == Type.Video)
		{
			this.type = type;
			coinIcon.SetActive(false);
			videoIcon.SetActive(true);

			AnalyticsService.Report("Periodic_Revival_Offered_By_Video");
		}
		else
		{
			this.type = Type.None;
		}
	}

	/// <summary>
	/// Acts only when the scheme is a periodic coin or video revive; for any other scheme the click
	/// does nothing and the button stays visible.
	/// </summary>
	public void OnClick()
	{
		SchemeManager.SchemeType scheme = SchemeManager.GetPeriodicReviveScheme();
		
		if(scheme == SchemeManager.SchemeType.PeriodicCoinRevive || scheme == SchemeManager.SchemeType.PeriodicVideoRevive)
		{
			if(scheme == SchemeManager.SchemeType.PeriodicCoinRevive)
			{
	    		AnalyticsService.Report("Periodic_Revival_Took_By_Coin");
			}
			else if(scheme == SchemeManager.SchemeType.PeriodicVideoRevive)
			{
	    		AnalyticsService.Report("Periodic_Revival_Took_By_Video");
			}

			SetActive(false);

    		SchemeManager.SetPendingScheme(scheme);
		}
	}
	#endregion
}
