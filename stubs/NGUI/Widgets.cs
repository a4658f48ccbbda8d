// Small working replacement for the NGUI widgets, tweens and helpers that the game calls,
// written from their callers: labels, sprites, buttons, text input, and tweens that move their
// transform through the frame loop and run their callbacks when a once tween ends.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
	public Color color = Color.white;
	public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Sprite normalSprite2D;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Runs the click callbacks while the button is enabled.</summary>
	void OnClick()
	{
		if (!isEnabled) return;
		foreach (var callback in onClick) callback.Execute();
	}
}

public class UIInput : MonoBehaviour
{
	public string value = "";
	public string defaultText = "";

	/// <summary>Shows the value, or the default text when it is empty, on this object's label.</summary>
	public void UpdateLabel()
	{
		var label = GetComponent<UILabel>();
		if (label) label.text = string.IsNullOrEmpty(value) ? defaultText : value;
	}
}

/// <summary>There is no scroll view here to centre.</summary>
public class UICenterOnClick : MonoBehaviour
{
	public void Click() { }
}

/// <summary>A callback kept as its target and method name, so Instantiate points it at the copy.</summary>
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target) target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	int direction = 1;

	public void ResetToBeginning()
	{
		factor = 0f;
		direction = 1;
		OnUpdate(factor);
	}

	public void PlayForward()
	{
		direction = 1;
		enabled = true;
	}

	void Update()
	{
		factor += direction * (duration > 0f ? RealTime.deltaTime / duration : 1f);
		if (style == Style.Once && factor >= 1f)
		{
			OnUpdate(1f);
			enabled = false;
			foreach (var callback in onFinished.ToArray()) callback.Execute();
			return;
		}
		if (factor > 1f) { factor = 2f - factor; direction = -1; }
		if (factor < 0f) { factor = -factor; direction = 1; }
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float tweenFactor);
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float tweenFactor) { transform.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, tweenFactor)); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float tweenFactor) { transform.localPosition = Vector3.LerpUnclamped(from, to, tweenFactor); }
}

public static class RealTime
{
	public static float deltaTime { get { return Time.deltaTime; } }
}

public static class NGUITools
{
	/// <summary>Includes both ends.</summary>
	public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}
