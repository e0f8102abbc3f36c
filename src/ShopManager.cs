/*
 * Holds the shop's ball textures and prices, and at Awake makes the two arrays the same length.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public Texture[] ballTextures;
    public int[] ballPrice;

    void Awake()
    {        
        if(ballPrice.Length != ballTextures.Length)
        {
            Debug.LogError("Ball Prices and Ball Textures Size does not match! Please make sure that the array has the same size. Setting a default Value of 100");

            // Every configured price is dropped: 6 textures and 4 prices give 6 prices of 100.
            ballPrice = new int[ballTextures.Length];
            for (int i = 0; i < ballPrice.Length; i++)
            {
                ballPrice[i] = 100;
            }
        }
    }

    void Update()
    {
        
    }
}
