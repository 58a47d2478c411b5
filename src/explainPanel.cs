/*
 * Holds the four help pages. Each accessor returns a fixed slot, 0 to 3, and throws if the
 * assigned array is shorter.
 */
using UnityEngine;

/// <summary>
/// 帮助界面，四页说明。
/// </summary>
public class explainPanel : MonoBehaviour
{
    public GameObject[] pages = new GameObject[4];

    public GameObject Childone()
    {
        return pages[0];
    }

    public GameObject Childtwo()
    {
        return pages[1];
    }

    public GameObject Childthree()
    {
        return pages[2];
    }

    public GameObject Childfour()
    {
        return pages[3];
    }
}
