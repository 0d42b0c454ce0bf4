/*
 * Lists other games. Each opening translates the title, destroys the old entries under holder, has
 * HouseAd fill holder from prefab and scrolls back to the start. Closing refreshes the menu.
 */
using MelvoVel.Foundation;
using MelvoVel.HouseAd;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoreGamePanel : Panel
{
    public Transform holder;
    public MoreGameUiItem prefab;
    public Text title;
    public ScrollRect scrollRect;
    
    public override void Close()
    {
        base.Close();
        UiManager.GetView<MenuUi>().Refresh();
    }
    
    public override void OnOpenStart()
    {
        base.OnOpenStart();
        
        LocaleManager.Translate(title, "more_games");
        DeleteAll(holder.GetComponentsInChildren<MoreGameUiItem>());
        HouseAd.PrepareMoreGamesAd(holder, prefab);
        
        // A value of 0 puts the horizontal scroll at its left edge.
        scrollRect.horizontalNormalizedPosition = 0;
    }
    
    private void DeleteAll(MoreGameUiItem[] items)
    {
        for (int i = 0, length = items.Length; i < length; i++)
        {
        	Destroy(items[i].gameObject);
        }
    }
}
