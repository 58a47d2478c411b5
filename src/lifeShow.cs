/*
 * Every frame, re-reads stamina and the seconds to the next point from lifeCtrl and shows them,
 * the seconds as minutes:seconds (605 shows 10:05).
 */
using UnityEngine;

/// <summary>
/// 体力面板：显示体力数和恢复下一点体力的倒计时（leftTime，体力满时为“已满”）。
/// </summary>
public class lifeShow : MonoBehaviour
{
    public UILabel lifeLabel;
    public UILabel timeLabel;
    public string leftTime = string.Empty;

    void Start()
    {
        lifeCtrl.init();
    }

    void Update()
    {
        int left = lifeCtrl.lefttime();
        leftTime = left <= 0 ? "已满" : string.Format("{0:00}:{1:00}", left / 60, left % 60);
        lifeLabel.text = lifeCtrl.getlife().ToString();
        timeLabel.text = leftTime;
    }
}
