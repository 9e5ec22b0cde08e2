// Stand-in for the NGUI user-interface plug-in: the widgets and tweens the game calls.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIPopupList : MonoBehaviour
{
	public string value = "";
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	public State state;

	public void SetState(State newState, bool instant)
	{
		state = newState;
	}
}

public class UIButton : UIButtonColor
{
	/// <summary>
	/// Input reaches a button through its collider, so disabling turns the collider off.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return enabled && (c == null || c.enabled);
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null)
				c.enabled = value;
			SetState(value ? State.Normal : State.Disabled, true);
		}
	}
}

/// <summary>
/// Plays from factor 0 to 1 over duration in real time (unaffected by timeScale), then disables itself.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	protected float factor;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.factor = 0f;
		tween.enabled = true;
		return tween;
	}

	public void PlayForward()
	{
		enabled = true;
	}

	protected void Update()
	{
		factor = duration > 0f ? Mathf.Min(1f, factor + Time.unscaledDeltaTime / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
			enabled = false;
	}

	protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f)
	{
		GetComponent<UIPanel>().alpha = Mathf.Lerp(from, to, f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = Vector3.Lerp(from, to, f);
	}
}
