/*
 * Builds the shop rows on the first OnEnter, one per SlotManager car and one per itemData table
 * row, and keeps them afterwards. Every entry then resyncs all rows through RefreshItemState,
 * which also reorders the card rows by sort value in both the list and the layout. Closing hides
 * the panel and broadcasts the coin count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: a row per car level and a row per upgrade card, made once from the row prefabs.
/// </summary>
public class ShopPanel : BasePanel
{
    public ShopCarItem carItemPrefab;
    public ShopItemItem cardItemPrefab;
    public Transform carContent;
    public Transform cardContent;
    public Button closeBtn;

    List<ShopCarItem> carRows = new List<ShopCarItem>();
    List<ShopItemItem> cardRows = new List<ShopItemItem>();

    void Awake()
    {
        closeBtn.onClick.AddListener(OnExit);
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        // An empty car list marks the first entry; later entries only resync the existing rows.
        if (carRows.Count == 0)
        {
            foreach (CarItem car in SlotManager.Instance.carItems)
            {
                ShopCarItem row = Instantiate(carItemPrefab, carContent);
                // Rows are named by id, so car 3 gives "car3".
                row.name = "car" + car.id;
                carRows.Add(row.Init(car.id));
            }
            foreach (itemData card in Table<itemData>.Rows)
            {
                ShopItemItem row = Instantiate(cardItemPrefab, cardContent);
                row.name = "card" + card.id;
                cardRows.Add(row.Init(card));
            }
        }
        RefreshItemState();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
        GameController.EventDispatcher.DispatchEvent("event_updatecoin", GameData.Instance.coinNum);
    }

    /// <summary>
    /// The coin argument is not read; only car rows resync here, and card rows resync in
    /// RefreshItemState.
    /// </summary>
    public override void UpdateCoin(double coin)
    {
        foreach (ShopCarItem row in carRows)
        {
            row.SyncItemState();
        }
    }

    /// <summary>
    /// Resyncs every row and orders the card rows by their sort value.
    /// </summary>
    public void RefreshItemState()
    {
        UpdateCoin(GameData.Instance.coinNum);
        foreach (ShopItemItem row in cardRows)
        {
            row.SyncItemState();
        }
        cardRows.Sort((a, b) => a.GetSortValue().CompareTo(b.GetSortValue()));
        for (int i = 0; i < cardRows.Count; i++)
        {
            // Sibling order follows the sorted list, so the row with the lowest sort value is laid
            // out first.
            cardRows[i].transform.SetSiblingIndex(i);
        }
    }
}
