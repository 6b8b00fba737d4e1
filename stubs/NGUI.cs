// Stand-in for the NGUI plug-in: the widgets, panels, tweens, scroll centring and event helpers the
// game uses, each holding and doing what the game reads of it. Nothing is drawn.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public float alpha = 1;
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
}

public class UIButton : MonoBehaviour
{
	public Sprite normalSprite2D, hoverSprite2D, pressedSprite2D, disabledSprite2D;
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UISlider : MonoBehaviour
{
	public float value;
	public int numberOfSteps;
	/// <summary>NGUI redraws the slider here; nothing is drawn.</summary>
	public void ForceUpdate() { }
}

public class UIScrollView : MonoBehaviour
{
	public bool canMoveHorizontally = true;
	public bool canMoveVertically;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

/// <summary>Centres its scroll view on a child: the panel springs so that the child sits at the centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8;

	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		UIScrollView view = panel.GetComponent<UIScrollView>();
		// NGUI moves the clip region against the panel, so the view's centre stays put: the panel
		// goes to minus the target's place in it.
		Vector3 to = -panel.cachedTransform.InverseTransformPoint(target.position);
		if (!view.canMoveHorizontally) to.x = panel.cachedTransform.localPosition.x;
		if (!view.canMoveVertically) to.y = panel.cachedTransform.localPosition.y;
		to.z = panel.cachedTransform.localPosition.z;
		SpringPanel.Begin(panel.cachedGameObject, to, springStrength);
	}
}

/// <summary>NGUI's centre-on-click: a click centres the clicked item in its scroll view.</summary>
public class UICenterOnClick : MonoBehaviour
{
	void OnClick()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		if (center != null && center.enabled) center.CenterOn(transform);
	}
}

/// <summary>Moves its object's local position to the target over frames of real time.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 now = Vector3.Lerp(transform.localPosition, target, 1 - (float)Math.Exp(-strength * Time.unscaledDeltaTime));
		if ((target - now).sqrMagnitude < 0.01f) { now = target; enabled = false; }
		transform.localPosition = now;
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public class MouseOrTouch { public GameObject current; }

	public static MouseOrTouch controller = new MouseOrTouch();
	public static MouseOrTouch currentTouch;
	public static ControlScheme currentScheme = ControlScheme.Mouse;

	/// <summary>Sends the event to the object, if it is active; an object that takes none is passed over.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) EngineHost.Contact(go, funcName, obj);
	}
}

public static class NGUITools
{
	public static float soundVolume = 1;

	/// <summary>A copy of the prefab under the parent, at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }
	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}

/// <summary>
/// Plays from 0 to 1 (forward) or back (reverse) over its duration on real time, and calls onFinished
/// when it arrives at either end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 0.3f;
	public Action onFinished;
	float factor;
	float direction = 1;

	public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); Sample(factor); } }

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }
	void Play(float dir)
	{
		direction = dir;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		Sample(factor);
	}

	void Update()
	{
		factor = Mathf.Clamp01(factor + direction * Time.unscaledDeltaTime / Math.Max(duration, 0.0001f));
		Sample(factor);
		if (factor == (direction > 0 ? 1 : 0))
		{
			enabled = false;
			onFinished?.Invoke();
		}
	}

	protected abstract void Sample(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 0, to = 1;
	public float value
	{
		get { UIPanel p = GetComponent<UIPanel>(); return p != null ? p.alpha : GetComponent<UILabel>().alpha; }
		set { UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; else GetComponent<UILabel>().alpha = value; }
	}
	protected override void Sample(float f) { value = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void Sample(float f) { value = Vector3.Lerp(from, to, f); }
}
