/*
 * Places only the map sections near the visible part of a long vertical level map as the player
 * drags it. Start builds an ordered list of section positions and pairs each with one of ten
 * reused section objects. It also records the panel's y and places three end sections for players
 * near the first or last levels. Every frame, Test turns the panel's y into a map height and moves
 * the sections around the nearest entry onto their positions. OnFinish re-bases the scroll
 * direction after each drag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountryMap : MonoBehaviour
{
	public CountryMap ()
	{
	}

	public GameObject Level1Panel;

	public Transform levelMap;

	public GameObject map1_00;
	public GameObject map1_01;
	public GameObject map2_00;
	public GameObject map2_01;
	public GameObject map3_00;
	public GameObject map3_01;
	public GameObject map4_00;
	public GameObject map4_01;
	public GameObject map5_00;
	public GameObject map5_01;

	/// <summary>
	/// Positions are sorted by rising y, and Test relies on this order when it scans for the first
	/// or last entry past the view height.
	/// </summary>
	List<Vector3> mapPosList;
	/// <summary>
	/// Several positions share one section object, so placing a position pulls that object away
	/// from wherever it was before.
	/// </summary>
	Dictionary<Vector3, GameObject> mapPosDic;
	float panelStartPos;
	/// <summary>
	/// True when the panel's y is at or below where the last drag ended.
	/// </summary>
	bool isUpScroll = true;

	void Start ()
	{
		mapPosList = new List<Vector3> ();
		mapPosList.Add (new Vector3 (-681.6f, -520f, 0f));
		mapPosList.Add (new Vector3 (-44.6f, 419f, 0f));
		mapPosList.Add (new Vector3 (-490, 1250f, 0f));
		mapPosList.Add (new Vector3 (24.3f, 1968f, 0f));
		mapPosList.Add (new Vector3 (-600f, 3020f, 0f));
		mapPosList.Add (new Vector3 (-424f, 3878f, 0f));
		mapPosList.Add (new Vector3 (-83.6f, 4912f, 0f));
		mapPosList.Add (new Vector3 (-563.6f, 5906f, 0f));
		mapPosList.Add (new Vector3 (-192.6f, 6899f, 0f));
		mapPosList.Add (new Vector3 (-516.6f, 8061f, 0f));
		mapPosList.Add (new Vector3 (-53.6f, 9050f, 0f));
		mapPosList.Add (new Vector3 (-213.6f, 9897f, 0f));
		mapPosList.Add (new Vector3 (-649.6f, 10914f, 0f));
		mapPosList.Add (new Vector3 (-203.6f, 11543f, 0f));
		mapPosList.Add (new Vector3 (-675.6f, 12646f, 0f));
		mapPosList.Add (new Vector3 (-394.6f, 13605f, 0f));
		mapPosList.Add (new Vector3 (-438.6f, 14616f, 0f));
		mapPosList.Add (new Vector3 (-681.6472f, 15778f, 0f));
		mapPosList.Add (new Vector3 (-44.64702f, 16718f, 0f));
		mapPosList.Add (new Vector3 (-490.1471f, 17568f, 0f));
		mapPosList.Add (new Vector3 (24.35293f, 18266f, 0f));
		mapPosList.Add (new Vector3 (-599.6472f, 19348f, 0f));
		mapPosList.Add (new Vector3 (-384.1471f, 20196f, 0f));
		mapPosList.Add (new Vector3 (-83.64707f, 21210f, 0f));
		mapPosList.Add (new Vector3 (-563.6471f, 22204f, 0f));
		mapPosList.Add (new Vector3 (-192.6471f, 23198f, 0f));
		mapPosList.Add (new Vector3 (-516.647f, 24360f, 0f));
		mapPosList.Add (new Vector3 (-53.64708f, 25350f, 0f));
		mapPosList.Add (new Vector3 (-213.647f, 26196f, 0f));
		mapPosList.Add (new Vector3 (-649.6472f, 27212f, 0f));
		mapPosList.Add (new Vector3 (-203.6471f, 27842f, 0f));
		mapPosList.Add (new Vector3 (-675.6471f, 28965f, 0f));
		mapPosDic = new Dictionary<Vector3, GameObject> ();
		mapPosDic.Add (mapPosList [0], map1_00);
		mapPosDic.Add (mapPosList [1], map1_01);
		mapPosDic.Add (mapPosList [2], map2_00);
		mapPosDic.Add (mapPosList [3], map2_01);
		mapPosDic.Add (mapPosList [4], map3_00);
		// map1_00 appears again here and at later positions, so it can show at only one of them at
		// a time.
		mapPosDic.Add (mapPosList [5], map1_00);
		mapPosDic.Add (mapPosList [6], map3_01);
		mapPosDic.Add (mapPosList [7], map4_00);
		mapPosDic.Add (mapPosList [8], map4_01);
		mapPosDic.Add (mapPosList [9], map5_00);
		mapPosDic.Add (mapPosList [10], map1_00);
		mapPosDic.Add (mapPosList [11], map5_01);
		mapPosDic.Add (mapPosList [12], map2_00);
		mapPosDic.Add (mapPosList [13], map4_00);
		mapPosDic.Add (mapPosList [14], map1_01);
		mapPosDic.Add (mapPosList [15], map2_01);
		mapPosDic.Add (mapPosList [16], map5_00);
		mapPosDic.Add (mapPosList [17], map1_00);
		mapPosDic.Add (mapPosList [18], map1_01);
		mapPosDic.Add (mapPosList [19], map2_00);
		mapPosDic.Add (mapPosList [20], map2_01);
		mapPosDic.Add (mapPosList [21], map3_00);
		mapPosDic.Add (mapPosList [22], map1_00);
		mapPosDic.Add (mapPosList [23], map3_01);
		mapPosDic.Add (mapPosList [24], map4_00);
		mapPosDic.Add (mapPosList [25], map4_01);
		mapPosDic.Add (mapPosList [26], map5_00);
		mapPosDic.Add (mapPosList [27], map1_01);
		mapPosDic.Add (mapPosList [28], map5_01);
		mapPosDic.Add (mapPosList [29], map2_00);
		mapPosDic.Add (mapPosList [30], map4_00);
		mapPosDic.Add (mapPosList [31], map1_00);

		panelStartPos = Level1Panel.transform.localPosition.y;

		Level1Panel.GetComponent<UIDraggablePanel> ().onDragFinished = OnFinish;

		// Players within ten levels of myglobal.maxLevel get the last three sections at once, and
		// those below level 10 get the first three; anyone in between waits for the first Update.
		if (PlayerPrefs.GetInt ("player_cur") > myglobal.maxLevel - 10) {
			GetMapType (mapPosList [mapPosList.Count - 1]);
			GetMapType (mapPosList [mapPosList.Count - 2]);
			GetMapType (mapPosList [mapPosList.Count - 3]);
		} else if (PlayerPrefs.GetInt ("player_cur") < 10) {
			GetMapType (mapPosList [0]);
			GetMapType (mapPosList [1]);
			GetMapType (mapPosList [2]);
		}
	}

	void Update ()
	{
		Test ();
	}

	void OnFinish ()
	{
		panelStartPos = Level1Panel.transform.localPosition.y;
	}

	void Test ()
	{
		isUpScroll = Level1Panel.transform.localPosition.y - panelStartPos > 0 ? false : true;
		float mapScale = levelMap.localScale.x;
		// Converts the panel offset into map height by dividing out the panel factor and the map's
		// scale. Example with factor 1 and scale 1: a panel y of -1000 gives (1000 + 60) / 0.68,
		// about 1558.8.
		float posy = (-Level1Panel.transform.localPosition.y + 60) / (0.68f * myglobal.mUIFactorOriginal) / mapScale;
		if (isUpScroll) {
			for (int i = 0; i < mapPosList.Count; i++) {
				if (mapPosList [i].y >= posy) {
					// Example: at 1558.8 the first entry at or above it is index 3 (y 1968), so
					// indices 1 to 5 are placed. Indices 0 and 1 and the last two fall back to the
					// three sections at that end.
					if (i < mapPosList.Count - 2 && i > 1) {
						GetMapType (mapPosList [i - 2]);
						GetMapType (mapPosList [i - 1]);
						GetMapType (mapPosList [i]);
						GetMapType (mapPosList [i + 1]);
						GetMapType (mapPosList [i + 2]);
					} else if (i >= 0 && i <= 1) {
						GetMapType (mapPosList [0]);
						GetMapType (mapPosList [1]);
						GetMapType (mapPosList [2]);
					} else if (i >= mapPosList.Count - 2 && i <= mapPosList.Count - 1) {
						GetMapType (mapPosList [mapPosList.Count - 1]);
						GetMapType (mapPosList [mapPosList.Count - 2]);
						GetMapType (mapPosList [mapPosList.Count - 3]);
					}
					return;
				}
			}
		} else {
			// Scans down from the top for the first entry below posy. At 1558.8 that is index 2 (y
			// 1250), so indices 0 to 4 are placed.
			for (int i = mapPosList.Count - 1; i > 0; i--) {
				if (mapPosList [i].y < posy) {
					if (i < mapPosList.Count - 2 && i > 1) {
						GetMapType (mapPosList [i - 2]);
						GetMapType (mapPosList [i - 1]);
						GetMapType (mapPosList [i]);
						GetMapType (mapPosList [i + 1]);
						GetMapType (mapPosList [i + 2]);
					} else if (i >= 0 && i <= 1) {
						GetMapType (mapPosList [0]);
						GetMapType (mapPosList [1]);
						GetMapType (mapPosList [2]);
					} else if (i >= mapPosList.Count - 2 && i <= mapPosList.Count - 1) {
						GetMapType (mapPosList [mapPosList.Count - 1]);
						GetMapType (mapPosList [mapPosList.Count - 2]);
						GetMapType (mapPosList [mapPosList.Count - 3]);
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// Sets the section paired with pos to that position, and a pos with no entry moves nothing.
	/// </summary>
	private void GetMapType (Vector3 pos)
	{
		foreach (KeyValuePair<Vector3, GameObject> map in mapPosDic) {
			if (pos == map.Key) {
				map.Value.transform.localPosition = map.Key;
			}
		}
	}
}
