// Replacement for the NGUI 2.x UI kit (not the kit itself): the widgets keep the state the game
// sets and reads (text, sprite names, colours, alpha, slider values); buttons forward their
// messages, grids lay out their children and draggable panels move their contents.
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour, IKitComponent
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }
	public virtual void MakePixelPerfect() { }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
	public int lineWidth;
	public int maxLineCount;
	public bool supportEncoding = true;
}

public class UIAtlas : MonoBehaviour, IKitComponent
{
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
}

public class UISlider : MonoBehaviour, IKitComponent
{
	public float sliderValue = 1f;
	public float value { get { return sliderValue; } set { sliderValue = value; } }
	public Transform foreground;
}

public class UIInput : MonoBehaviour, IKitComponent
{
	public string text = "";
	public UILabel label;
}

public class UIPanel : MonoBehaviour, IKitComponent
{
	public delegate void OnChangeDelegate();
	public OnChangeDelegate onChange;
	public float alpha = 1f;
	public Vector4 clipRange;
	internal void Changed() { if (onChange != null) onChange(); }
}

/// Moves the panel's contents when they are dragged: the move is the drag along the axes that
/// scale allows, and onDragFinished is called when the drag ends.
public class UIDraggablePanel : MonoBehaviour, IKitComponent
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;
	public Vector3 scale = new Vector3(0, 1, 0);
	public Vector2 relativePositionOnReset = Vector2.zero;
	public bool repositionClipping;
	public bool restrictWithinPanel = true;

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		GetComponent<UIPanel>().Changed();
	}

	/// A finger dragged over the panel by DELTA screen units.
	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		MoveRelative(Vector3.Scale(new Vector3(delta.x, delta.y, 0), scale));
		if (onDragFinished != null) onDragFinished();
	}

	public void ResetPosition() { }
	public void UpdateScrollbars(bool recalculateBounds) { }
}

/// On each item of a draggable panel: hands the drags over it to the panel.
public class UIDragPanelContents : MonoBehaviour, IKitComponent
{
	public UIDraggablePanel draggablePanel;
	void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Drag(delta); }
}

/// Lays out its active children in rows of maxPerLine, cellWidth by cellHeight apart.
public class UIGrid : MonoBehaviour, IKitComponent
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		var items = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf);
		if (sorted) items = items.OrderBy(t => t.name, StringComparer.Ordinal);
		int x = 0, y = 0;
		foreach (Transform t in items.ToList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// Sends functionName to target (itself when none) when it is clicked.
public class UIButtonMessage : MonoBehaviour, IKitComponent
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed)
	{
		if (enabled && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		if (includeChildren) t.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIAnchor : MonoBehaviour, IKitComponent
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
	public Side side = Side.Center;
}
