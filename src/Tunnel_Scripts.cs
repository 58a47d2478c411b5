using UnityEngine;

/// <summary>
/// Pulses the child named LightSprite between its starting scale and 1.5 times that scale, over one
/// second each way, forever.
/// </summary>
public class Tunnel_Scripts : MonoBehaviour
{
	private Transform LightSprite;

	private void Start()
	{
		this.LightSprite = this.FindChild("LightSprite");
		GSTweenExtends.ScaleTo(this.LightSprite, new object[]
		{
			"scale", this.LightSprite.localScale * 1.5f,
			"time", 1f,
			"EaseType", iTween.EaseType.linear,
			"LoopType", iTween.LoopType.pingPong
		});
	}

	private void Update()
	{
	}

	/// <summary>
	/// Searches only active objects, including this one. It returns the first match in hierarchy
	/// order, or null if no name matches.
	/// </summary>
	private Transform FindChild(string childName)
	{
		Transform[] componentsInChildren = base.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in componentsInChildren)
		{
			if (child.gameObject.name == childName)
			{
				return child;
			}
		}
		return null;
	}
}
