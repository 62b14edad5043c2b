/*
 * Shows pooled floating text in the world that can move, fade, scale, count a number and carry an
 * icon or a nested transform. FloatyText.Create takes a FloatyTextMono from the object pool, and
 * the helper constructor resets its fields to defaults because a pooled instance keeps the
 * settings of its last use; chained helper calls then override them. Each frame the MonoBehaviour
 * advances its own clock, runs each enabled interpolation, and repositions the icon when size or
 * number text changed. Once every interpolation is done and the minimum lifetime has passed, it
 * runs the finish callback, lets go of the nested transform and returns itself to the pool.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using IXVELIX;
using IXVELIX.ObjectPooling;
using IXVELIX.Interpolations;

public static class FloatyText
{
	/// <summary>
	/// By default the text rises 10 units along y over one second from the spawn point.
	/// </summary>
	static readonly Vector3 POSITION_DEFAULT_OFFSET = new Vector3 (0, 10, 0);
	static readonly float POSITION_DEFAULT_DURATION = 1;
	static readonly float POSITION_DEFAULT_DELAY = 0;
	static readonly Func<float, float> POSITION_DEFAULT_INTERPOLATOR = Interpolation.Decelerate;

	static readonly Color COLOR_DEFAULT_FROM = Color.white;
	static readonly float COLOR_DEFAULT_DURATION = 1;
	static readonly float COLOR_DEFAULT_DELAY = 0;
	static readonly Func<float, float> COLOR_DEFAULT_INTERPOLATOR = Interpolation.SmoothStep;

	static readonly float SIZE_DEFAULT_FROM = 1;
	static readonly float SIZE_DEFAULT_DURATION = 1;
	static readonly float SIZE_DEFAULT_DELAY = 0;
	static readonly Func<float, float> SIZE_DEFAULT_INTERPOLATOR = Interpolation.SmoothStep;

	static readonly float NUMBER_DEFAULT_DURATION = 1;
	static readonly float NUMBER_DEFAULT_DELAY = 0;
	static readonly string NUMBER_DEFAULT_FORMAT = "0";
	static readonly Func<float, float> NUMBER_DEFAULT_INTERPOLATOR = Interpolation.Decelerate;

	/// <summary>
	/// Creates an instance of a FloatyText.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="position">World position.</param>
	public static FloatyTextHelper Create(string text, Vector3 position)
	{
		return new FloatyTextHelperFactory (text, position);
	}

	/// <summary>
	/// Private subclass whose only job is to reach the protected FloatyTextHelper constructor, so
	/// outside code gets helpers only through Create.
	/// </summary>
	class FloatyTextHelperFactory : FloatyTextHelper
	{
		public FloatyTextHelperFactory(string text, Vector3 position) : base(text, position)
		{
		}
	}

	public class FloatyTextHelper
	{
		FloatyTextMono floaty;
		protected FloatyTextHelper(string text, Vector3 position)
		{
			// colorTo, sizeTo and the number range are not reset here; they only take effect once
			// ColorEnd, SizeEnd or NumberLerp sets them together with their lerp flag.
			floaty = ObjectPoolHandler.Get<FloatyTextMono> ("FloatyText");
			floaty.gameObject.SetActive (true);
			floaty.transform.SetAsLastSibling ();
			floaty.lifetimeMinimum = 1;
			floaty.unscaledTime = false;
			floaty.textString = text;
			floaty.txt.text = text;

			// Position is the only interpolation on by default; colour, size, number and icon
			// colour stay off until their end value is set.
			floaty.positionLerp = true;
			floaty.positionFrom = position;
			floaty.trans.position = position;
			floaty.positionTo = position + POSITION_DEFAULT_OFFSET;
			floaty.positionLerpDuration = POSITION_DEFAULT_DURATION;
			floaty.positionLerpDelay = POSITION_DEFAULT_DELAY;
			floaty.positionInterpolator = POSITION_DEFAULT_INTERPOLATOR;
			floaty.positionToTransform = null;

			floaty.colorLerp = false;
			floaty.txt.color = COLOR_DEFAULT_FROM;
			floaty.colorFrom = COLOR_DEFAULT_FROM;
			floaty.colorLerpDuration = COLOR_DEFAULT_DURATION;
			floaty.colorLerpDelay = COLOR_DEFAULT_DELAY;
			floaty.colorInterpolator = COLOR_DEFAULT_INTERPOLATOR;

			floaty.sizeLerp = false;
			floaty.trans.localScale = Vector3.one;
			floaty.sizeFrom = new Vector3(SIZE_DEFAULT_FROM, SIZE_DEFAULT_FROM, 1);
			floaty.sizeLerpDuration = SIZE_DEFAULT_DURATION;
			floaty.sizeLerpDelay = SIZE_DEFAULT_DELAY;
			floaty.sizeInterpolator = SIZE_DEFAULT_INTERPOLATOR;

			floaty.numberLerp = false;
			floaty.numberFormat = NUMBER_DEFAULT_FORMAT;
			floaty.numberLerpDuration = NUMBER_DEFAULT_DURATION;
			floaty.numberLerpDelay = NUMBER_DEFAULT_DELAY;
			floaty.numberInterpolator = NUMBER_DEFAULT_INTERPOLATOR;

			floaty.sprRnd.sprite = null;
			floaty.sprRnd.color = COLOR_DEFAULT_FROM;
			floaty.sprTrans.anchoredPosition = new Vector2(0, 0);
			floaty.iconPosition = FloatyText.IconPosition.Center;
			floaty.iconColorLerp = false;
			floaty.iconColorLerpDelay = 0;
			floaty.iconColorLerpDuration = 1;
			floaty.iconColorLerpInterpolator = Interpolation.SmoothStep;
			floaty.iconColorFrom = Color.white;
			floaty.iconColorTo = Color.white;
			floaty.sprTrans.localScale = Vector3.one;
			floaty.iconColorIgnoreTextAlpha = false;

			floaty.nestedTransform = null;
			floaty.nestedTransformPoolAfterUse = true;
		}

		public FloatyTextHelper UnscaledTime()
		{
			floaty.unscaledTime = true;
			return this;
		}

		public FloatyTextHelper LifetimeMinimum(float time)
		{
			floaty.lifetimeMinimum = time;
			return this;
		}

		/// <summary>
		/// Sets the text colour at once, so the start colour shows even if ColorEnd is never
		/// called.
		/// </summary>
		public FloatyTextHelper ColorStart(Color clr)
		{
			floaty.colorFrom = clr;
			floaty.txt.color = clr;
			return this;
		}
		/// <summary>
		/// Setting an end colour is what turns the colour fade on; duration, delay and interpolator
		/// keep their defaults unless set.
		/// </summary>
		public FloatyTextHelper ColorEnd(Color clr)
		{
			floaty.colorTo = clr;
			floaty.colorLerp = true;
			return this;
		}
		public FloatyTextHelper ColorLerpDuration(float duration)
		{
			floaty.colorLerpDuration = duration;
			return this;
		}
		public FloatyTextHelper ColorLerpDelay(float delay)
		{
			floaty.colorLerpDelay = delay;
			return this;
		}

		public FloatyTextHelper ColorInterpolator(Func<float, float> interpolator)
		{
			floaty.colorInterpolator = interpolator;
			return this;
		}


		public FloatyTextHelper PositionEndGlobal(Vector3 position)
		{
			floaty.positionLerp = true;
			floaty.positionTo = position;
			return this;
		}
		/// <summary>
		/// The offset is added to positionFrom, the Create position; e.g. a start of (5,0,0) and an
		/// offset of (0,3,0) end at (5,3,0).
		/// </summary>
		public FloatyTextHelper PositionEndLocal(Vector3 localPosition)
		{
			floaty.positionLerp = true;
			floaty.positionTo = floaty.positionFrom + localPosition;
			return this;
		}
		/// <summary>
		/// Does not turn positionLerp on; PositionLerp re-reads this transform's position each
		/// frame, so the text chases a moving target while the lerp runs.
		/// </summary>
		public FloatyTextHelper PositionEndTransform(Transform transform)
		{
			floaty.positionToTransform = transform;
			return this;
		}
		/// <summary>
		/// Turns off movement, including the default rise.
		/// </summary>
		public FloatyTextHelper StayPosition()
		{
			floaty.positionLerp = false;
			return this;
		}
		public FloatyTextHelper PositionLerpDuration(float duration)
		{
			floaty.positionLerpDuration = duration;
			return this;
		}

		public FloatyTextHelper PositionLerpDelay(float delay)
		{
			floaty.positionLerpDelay = delay;
			return this;
		}

		public FloatyTextHelper PositionLerpInterpolator(Func<float, float> interpolator)
		{
			floaty.positionInterpolator = interpolator;
			return this;
		}

		public FloatyTextHelper SizeStart(float size)
		{
			Vector3 size2 = new Vector3(size, size, 1);
			floaty.trans.localScale = size2;
			floaty.sizeFrom = size2;
			return this;
		}
		public FloatyTextHelper SizeEnd(float size)
		{
			floaty.sizeTo = new Vector3(size, size, 1);
			floaty.sizeLerp = true;
			return this;
		}
		public FloatyTextHelper SizeLerpDuration(float duration)
		{
			floaty.sizeLerpDuration = duration;
			return this;
		}
		public FloatyTextHelper SizeLerpDelay(float delay)
		{
			floaty.sizeLerpDelay = delay;
			return this;
		}

		public FloatyTextHelper SizeInterpolator(Func<float, float> interpolator)
		{
			floaty.sizeInterpolator = interpolator;
			return this;
		}

		/// <summary>
		/// textString must contain {0} for the number to show; the start value is written at once
		/// with the current numberFormat, so call NumberFormat first if the first frame should use
		/// it.
		/// </summary>
		public FloatyTextHelper NumberLerp(float from, float to)
		{
			floaty.numberLerp = true;
			floaty.numberFrom = from;
			floaty.txt.text = floaty.textString.Replace("{0}", from.ToString(floaty.numberFormat));
			floaty.numberTo = to;
			return this;
		}
		public FloatyTextHelper NumberFormat(string format)
		{
			floaty.numberFormat = format;
			return this;
		}
		public FloatyTextHelper NumberLerpDuration(float duration)
		{
			floaty.numberLerpDuration = duration;
			return this;
		}
		public FloatyTextHelper NumberLerpDelay(float delay)
		{
			floaty.numberLerpDelay = delay;
			return this;
		}

		public FloatyTextHelper NumberLerpInterpolator(Func<float, float> interpolator)
		{
			floaty.numberInterpolator = interpolator;
			return this;
		}


		/// <summary>
		/// Icon placement depends on the rendered text size and the icon scale, so Icon,
		/// IconPosition and IconSize each recompute it.
		/// </summary>
		public FloatyTextHelper Icon(Sprite icon)
		{
			floaty.sprRnd.sprite = icon;
			floaty.IconSetPosition();
			return this;
		}
		public FloatyTextHelper IconPosition(IconPosition position)
		{
			floaty.iconPosition = position;
			floaty.IconSetPosition();
			return this;
		}

		public FloatyTextHelper IconSize(float size)
		{
			return IconSize (new Vector3(size, size, 1));
		}
		/// <summary>
		/// Z is forced to 1 so only x and y scale the icon.
		/// </summary>
		public FloatyTextHelper IconSize(Vector3 size)
		{
			size.z = 1;
			floaty.sprTrans.localScale = size;
			floaty.IconSetPosition ();
			return this;
		}

		/// <summary>
		/// With no end colour set yet, the end is made equal to the start, so an icon update pulled
		/// along by the text fade keeps this colour; calling IconColorEnd afterwards still
		/// overrides it.
		/// </summary>
		public FloatyTextHelper IconColorStart(Color color)
		{
			floaty.sprRnd.color = color;
			floaty.iconColorFrom = color;
			if (!floaty.iconColorLerp)
			{
				floaty.iconColorTo = color;
			}
			return this;
		}
		public FloatyTextHelper IconColorEnd(Color color)
		{
			floaty.iconColorLerp = true;
			floaty.iconColorTo = color;
			return this;
		}
		public FloatyTextHelper IconColorIgnoreTextAlpha(bool enabled)
		{
			floaty.iconColorIgnoreTextAlpha = enabled;
			return this;
		}
		public FloatyTextHelper IconColorLerpDuration(float duration)
		{
			floaty.iconColorLerpDuration = duration;
			return this;
		}
		public FloatyTextHelper IconColorLerpDelay(float delay)
		{
			floaty.iconColorLerpDelay = delay;
			return this;
		}

		public FloatyTextHelper IconColorLerpInterpolator(Func<float, float> interpolator)
		{
			floaty.iconColorLerpInterpolator = interpolator;
			return this;
		}



		/// <summary>
		/// Replacing a nested transform detaches the old one and returns it to the pool when the
		/// pool-after-use flag is set; passing null just clears it.
		/// </summary>
		public FloatyTextHelper NestTransform(Transform transform)
		{
			if (floaty.nestedTransform != null)
			{
				floaty.nestedTransform.SetParent(null, false);
				if (floaty.nestedTransformPoolAfterUse)
				{
					ObjectPoolHandler.Release (floaty.nestedTransform.gameObject);
				}
			}
			floaty.nestedTransform = transform;
			if (transform != null)
			{
				transform.SetParent(floaty.trans, false);
			}
			return this;
		}
		public FloatyTextHelper NestTransformPoolAfterUse(bool enabled)
		{
			floaty.nestedTransformPoolAfterUse = enabled;
			return this;
		}

		/// <summary>
		/// Has effect only after NestTransform has set a transform.
		/// </summary>
		public FloatyTextHelper NestTransformRelativePosition(Vector3 relativePosition)
		{
			if (floaty.nestedTransform != null)
			{
				floaty.nestedTransform.localPosition = relativePosition;
			}
			return this;
		}


		/// <summary>
		/// Runs once when the text finishes, before the nested transform and the text go back to
		/// the pool.
		/// </summary>
		public FloatyTextHelper OnFinished(Action callback)
		{
			floaty.Callback = callback;
			return this;
		}
	}

	public enum IconPosition
	{
		Left,
		Right,
		Top,
		Bottom,
		Center
	}
}

public class FloatyTextMono : MonoBehaviour
{
	public Transform trans;
	public TextMeshPro txt;
	public SpriteRenderer sprRnd;
	public RectTransform sprTrans;
	public Action Callback;

	public string textString;
	/// <summary>
	/// Seconds since the object was enabled; all delays and durations are measured against it, and
	/// OnEnable clears it for each pooled reuse.
	/// </summary>
	float interpolationTime;

	public float lifetimeMinimum;
	public bool unscaledTime;

	public bool colorLerp;
	public float colorLerpDuration;
	public float colorLerpDelay;
	public Func<float, float> colorInterpolator;
	public Color colorFrom;
	public Color colorTo;

	public bool positionLerp;
	public float positionLerpDuration;
	public float positionLerpDelay;
	public Func<float, float> positionInterpolator;
	public Vector3 positionFrom;
	public Vector3 positionTo;
	public Transform positionToTransform;

	public bool sizeLerp;
	public float sizeLerpDuration;
	public float sizeLerpDelay;
	public Func<float, float> sizeInterpolator;
	public Vector3 sizeFrom;
	public Vector3 sizeTo;

	public bool numberLerp;
	public float numberLerpDuration;
	public float numberLerpDelay;
	public Func<float, float> numberInterpolator;
	public string numberFormat;
	public float numberFrom;
	public float numberTo;

	public FloatyText.IconPosition iconPosition;

	public bool iconColorLerp;
	public Color iconColorFrom;
	public Color iconColorTo;
	public float iconColorLerpDuration;
	public float iconColorLerpDelay;
	public bool iconColorIgnoreTextAlpha;
	public Func<float, float> iconColorLerpInterpolator;

	public Transform nestedTransform;
	public bool nestedTransformPoolAfterUse;

	void OnEnable()
	{
		this.interpolationTime = 0;
	}

	void Awake()
	{
		this.txt = this.GetComponent<TextMeshPro> ();
		this.trans = this.GetComponent<Transform> ();
		this.sprRnd = this.GetComponentInChildren<SpriteRenderer> ();
		this.sprTrans = this.sprRnd.GetComponent<RectTransform> ();
	}

	bool ColorLerp()
	{
		if (!this.colorLerp || this.interpolationTime < this.colorLerpDelay)
		{
			return false;
		}
			
		// Progress counts from the end of the delay, e.g. time 1.5, delay 0.5 and duration 2 give
		// 0.5; the clamp caps it at 1.
		float progress = Mathf.Clamp01((this.interpolationTime - this.colorLerpDelay) / this.colorLerpDuration);

		if (progress == 1)
		{
			// Clearing the flag at 1 still lets this frame write the final value, then stops
			// further updates.
			this.colorLerp = false;
		}

		progress = this.colorInterpolator(progress);

		// LerpUnclamped lets an interpolator that overshoots 0..1 push the colour past its end
		// points; position and number work the same way.
		this.txt.color = Color.LerpUnclamped(this.colorFrom, this.colorTo, progress);
		return true;
	}

	bool PositionLerp()
	{
		if (!this.positionLerp || this.interpolationTime < this.positionLerpDelay)
		{
			return false;
		}

		// A target transform overrides positionTo on every frame, so a moving target is followed.
		if (this.positionToTransform != null)
		{
			this.positionTo = this.positionToTransform.position;
		}

		float progress = Mathf.Clamp01((this.interpolationTime - this.positionLerpDelay) / this.positionLerpDuration);

		if (progress == 1)
		{
			this.positionLerp = false;
		}

		progress = this.positionInterpolator(progress);

		this.trans.position = Vector3.LerpUnclamped(this.positionFrom, this.positionTo, progress);
		return true;
	}

	bool SizeLerp()
	{
		if (!this.sizeLerp || this.interpolationTime < this.sizeLerpDelay)
		{
			return false;
		}

		float progress = Mathf.Clamp01((this.interpolationTime - this.sizeLerpDelay) / this.sizeLerpDuration);

		if (progress == 1)
		{
			this.sizeLerp = false;
		}

		progress = this.sizeInterpolator(progress);

		// Size uses the clamped Vector3.Lerp, so an overshooting interpolator is held between
		// sizeFrom and sizeTo.
		this.trans.localScale = Vector3.Lerp(this.sizeFrom, this.sizeTo, progress);
		return true;
	}

	bool NumberLerp()
	{
		if (!this.numberLerp || this.interpolationTime < this.numberLerpDelay)
		{
			return false;
		}

		float progress = Mathf.Clamp01((this.interpolationTime - this.numberLerpDelay) / this.numberLerpDuration);

		if (progress == 1)
		{
			this.numberLerp = false;
		}

		progress = this.numberInterpolator(progress);

		float number = Interpolation.LerpUnclamped(this.numberFrom, this.numberTo, progress);
		this.txt.text = this.textString.Replace("{0}", number.ToString(this.numberFormat));
		return true;
	}

	bool IconColorLerp()
	{
		// The icon colour also updates while the text colour fade runs, so the icon alpha can
		// follow the text alpha below; progress still uses the icon's own delay and duration.
		if ((!this.iconColorLerp || this.interpolationTime < this.iconColorLerpDelay)
			&& (!this.colorLerp || this.interpolationTime < this.colorLerpDelay))
		{
			return false;
		}

		float progress = Mathf.Clamp01((this.interpolationTime - this.iconColorLerpDelay) / this.iconColorLerpDuration);

		if (progress == 1)
		{
			this.iconColorLerp = false;
		}

		progress = this.iconColorLerpInterpolator(progress);

		Color iconClr = Color.Lerp(this.iconColorFrom, this.iconColorTo, progress);
		if (!this.iconColorIgnoreTextAlpha)
		{
			// Icon alpha is scaled by text alpha, e.g. icon alpha 1 and text alpha 0.5 give 0.5,
			// so the icon fades with the text.
			iconClr.a = iconClr.a * this.txt.color.a;
		}
		this.sprRnd.color = iconClr;
		return true;
	}

	public void IconSetPosition()
	{
		if (this.sprRnd.sprite == null)
		{
			return;
		}
		this.txt.ForceMeshUpdate();
		float textHalfWidth = this.txt.renderedWidth / 2;
		float textHalfHeight = this.txt.renderedHeight / 2;
		// E.g. a 64-pixel-wide texture at x scale 1 gives 64 / 200 = 0.32.
		float spriteHalfWidth = this.sprRnd.sprite.texture.width / 200f * this.sprTrans.localScale.x;
		float spriteHalfHeight = this.sprRnd.sprite.texture.height / 200f * this.sprTrans.localScale.y;
		// The gap between text and icon is 1 unit times the icon scale.
		float iconOffsetX = 1 * this.sprTrans.localScale.x;
		float iconOffsetY = 1 * this.sprTrans.localScale.y;
		switch (this.iconPosition)
		{
		case FloatyText.IconPosition.Left:
			// E.g. text 4 wide, sprite half width 0.32 and scale 1 give x = -2 - 0.32 - 1 = -3.32,
			// just left of the text.
			this.sprTrans.anchoredPosition = new Vector2(-textHalfWidth - spriteHalfWidth - iconOffsetX, 0);
			break;
		case FloatyText.IconPosition.Right:
			this.sprTrans.anchoredPosition = new Vector2(textHalfWidth + spriteHalfWidth + iconOffsetX, 0);
			break;
		case FloatyText.IconPosition.Top:
			this.sprTrans.anchoredPosition = new Vector2(0, textHalfHeight + spriteHalfHeight + iconOffsetY);
			break;
		case FloatyText.IconPosition.Bottom:
			this.sprTrans.anchoredPosition = new Vector2(0, -textHalfHeight - spriteHalfHeight - iconOffsetY);
			break;
		default:
		case FloatyText.IconPosition.Center:
			this.sprTrans.anchoredPosition = new Vector2(0, 0);
			break;
		}
	}

	void Update()
	{
		// Uses Pause.DeltaTime unless UnscaledTime was called, in which case
		// Time.unscaledDeltaTime is used.
		this.interpolationTime += !this.unscaledTime ? Pause.DeltaTime : Time.unscaledDeltaTime;

		bool colorLerped = this.ColorLerp();
		bool positionLerped = this.PositionLerp();
		bool sizeLerped = this.SizeLerp();
		bool numberLerped = this.NumberLerp();

		bool iconColorLerped = this.IconColorLerp();

		if (this.sprRnd.sprite != null)
		{
			// Size and number changes alter the text bounds, so the icon is moved to stay beside
			// the text.
			if (sizeLerped || numberLerped)
			{
				this.IconSetPosition();
			}
		}

		// Finishes only when no interpolation is still running and the lifetime minimum, 1 second
		// by default, is strictly exceeded.
		if (!this.colorLerp && !this.positionLerp && !this.sizeLerp && !this.numberLerp && !this.iconColorLerp && this.interpolationTime > this.lifetimeMinimum)
		{
			if (this.Callback != null)
			{
				this.Callback();
				// Cleared so a reused pooled instance does not run it again.
				this.Callback = null;
			}

			if (this.nestedTransform != null)
			{
				this.nestedTransform.SetParent(null, false);
				if (this.nestedTransformPoolAfterUse)
				{
					ObjectPoolHandler.Release(this.nestedTransform.gameObject);
				}
				// Nulled so a later reuse does not detach or release this transform a second time.
				this.nestedTransform = null;
			}

			ObjectPoolHandler.Release (this.gameObject);
		}
	}
}
