/*
 * Draws a dotted path through the points in myglobal.posList. For each pair of neighbouring
 * points, Start makes an empty child placed at the first point and fills it with a row of copies
 * of the lineObj template. It then rotates the child so the row points toward the second point.
 */
using UnityEngine;

public class DrawTheLine : MonoBehaviour
{
    public Transform allLineParent;
    public GameObject lineObj;


    public const  float scaleRate = 0.68f;
    void Start()
    {
        allLineParent = transform; ;
        // Runs Count-1 times, so a list with fewer than two points draws nothing.
        for (int i = 0; i < myglobal.posList.Count - 1; i++)
        {
            GameObject oneLineObj = new GameObject();
            oneLineObj.transform.SetParent(allLineParent);
            oneLineObj.name = "line" + i;
            oneLineObj.transform.localScale = Vector3.one;

            // Positions are divided by scaleRate to turn them into this parent's local units.
            oneLineObj.transform.localPosition = myglobal.posList[i] / scaleRate; ;
            DrawLine(oneLineObj.transform, myglobal.posList[i], myglobal.posList[i + 1]);
            float line_angle = GetLineAngle(myglobal.posList[i], myglobal.posList[i + 1]);

            oneLineObj.transform.localRotation = Quaternion.AngleAxis(line_angle, Vector3.forward);
        }
    }

    void Update()
    {
 
    }

    public void DrawLine(Transform mParent, Vector3 startPos, Vector3 endPos)
    {
        float dis = Vector3.Distance(startPos, endPos);
        UISprite spr = lineObj.GetComponent<UISprite>();

        // Rounds to the nearest whole count. For example, with a template x scale of 60, one step
        // is 40.8 units, so a distance of 136 gives 3.33, plus 0.5, which makes 3 segments.
        int segmentCount = (int)(dis / (lineObj.transform.localScale.x * scaleRate) + 0.5f);
        for (int i = 0; i < segmentCount; i++)
        {
            GameObject objNew = GameObject.Instantiate(lineObj, mParent);

            // Copies sit 60 local units apart on the child's x axis, and the child's rotation aims
            // this row along the line.
            objNew.transform.localPosition = new Vector3(60 * i,  0);
            objNew.SetActive(true);
        }
    }

    /// <summary>
    /// 根据两点坐标获取通过两点的直线与x轴正方向的夹角角度
    /// </summary>
    float GetLineAngle(Vector3 from, Vector3 to)
    {
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        // Atan2 returns a value from -180 to 180 degrees. For example, from (0,0) to (0,5) gives
        // 90.
        float atan = Mathf.Atan2(dy, dx);
        float angle = atan * Mathf.Rad2Deg;
        return angle;
    }
}
