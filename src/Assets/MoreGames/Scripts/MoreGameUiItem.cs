/*
 * Shows one game's image and opens its link through the platform when the item is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MoreGameUiItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] RawImage image;

    [SerializeField] string url;

    public void SetInfo(Texture2D texture2D, string url)
    {
        this.url = url;
        image.texture = texture2D;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A null or empty link makes a click do nothing.
        if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
    }
}
