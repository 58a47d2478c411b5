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
			GameObject gameObject = GSUIExtend.AddChild(this, this.Prefab);
			gameObject.name = "Level" + i;
			gameObject.GetComponent<GSUIClick>().MethodName = "Level" + i;
			gameObject.GetComponentInChildren<UISprite>().spriteName = "Start";
		}
		base.GetComponent<UIGrid>().repositionNow = true;
	}

	private void OnTestChange()
	{
		string prop = GSPropExtend.GetProp<string>(this, "Test");
	}
}
