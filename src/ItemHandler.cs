/*
 * Fills one leaderboard row by visiting every UILabel beneath this object and writing rank,
 * nickname or score according to the label object's name.
 */
using UnityEngine;

/// <summary>
/// 排行榜的一行：名次、昵称和分数，写进名为 rank、name、score 的子标签。
/// </summary>
public class ItemHandler : MonoBehaviour
{
    public void addItem(int rank, string nickname, int score)
    {
        foreach (UILabel label in GetComponentsInChildren<UILabel>())
        {
            // Labels with other names are left unchanged, and several labels sharing a name all
            // receive the value.
            switch (label.name)
            {
                case "rank": label.text = rank.ToString(); break;
                case "name": label.text = nickname; break;
                case "score": label.text = score.ToString(); break;
            }
        }
    }
}
