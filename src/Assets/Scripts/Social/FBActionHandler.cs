/*
 * A single, lazily created Facebook helper. Creating it initialises the SDK if that has not
 * happened yet. It posts scores and shares a score link, logging in first when there is no
 * session.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using MelvoVel.Foundation;

// The events MenuUi's Facebook handler takes.
public enum FB_EVENTS
{
}

public class FBActionHandler
{
	private static FBActionHandler instance;
	private bool friendListShown;

	public static FBActionHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FBActionHandler();
			}
			return instance;
		}
	}

	private FBActionHandler()
	{
		if (!FB.IsInitialized)
		{
			FB.Init();
		}
	}

	// The best score goes to the player's Facebook scores once the player has logged in.
	public void SendScore(int score)
	{
		if (FB.IsLoggedIn)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			form["score"] = score.ToString();
			// The callback is null, so the Graph API result is ignored.
			FB.API("/me/scores", HttpMethod.POST, null, form);
		}
	}

	public void ShareScoreOnFB(int score)
	{
		if (FB.IsLoggedIn)
		{
			Share(score);
		}
		else
		{
			// The share waits for a login with publish permission. A login result that carries an
			// error shares nothing.
			FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, result =>
			{
				if (string.IsNullOrEmpty(result.Error))
				{
					Share(score);
				}
			});
		}
	}

	private void Share(int score)
	{
		// The link is the RateAppShort link, and the description is the translated text with the
		// score filled in.
		FB.ShareLink(new Uri(LinkManager.GetLink(LinkName.RateAppShort)),
			LocaleManager.Translate("shared_title"),
			LocaleManager.Translate("just_managed_a_score", score.ToString()));
	}

	public void ShowFriendListUI(bool show)
	{
		friendListShown = show;
	}
}
