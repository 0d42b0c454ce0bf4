/*
 * One slot of the character grid. PurchasePanel switches its look between locked, unlocked,
 * selected and deselected, and a tap passes the slot to PurchasePanel.OnClickInventoryUiItem after
 * taking the global click lock.
 */
using MelvoVel.Foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryUiItem : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Position of the slot in the grid, assigned by PurchasePanel.Open.
    /// </summary>
    public int index;
    public string id;
    public Text nameText;
    public Image selectionImage;
    public Image itemImage;
    public GameObject priceInfo;
    public GameObject lockBg;
    public Transform parent;
    public RectTransform parentRect;
    public Animator animator;
    
    /// <summary>
    /// Locked look: the price info and lock background are shown and the selection animation is
    /// off.
    /// </summary>
    public void Lock(Sprite sprite)
    {
        selectionImage.sprite = sprite;
        priceInfo.SetActive(true);
        lockBg.SetActive(true);
        animator.enabled = false;
    }
    
    public void Unlock(Sprite sprite)
    {
        selectionImage.sprite = sprite;
        priceInfo.SetActive(false);
        lockBg.SetActive(false);
        animator.enabled = false;
    }
    
    /// <summary>
    /// The animator runs only while the slot is selected.
    /// </summary>
    public void Select(Sprite selectSprite)
    {
        selectionImage.sprite = selectSprite;
        animator.enabled = true;
    }
    
    public void DeSelect(Sprite deselectSprite)
    {
        selectionImage.sprite = deselectSprite;
        animator.enabled = false;
    }

	public void OnPointerClick(PointerEventData eventData)
	{
		if (UiManager.eligibleForClick)
		{
		    // The lock taken here must be released by the panel's handler or by its callbacks.
		    UiManager.eligibleForClick = false;
		    PurchasePanel.OnClickInventoryUiItem(this);
		}
	}
}
