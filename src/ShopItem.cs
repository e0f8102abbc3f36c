/*
 * One ball in the shop. It shows the ball's texture and price and handles buying with the
 * special-point currency from ScoreHandler. When chosen, it puts its texture on the player and
 * menu spheres. Every item subscribes to OnBallSelected, so selecting one updates the hat opacity
 * of all of them.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public SpriteRenderer Hat;

    public MeshRenderer ballRenderer;
    Material ballMaterial;
    public int itemId;

    public TextMesh priceTextMesh;

    public ShopManager shopManager;
    public ScoreHandler scoreHandler;
    public GameObject playerSphere, menu_Sphere;
    public SpriteRenderer lockerImage;
    public GameEventsManager GEM;

    public bool AlreadyBought;
    int price;

    public Sprite Sprites;
    public Sprite RightSprite;

    private void Awake()
    {
        // Reading renderer.material gives this renderer its own material instance, so SetTexture
        // changes only this item.
        ballMaterial = ballRenderer.material;
        scoreHandler.OnBallSelected += ShowSelection;
    }

    void ShowSelection(ShopItem selectedItem)
    {
        // The hat is opaque for the selected item and for unbought items. It is transparent only
        // on bought items that are not selected.
        if(selectedItem == this)
        {
            Hat.color = new Color(1, 1, 1, 1);
        }
        else if(AlreadyBought)
        {
            Hat.color = new Color(1, 1, 1, 0);
        }
        else
        {
            Hat.color = new Color(1, 1, 1, 1);
        }
    }


    public void SetTexture(Texture textureAssigned, int textId, int priceValue)
    {
        itemId = textId;
        ballMaterial.mainTexture = textureAssigned;
        price = priceValue;
        priceTextMesh.text = price.ToString();

        // Ids 1, 3, 5, 7 and 9 fall through to the lines below, which swap the parent's sprite and
        // move the item; any other id returns here.
        switch (textId)
        {
            case 1:
                break;

            case 3:
                break;

            case 5:
                break;

            case 7:
                break;

            case 9:
                break;

            default:
                return;
        }

        
        transform.parent.GetComponent<SpriteRenderer>().sprite = RightSprite;
        transform.localPosition = new Vector3(0.1f, -1, -1);
    }

    public void BuyObject()
    {
        if(AlreadyBought)
        {
            ActivateShopItem();
        }
        else
        {
            // An exact balance is enough and leaves zero.
            if (scoreHandler.SpecialScore >= price)
            {
                scoreHandler.BuyItem(price, itemId);
                ActivateShopItem();
                // Runs after ActivateShopItem, so during that selection callback this item still
                // counts as unbought. That gives the same opaque hat as being selected.
                AlreadyBought_Function();
            }
            else
            {
                // Without enough currency, GEM.Golds is called instead.
                GEM.Golds();
            }
        }
    }

     public void AlreadyBought_Function()
    {
        AlreadyBought = true;
        priceTextMesh.gameObject.SetActive(false);
        Color imageColor = lockerImage.color;
        imageColor.a = 0;
        lockerImage.color = imageColor;
    }

    public void ActivateShopItem()
    {
        // Both spheres get the same texture object, so the player and the menu preview match.
        playerSphere.GetComponent<MeshRenderer>().material.mainTexture = ballMaterial.mainTexture;
        menu_Sphere.GetComponent<MeshRenderer>().material.mainTexture = ballMaterial.mainTexture;

        Hat.sprite = Sprites;

        scoreHandler.SaveUsingBallID(itemId, this);
    }
}
