/*
 * A locale choice button that restyles itself when its panel selects or deselects it. When clicked
 * for a language other than the current one, it plays a short press animation, switches
 * LocaleManager to its language, plays the button sound and tells its LocalePanel. SetView must be
 * called before any click, because the click handler calls into that panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace MelvoVel.Foundation
{
	public class LocaleButton : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField] private Image buttonBg, flagHolder;
		[SerializeField] private Text text;
		[SerializeField] private Language locale = Language.English;
		[SerializeField] private Transform button;

		/// <summary>
		/// The press shrinks the button to 92% of its size over duration seconds, then grows it
		/// back.
		/// </summary>
		private Vector3 startScale = Vector3.one, endScale = Vector3.one * 0.92f;
		private float duration = 0.06f;
		private LocalePanel localePanel;
		private bool isRunning;
		private Language currentLocale;

		public void Select (Sprite selectSprite, Color orangeColor)
		{
			buttonBg.sprite = selectSprite;
			flagHolder.color = orangeColor;
			text.color = orangeColor;
		}

		public void SetView (LocalePanel localePanel)
		{
			this.localePanel = localePanel;
		}

	    public void DeSelect(Sprite deselectSprite, Color blackColor)
		{
			buttonBg.sprite = deselectSprite;
			flagHolder.color = blackColor;
			text.color = blackColor;
		}

		/// <summary>
		/// Stores the given locale only when it matches this button's language.
		/// </summary>
		public bool IsEqual (Language currentLocale)
		{
			if(currentLocale == this.locale)
	        {
				this.currentLocale = currentLocale;
				return true;
	        }
			return false;
		}

	    public void OnPointerClick(PointerEventData eventData)
	    {
	        if (LocaleManager.currentLocale != locale)
			{
				StartCoroutine (ButtonEffect ());
		        LocaleManager.Change (locale);
		        SoundManager.Play (SoundName.Button);
		        localePanel.OnLocaleButtonClicked (this);
		    }
	    }

	    private IEnumerator ButtonEffect ()
	    {
			isRunning = true;
			var i = 0f;

			// Each frame adds deltaTime/duration; at 60 fps that is about 0.0167/0.06 ≈ 0.28, so
			// each half takes about four frames, and the scale is then set exactly.
			while (i <= 1)
			{
				button.localScale = Vector3.Lerp (startScale, endScale, i);
				yield return null;
				i += Time.deltaTime / duration;
			}

			button.localScale = endScale;
			i = 0f;

			while (i <= 1)
			{
				button.localScale = Vector3.Lerp (endScale, startScale, i);
				yield return null;
				i += Time.deltaTime / duration;
			}

			button.localScale = startScale;
			isRunning = false;
	    }
	}
}
