/*
 * Walks the shop: the layout of ten items, scrolling the shop camera by drag, and buying, failing
 * to buy and selecting balls. It also checks closing the shop, and the startup fallback when
 * configured prices don't match the textures. Spending is read from the saved SpecialScore, and
 * ball textures are compared by reference.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Texture on the play sphere's material.
    /// </summary>
    static Texture Ball(GameEventsManager events) => events.sphereTransform.GetComponent<MeshRenderer>().material.mainTexture;

    [Fact]
    public void TheShopLaysOutScrollsBuysSelectsAndCloses()
    {
        GameEventsManager events = Play.Load(() => PlayerPrefs.SetInt("SpecialScore", 12));
        Transform shopCamera = events.gameShop.cameraView;
        Play.Tap("Shop");
        Engine.Run(1);
        Assert.Equal(-20, Camera.main.transform.position.x);
        Assert.True(events.shopBall.activeSelf);

        // Two columns, a texture and a price each; ball 0 is owned.
        ShopItem[] items = Enumerable.Range(0, 10).Select(Play.Item).ToArray();
        // Items sit at exactly two x positions, so two columns.
        Assert.Equal(2, items.Select(i => i.transform.position.x).Distinct().Count());
        Assert.Equal(events.gameShop.shopManager.ballTextures, items.Select(i => i.ballRenderer.material.mainTexture));
        // Balls 1 to 3 cost 5, 10 and 15, and ball 0 has no price shown.
        Assert.Equal(new[] { "5", "10", "15" }, items.Skip(1).Take(3).Select(i => i.priceTextMesh.text));
        Assert.False(items[0].priceTextMesh.gameObject.activeSelf);

        float top = shopCamera.position.y;
        // Dragging up moves the shop camera more than a unit down.
        Engine.Drag(new Vector2(360, 600), new Vector2(360, 200), 0.3f);
        Engine.Run(1);
        Assert.True(shopCamera.position.y < top - 1);
        // Dragging back 500 pixels, past the 400 moved, lands exactly on the top, and scrolling
        // spends no points.
        Engine.Drag(new Vector2(360, 200), new Vector2(360, 700), 0.3f);
        Engine.Run(1);
        Assert.Equal(top, shopCamera.position.y);
        Assert.Equal(12, PlayerPrefs.GetInt("SpecialScore"));

        // Buying ball 1 takes 5 of 12 points, adds it to the unlocked list, selects it and puts
        // its texture on both the play ball and the shop ball.
        Engine.Tap(Scene.PointOf(items[1].gameObject));
        Assert.Equal(7, PlayerPrefs.GetInt("SpecialScore"));
        Assert.Equal("0,1,", PlayerPrefs.GetString("Balls_Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("UsingBall"));
        Assert.Same(items[1].ballRenderer.material.mainTexture, Ball(events));
        Assert.Same(Ball(events), events.shopBall.GetComponent<MeshRenderer>().material.mainTexture);
        Assert.False(items[1].priceTextMesh.gameObject.activeSelf);

        // Too few points: the gold animation, and nothing changes.
        Assert.Contains("animation: GoldAnim", Play.Log(() => Engine.Tap(Scene.PointOf(items[2].gameObject))));
        Assert.Equal(7, PlayerPrefs.GetInt("SpecialScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("UsingBall"));

        // A bought ball is selected for free.
        Engine.Tap(Scene.PointOf(items[0].gameObject));
        Assert.Equal(0, PlayerPrefs.GetInt("UsingBall"));
        Assert.Equal(7, PlayerPrefs.GetInt("SpecialScore"));
        Assert.Same(items[0].ballRenderer.material.mainTexture, Ball(events));

        // Closing returns the camera to x 0 and the main menu, hiding the shop ball.
        Play.Tap("ShopClose");
        Engine.Run(1);
        Assert.Equal(0, Camera.main.transform.position.x);
        Assert.Equal(0, events.ActiveMenu);
        Assert.False(events.shopBall.activeSelf);
    }

    [Fact]
    public void PricesThatDoNotMatchTheTexturesAllBecome100()
    {
        // Prices are set between scene load and the first frame, so two prices against ten
        // textures is caught at startup and logs the error.
        string log = Play.Log(() => Play.Load(() => Object.FindObjectOfType<ShopManager>().ballPrice = new[] { 0, 5 }));
        ShopManager shop = Object.FindObjectOfType<ShopManager>();
        Assert.Contains("Error: Ball Prices and Ball Textures Size does not match!", log);
        // Every price becomes 100, including those past the two given.
        Assert.Equal(Enumerable.Repeat(100, 10), shop.ballPrice);
        Assert.Equal("100", Play.Item(9).priceTextMesh.text);
    }
}
