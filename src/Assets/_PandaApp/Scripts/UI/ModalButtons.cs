/*
 * Shows or hides the modal's four buttons from a ButtonOptions: a button whose text is null or
 * empty is hidden, and the others are shown with that text. The public SetActive toggles the whole
 * button group at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ModalButtons
{
    [SerializeField]
    GameObject buttons;

    [SerializeField]
    Text positive;

    [SerializeField]
    Text negative;

    [SerializeField]
    Text neutral;

    [SerializeField]
    Text fb;

    public void SetActive(bool value)
    {
        buttons.SetActive(value);
    }

    public void Show(ButtonOptions options)
    {
        SetText(positive, options.positiveButtonText);
        SetText(negative, options.negativeButtonText);
        SetText(neutral, options.neutralButtonText);
        SetText(fb, options.fbButtonText);
    }

    void SetText(Text text, string value)
    {
        if (string.IsNullOrEmpty(value))
            SetActive(text, false);
        else
        {
            SetActive(text, true);
            text.text = value;
        }
    }

    void SetActive(Text text, bool value)
    {
        // Toggles the Text's parent, so the whole button disappears, not only its label.
        text.transform.parent.gameObject.SetActive(value);
    }
}
