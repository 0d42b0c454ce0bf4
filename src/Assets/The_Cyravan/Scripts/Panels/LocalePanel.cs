/*
 * Runs a language picker panel. Open translates the title, gives each locale button a
 * back-reference to this panel and highlights the button matching the current locale. Clicks move
 * that highlight, and Close refreshes the menu view.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvoVel.Foundation;
using UnityEngine.UI;
using MelvoVel.Store;
using com.thecyravan;

public class LocalePanel : Panel
{
	#region VARIABLE DECLARATION
	public Sprite selectSprite;
	public Sprite deselectSprite;
	public Text title;
	public Color orangeColor;
	public Color blackColor;
	public List<LocaleButton> buttons;
	LocaleButton lastSelected;
	#endregion
	
	#region PUBLIC METHODS
	public override void Open()
	{
		int total = buttons.Count;

		title.text = LocaleManager.Translate ("language");

		for (int i = 0; i < total; i++) 
		{
			buttons[i].SetView(this);
			if(buttons[i].IsEqual(LocaleManager.currentLocale))
			{
				buttons[i].Select(selectSprite, orangeColor);
				lastSelected = buttons[i];
			}
		}
		
		base.Open();
	}

	public override void Close()
	{
		base.Close ();
		UiManager.GetView<MenuUi> ().Refresh ();
	}

	public void OnLocaleButtonClicked(LocaleButton button)
	{
		// The title is translated again on every click so that it matches whatever locale is
		// current at that moment.
		title.text = LocaleManager.Translate ("language");

		// The highlight moves only when the clicked button matches the current locale. Otherwise
		// the previous selection stays as it is.
		if(button.IsEqual(LocaleManager.currentLocale))
		{
			lastSelected.DeSelect(deselectSprite, blackColor);
			button.Select(selectSprite, orangeColor);
			lastSelected = button;
		}
	}
	#endregion
}
