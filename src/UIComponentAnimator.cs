/*
 * Slides a UI RectTransform with LeanTween between defaultPos and a point 200 units away in the
 * chosen direction. Start moves it out over 0.1s and then eases it back in. Each later re-enable
 * eases it in again, and callers can slide it out with a completion callback.
 */
using UnityEngine;

public class UIComponentAnimator : MonoBehaviour 
{
	public enum AnimType
	{
		Up, 
		Down,
		Left,
		Right
	}
	public AnimType exitAnimType;
	public Vector3 defaultPos;
	RectTransform rt;
	Vector3 offScreenPos;
	/// <summary>
	/// Stops OnEnable from tweening before Start has set rt and offScreenPos.
	/// </summary>
	private bool isFirst = true;

	void OnEnable()
	{
		if (!isFirst)
		{
			ExecuteAnimEnter();
		}
	}

	void Start()
	{
		rt = (RectTransform)transform;
		DecideOffScreenPos();
		ExecuteAnimExit(
			() => 
			{
				ExecuteAnimEnter();
				isFirst = false;
				return;
			}, 0.1f);
	}

	void DecideOffScreenPos()
	{
		switch (exitAnimType)
		{
			case AnimType.Up:
				// For example, defaultPos (0,100,0) gives (0,300,0).
				offScreenPos = new Vector3(defaultPos.x, defaultPos.y + 200, defaultPos.z);
			break;
			case AnimType.Down:
				offScreenPos = new Vector3(defaultPos.x, defaultPos.y - 200, defaultPos.z);
			break;
			case AnimType.Left:
				offScreenPos = new Vector3(defaultPos.x - 200, defaultPos.y, defaultPos.z);
			break;
			case AnimType.Right:
				offScreenPos = new Vector3(defaultPos.x + 200, defaultPos.y, defaultPos.z);
			break;
		}
	}

	void ExecuteAnimEnter()
	{
		LeanTween.move(rt, defaultPos, 0.3f).setEase(LeanTweenType.easeOutQuad);
	}

	public void ExecuteAnimExit(System.Action callback, float animTime = 0.3f)
	{
		// The callback runs only once the tween finishes.
		LeanTween.move(rt, offScreenPos, animTime).setEase(LeanTweenType.easeInQuad).setOnComplete(callback);
	}
}
