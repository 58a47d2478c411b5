/*
 * Sets the "+5" label's colour from the piece colour and destroys the label one second later.
 */
using UnityEngine;

/// <summary>
/// 消除加时球时冒出的 "+5"，颜色和球一样，一秒后消失。
/// </summary>
public class addTimeLabel : MonoBehaviour
{
    public void color_set(PieceColour _color)
    {
        UILabel label = GetComponent<UILabel>();
        label.text = "+5";
        Color[] colors = { new Color(0f, 0.5f, 1f), new Color(0.26f, 0.84f, 0.03f), new Color(1f, 0.5f, 0f),
            new Color(0.8f, 0.15f, 1f), new Color(1f, 0f, 0f), new Color(1f, 0.9f, 0f) };
        // Colours at index 6 or above leave the label's existing colour unchanged.
        if ((int)_color < colors.Length)
        {
            label.color = colors[(int)_color];
        }
        Destroy(gameObject, 1f);
    }
}
