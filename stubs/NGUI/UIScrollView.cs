// Stand-in for NGUI's UIScrollView and UIDragScrollView (not the real library): moving the content
// moves the panel's clip offset the other way, as NGUI does; the scroll wheel (Scroll) gives it
// momentum that dies down over the next frames. Nothing is drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public float momentumAmount = 35f;
	public float scrollWheelFactor = 0.25f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragFinished;

	[HideInInspector] public UICenterOnChild centerOnChild;

	UIPanel mPanel;
	Vector3 mMomentum = Vector3.zero;
	float mScroll;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	public Vector3 currentMomentum
	{
		get { return mMomentum; }
		set { mMomentum = value; }
	}

	/// <summary>Moves the content by a local offset; the clip region stays where it was on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel == null)
			return;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	/// <summary>The scroll wheel: adds momentum, spent over the following frames.</summary>
	public void Scroll(float delta)
	{
		if (enabled && gameObject.activeInHierarchy && scrollWheelFactor != 0f)
		{
			if (Mathf.Sign(mScroll) != Mathf.Sign(delta))
				mScroll = 0f;
			mScroll += delta * scrollWheelFactor;
		}
	}

	void LateUpdate()
	{
		if (mMomentum.magnitude <= 0.0001f && mScroll == 0f)
		{
			mMomentum = Vector3.zero;
			return;
		}
		float delta = Time.unscaledDeltaTime;
		float s = mScroll * 0.05f;
		if (movement == Movement.Horizontal)
			mMomentum -= transform.TransformDirection(new Vector3(s, 0f, 0f));
		else if (movement == Movement.Vertical)
			mMomentum -= transform.TransformDirection(new Vector3(0f, s, 0f));
		else if (movement == Movement.Unrestricted)
			mMomentum -= transform.TransformDirection(new Vector3(s, s, 0f));
		else
			mMomentum -= transform.TransformDirection(new Vector3(s * customMovement.x, s * customMovement.y, 0f));
		mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
		if (Mathf.Abs(mScroll) < 0.0001f)
			mScroll = 0f;
		MoveAbsolute(NGUIMath.SpringDampen(ref mMomentum, 9f, delta));
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	/// <summary>A drag on this object moves the scroll view along the axes it can move on.</summary>
	void OnDrag(Vector2 delta)
	{
		if (scrollView == null || !enabled || !scrollView.enabled)
			return;
		scrollView.MoveRelative(new Vector3(scrollView.canMoveHorizontally ? delta.x : 0f, scrollView.canMoveVertically ? delta.y : 0f, 0f));
	}
}
