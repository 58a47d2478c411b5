/*
 * Makes a sprite pulse. The object ping-pongs its scale slightly every second while Update nudges
 * its alpha by 0.04 every 20th frame.
 */
using UnityEngine;

public class DownPrefabs : MonoBehaviour
{
	public DownPrefabs ()
	{
	}

	private bool isup;
	public UISprite DownPrefabs_spr;

	private void Start ()
	{
		GSTweenExtends.ScaleTo (base.gameObject, new object[]{
			"scale",
			new Vector3 (1.03f, 1.013f, 1f),
			"time",
			1f,
			"EaseType",
			iTween.EaseType.linear,
			"LoopType",
			"PingPong"
		});
	}

	private void Update ()
	{
		if (!this.isup) {
			// Alpha falls until it drops under 0.55 and rises until it passes 0.75, so it swings
			// between about 0.51 and 0.79.
			if (Time.frameCount % 20 == 0) {
				this.DownPrefabs_spr.alpha -= 0.04f;
				if (this.DownPrefabs_spr.alpha < 0.55f) {
					this.isup = true;
				}
			}
		} else if (Time.frameCount % 20 == 0) {
			this.DownPrefabs_spr.alpha += 0.04f;
			if (this.DownPrefabs_spr.alpha > 0.75f) {
				this.isup = false;
			}
		}
	}
}
