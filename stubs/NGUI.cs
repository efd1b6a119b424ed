// Stand-in for NGUI, the Unity add-on for widgets and tweens (global namespace), not NGUI itself:
// only the members that the game calls. Nothing is drawn: widgets keep what they would show for
// the host to print, and tweens run their course over game time.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public int depth, width, height;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value = 1;

	/// <summary>
	/// The older name of value.
	/// </summary>
	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}
}

/// <summary>
/// A touch sends the OnClick message; while its delegates run, current is the clicked button.
/// </summary>
public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		current = this;
		foreach (EventDelegate callback in onClick.ToArray())
			callback.Execute();
		current = null;
	}

	protected internal override Component copy()
	{
		UIButton clone = (UIButton)base.copy();
		clone.onClick = new List<EventDelegate>(onClick);
		return clone;
	}
}

public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		Engine.send(target, methodName);
	}
}

/// <summary>
/// Moves from its start to its end over duration seconds of game time while it is enabled. A Once
/// tween switches itself off at its end, Loop starts again and PingPong turns back.
/// </summary>
public class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public float duration = 1;
	public Style style;
	float factor;
	int direction = 1;

	public void ResetToBeginning()
	{
		factor = direction > 0 ? 0 : 1;
		sample(factor);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1 : -1;
		enabled = true;
	}

	public void Update()
	{
		factor += duration > 0 ? direction * Time.deltaTime / duration : direction;
		if (factor > 1 || factor < 0) {
			if (style == Style.Once) {
				factor = factor > 1 ? 1 : 0;
				enabled = false;
			} else if (style == Style.Loop) {
				factor -= direction;
			} else {
				direction = -direction;
				factor = factor > 1 ? 2 - factor : -factor;
			}
		}
		sample(factor);
	}

	protected virtual void sample(float at)
	{
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void sample(float at)
	{
		transform.localPosition = Vector3.Lerp(from, to, at);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	protected override void sample(float at)
	{
		transform.localScale = Vector3.Lerp(from, to, at);
	}
}

/// <summary>
/// Nothing to draw: it keeps its settings and runs its course.
/// </summary>
public class TweenRotation : UITweener
{
}

/// <summary>
/// Nothing to draw: it keeps its settings and runs its course.
/// </summary>
public class TweenAlpha : UITweener
{
}
