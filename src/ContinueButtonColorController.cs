/*
 * Dims the button image to 130/255 alpha when no "current level" PlayerPrefs key exists, and makes
 * it fully opaque when one does. AreaTitleScript's Awake writes that key.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueButtonColorController : MonoBehaviour
{
    private Image buttonImage;

    private void Awake()
    {
        buttonImage = GetComponent<Image>();

        if(PlayerPrefs.HasKey("current level"))
        {
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 255f/255f);
        }
        else
        {
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 130f/255f);
        }
    }
}
