using System;
using UnityEngine;

/// <summary>
/// Builds the tool bar from a saved flag array and places each enabled tool button into one of
/// three fixed slots.
/// </summary>
public class ToolPanel : MonoBehaviour
{
	public GameObject BombButton;

	public GameObject BrushButton;

	private int position_num;

	private void Start()
	{
		this.init_Tool();
	}

	/// <summary>
	/// Index i in the saved array stands for tool i + 1. The loop stops before the array's last
	/// entry.
	/// </summary>
	public void init_Tool()
	{
		int[] toolBar = PlayerPrefsX.GetIntArray("toolBar");
		for (int i = 0; i < toolBar.Length - 1; i++)
		{
			if (toolBar[i] == 1)
			{
				// position_num is raised before addTool runs, so _position sees 1 for the first
				// enabled tool. It is never reset, so calling this again keeps counting.
				this.position_num++;
				this.addTool(i + 1);
			}
		}
	}

	private void addTool(int toolNum)
	{
		// Only tool numbers 1 and 2 create buttons. Any other enabled flag still uses up a slot.
		switch (toolNum)
		{
		case 1:
			this.BombButton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BombButton"));
			this.BombButton.transform.parent = GameObject.Find("ToolPanel").transform;
			this.BombButton.transform.localScale = new Vector3(1f, 1f, 1f);
			this._position(this.BombButton);
			break;
		case 2:
			this.BrushButton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BrushButton"));
			this.BrushButton.transform.parent = GameObject.Find("ToolPanel").transform;
			this.BrushButton.transform.localScale = new Vector3(1f, 1f, 1f);
			this._position(this.BrushButton);
			GameObject brushLabel = GameObject.Find("BrushLabel");
			// The label shows the saved brush count, or 0 if that key has never been saved.
			brushLabel.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Brush_num").ToString();
			break;
		}
	}

	private void _position(GameObject _button)
	{
		// The slots sit 88 units apart at x = -148, -60 and 28. When position_num is above 3, the
		// button keeps its instantiated position.
		switch (this.position_num)
		{
		case 1:
			_button.transform.localPosition = new Vector3(-148f, 358.1958f, 0f);
			break;
		case 2:
			_button.transform.localPosition = new Vector3(-60f, 358.1958f, 0f);
			break;
		case 3:
			_button.transform.localPosition = new Vector3(28f, 358.1958f, 0f);
			break;
		}
	}
}
