/*
 * Wraps the TextMeshProUGUI on the same object so other scripts can replace its text through
 * ChangeText.
 */
using UnityEngine;
using TMPro;

public class UITextboxController : MonoBehaviour
{
    private TextMeshProUGUI textBox;

    void Awake()
    {
        textBox = GetComponent<TextMeshProUGUI>();
    }

    public void ChangeText(string newText)
    {
        textBox.text = newText;
    }
}
