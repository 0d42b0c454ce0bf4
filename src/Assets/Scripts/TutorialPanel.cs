/*
 * Translates the title and OK texts before opening the panel.
 */
using MelvoVel.Foundation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialPanel : Panel
{
	public Text title;
	public Text ok;
	
	public override void Open()
	{
		LocaleManager.Translate(title, "tutorial");
		LocaleManager.Translate(ok, "ok");
		base.Open();
	}
}
