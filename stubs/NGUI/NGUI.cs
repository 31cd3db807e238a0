// Stand-in for the NGUI widgets the game uses (Tasharen's NGUI is not here). Widgets keep their state; no drawing.
// UICheckbox's SetEnable/GetEnable were this project's own additions to NGUI.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UIButton : MonoBehaviour { }

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
}

/// <summary>A checkbox: a click flips it while it is enabled.</summary>
public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
	bool canChange = true;

	public void SetEnable(bool setting) { canChange = setting; }
	public bool GetEnable() { return canChange; }

	void OnClick()
	{
		if (enabled && canChange) isChecked = !isChecked;
	}
}

/// <summary>Tweens run while enabled: Once disables itself at the end, Loop restarts, PingPong goes back and forth.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	float factor;
	float direction = 1f;

	public void Reset()
	{
		factor = 0f;
		direction = 1f;
		Sample(0f);
	}

	void Update()
	{
		factor += direction * Time.deltaTime / Mathf.Abs(duration == 0 ? 1 : duration);
		if (factor >= 1f)
		{
			if (style == Style.Once) { Sample(1f); enabled = false; return; }
			if (style == Style.Loop) factor -= 1f;
			else { factor = 1f; direction = -1f; }
		}
		else if (factor <= 0f && style == Style.PingPong)
		{
			factor = 0f;
			direction = 1f;
		}
		Sample(factor);
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float t) { transform.localPosition = from + (to - from) * t; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float t)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w) w.color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}
}

/// <summary>Lays the active children out in rows.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.active) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			i++;
		}
	}
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
