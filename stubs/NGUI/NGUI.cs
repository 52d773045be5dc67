// Stand-in for the NGUI toolkit's widgets and helpers: they hold what a widget shows, and a bound
// event (onChange, onClick) is called as the toolkit calls it. Nothing renders.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 40;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> groups = new List<UIToggle>();
	public int group;
	public Action onChange;
	bool _value;

	public UIToggle() { groups.Add(this); }

	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value)
			{
				return;
			}
			_value = value;
			groups.RemoveAll(t => t.destroyed);
			if (value && group != 0)
			{
				foreach (var other in groups.FindAll(t => t != this && t.group == group)) { other.value = false; }
			}
			if (onChange != null) { onChange(); }
		}
	}
}

public class UISlider : MonoBehaviour
{
	public Action onChange;
	float _value;

	public float value
	{
		get { return _value; }
		set
		{
			_value = Math.Clamp(value, 0f, 1f);
			if (onChange != null) { onChange(); }
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 40f;

	/// <summary>
	/// Always stacks every child in one column, cellHeight apart going down; NGUI's UIGrid lays
	/// children out by its arrangement and cell sizes.
	/// </summary>
	public void Reposition()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = new Vector3(0f, -cellHeight * i, 0f);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Does nothing in this stub, unlike NGUI, which moves the view back to its start.
	/// </summary>
	public void ResetPosition() { }
}

public class UIButton : MonoBehaviour
{
	public Action onClick;

	public void OnClick()
	{
		if (onClick != null) { onClick(); }
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public void OnClick()
	{
		if (onClick != null) { onClick(gameObject); }
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
