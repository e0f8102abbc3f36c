using UnityEngine;

/// <summary>
/// Sits on the Canvas: casts a ray from the shop camera through a tapped point and buys or selects
/// the shop item it hits.
/// </summary>
public class Buy : MonoBehaviour
{
    //Camera that shows the shop
    public Camera shopCamera;

    public void RaycastToBuy(Vector2 screenPoint)
    {
        RaycastHit hit;
        if (Physics.Raycast(shopCamera.ScreenPointToRay(screenPoint), out hit))
        {
            ShopItem shopItem = hit.collider.GetComponent<ShopItem>();
            if (shopItem != null)
            {
                shopItem.BuyObject();
            }
        }
    }
}
