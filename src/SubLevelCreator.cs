using GameScript;
using UnityEngine;

/// <summary>
/// Fills a UIGrid with 20 level buttons built from Prefab when the object starts.
/// </summary>
public class SubLevelCreator : MonoBehaviour
{
	public GameObject Prefab;

	private void Start()
	{
		this.AddSubLevels();
	}

	private void AddSubLevels()
	{
		for (int i = 0; i < 20; i++)
		{
			// Each child is named Level0 through Level19, and its GSUIClick method name uses the
			// same string. Setting repositionNow afterwards makes the grid lay them out.
			GameObject subLevel = GSUIExtend.AddChild(this, this.Prefab);
			subLevel.name = "Level" + i;
			subLevel.GetComponent<GSUIClick>().MethodName = "Level" + i;
			subLevel.GetComponentInChildren<UISprite>().spriteName = "Start";
		}
		base.GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnTestChange()
	{
		string prop = GSPropExtend.GetProp<string>(this, "Test");
	}
}
