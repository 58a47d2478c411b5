/*
 * Stores the piece colour and turns the effect: 0° for a row, 90° about z for a column.
 */
using UnityEngine;

/// <summary>
/// 条纹球加包装球时铺满一行（一列）的放大特效，颜色跟着棋子的颜色。
/// </summary>
public class showEnlarge : MonoBehaviour
{
    public int colour;

    // 横向
    public void changeColor_LR(int _colour)
    {
        colour = _colour;
        transform.localEulerAngles = Vector3.zero;
    }

    // 竖向
    public void changeColorUp(int _colour)
    {
        colour = _colour;
        transform.localEulerAngles = new Vector3(0f, 0f, 90f);
    }
}
