/*
 * Hands its holder transform and item prefab to HouseAd.PrepareMoreGamesAd during Awake.
 */
using MelvoVel.HouseAd;
using UnityEngine;
using UnityEngine.EventSystems;

public class MoreGamesUi : MonoBehaviour
{
    [SerializeField] Transform holder;
    [SerializeField] MoreGameUiItem itemPrefab;

    void Awake()
    {
        HouseAd.PrepareMoreGamesAd(holder, itemPrefab);
    }
}
