using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of a Text or, if there is none, an Image on the same object, linearly at
/// fadingSpeed alpha per second.
/// </summary>
public class ColorFadeEffect : MonoBehaviour
{
    //Fade attribues are: fading transparent start/end value, start of the transparency value, elements components text/image
    private float fadingSpeed = 1f;
    private Color startColor;
    public float transparentValue;
    private Text elementText;
    private Image elementImage;
    private int ElementID;
    private bool fade = false;

    void Awake()
    {
        //Gets component of itself and what kind of component it is
        elementText = this.GetComponent<Text>();
        // ElementID is 0 for Text and 1 for Image. An object with neither gets ID 1 and a null
        // image.
        if(elementText == null && ElementID == 0)
        {
            elementImage = this.GetComponent<Image>();
            ElementID = 1;
        }
    }

    void Update()
    {
        //If fade is enabled then do color change
        if (fade)
        {
            ShiftColor();
        }
    }

    //Color change method
    private void ShiftColor()
    {
        //Set transparent value
        float targetValue = transparentValue;
        Color currentColor = new Color();

        //Checking what type element is it and assigning color to it
        if (ElementID == 0)
        {
            currentColor = elementText.color;
        }
        if (ElementID == 1)
        {
            currentColor = elementImage.color;
        }

        //MoveTowards = Linear method!!, regular lerping with the addition to slowdown toward the end
        currentColor.a = Mathf.MoveTowards(currentColor.a, targetValue, fadingSpeed * Time.deltaTime);

        //Element check
        if (ElementID == 0)
        {
            elementText.color = currentColor;
        }
        if (ElementID == 1)
        {
            elementImage.color = currentColor;
        }
        //Get the color value of the element - Color is like RGBA(R for Red,G for Green,B for Blue, A for Alpha)
        if (ElementID == 0)
        {
            // Stops on exact equality, which MoveTowards reaches on its own.
            if (elementText.color.a == targetValue)
            {
                fade = false;
            }
        }
        //Same as above just different component
        if (ElementID == 1)
        {

            if (elementImage.color.a == targetValue)
            {
                fade = false;
            }
        }
    }

    //Trigger fade controls
    public void TriggerFading(float start, float target, float fadeSpeed)
    {
        transparentValue = target;
        fade = true;
        fadingSpeed = fadeSpeed;

        Color currentColor = new Color();

        if (ElementID == 0)
        {
            currentColor = elementText.color;
        }
        if (ElementID == 1)
        {
            currentColor = elementImage.color;
        }




        currentColor.a = start;

        if (ElementID == 0)
        {
            elementText.color = currentColor;
        }
        if (ElementID == 1)
        {
            elementImage.color = currentColor;
        }

    }
}
