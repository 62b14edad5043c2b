/*
 * TextMesh Pro support types: caret and masking options, text-element and tween contracts, and
 * small structs that record page extents, sprite positions and tag attributes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum CaretPosition {
		None,
		Left,
		Right
	}

	public enum Compute_DistanceTransform_EventTypes {
		Processing,
		Completed
	}

	public interface ITextElement {
		Material sharedMaterial { get; }

		void Rebuild(CanvasUpdate update);

		int GetInstanceID();
	}

	internal interface ITweenValue {
		void TweenValue(float floatPercentage);

		bool ignoreTimeScale { get; }

		float duration { get; }

		bool ValidTarget();
	}

	public enum MaskingOffsetMode {
		Percentage,
		Pixel
	}

	public enum MaskingTypes {
		MaskOff,
		MaskHard,
		MaskSoft
	}

	[Serializable]
	public struct TMP_FontWeights {
		public TMP_FontAsset regularTypeface;
		public TMP_FontAsset italicTypeface;
	}

	/// <summary>
	/// Records a page's first and last character indices along with its ascender, baseline and
	/// descender values.
	/// </summary>
	public struct TMP_PageInfo {
		public int firstCharacterIndex;
		public int lastCharacterIndex;
		public float ascender;
		public float baseLine;
		public float descender;
	}

	public struct TMP_SpriteInfo {
		public int spriteIndex;
		public int characterIndex;
		public int vertexIndex;
	}

	public enum TMP_TextElementType {
		Character,
		Sprite
	}

	/// <summary>
	/// Marks a tag attribute as a span, a start index plus a length, together with a hash code for
	/// that span.
	/// </summary>
	public struct TagAttribute {
		public int startIndex;
		public int length;
		public int hashCode;
	}

	/// <summary>
	/// Values are distinct single bits (1, 2, 4) with None as 0, rather than consecutive numbers.
	/// </summary>
	public enum TagType {
		None = 0,
		NumericalValue = 1,
		StringValue = 2,
		ColorValue = 4
	}

	public enum TagUnits {
		Pixels,
		FontUnits,
		Percentage
	}
}
