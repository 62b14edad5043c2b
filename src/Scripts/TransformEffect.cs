using UnityEngine;
using System.Collections;
using System;

namespace IXVELIX.TransformEffects {
	public static class TransformEffect {

		public static Coroutines.CoroutineWrapper HardImpact2D(Transform trans, float sizeMultiplier, float duration) {
			return new Coroutines.CoroutineWrapper(HardImpact2Droutine(trans, sizeMultiplier, duration));
		}

		/// <summary>
		/// Starts at the enlarged scale and eases back. It ends on the exact original scale, then
		/// shakes the camera.
		/// </summary>
		static System.Collections.IEnumerable HardImpact2Droutine(Transform trans, float sizeMultiplier, float duration) {
			Vector3 originalScale = trans.localScale;
			Vector3 bigScale = originalScale * sizeMultiplier;
			float t = 0;
			while (t < 1)
			{
				t += Time.deltaTime / duration;
				trans.localScale = Interpolations.Interpolation.LerpUnclamped(bigScale, originalScale, Interpolations.Interpolation.Accelerate(t));
				yield return null;
			}
			trans.localScale = originalScale;
			CameraEffects.CameraShake.Instance.Shake(0.1f, 0.1f, Camera.main);
		}

		public static Coroutines.CoroutineWrapper ShrinkAndGrow3D(Transform transform, float scaleSize, float durationIn, float durationOut, Func<float, float> InterpolationMethodIn, Func<float, float> InterpolationMethodOut) {
			// A zero duration becomes one second so the per-frame deltaTime / duration step never
			// divides by zero.
			if(durationIn == 0) durationIn = 1;
			if(durationOut == 0) durationOut = 1;
			return new Coroutines.CoroutineWrapper(ShrinkAndGrow3DRoutine(transform, scaleSize, durationIn, durationOut, InterpolationMethodIn, InterpolationMethodOut));
		}

		public static Coroutines.CoroutineWrapper ShrinkAndGrow3DSimple(Transform transform, float scaleSize) {
			return ShrinkAndGrow3D(transform, scaleSize, 0.1f, 0.1f, Interpolations.Interpolation.SmoothStep, Interpolations.Interpolation.SmoothStep);
		}

		public static Coroutines.CoroutineWrapper ShrinkAndGrow3DSimple(Transform transform) {
			return ShrinkAndGrow3DSimple(transform, 0.8f);
		}

		static System.Collections.IEnumerable ShrinkAndGrow3DRoutine(Transform transform, float scaleSize, float durationIn, float durationOut, Func<float, float> InterpolationMethodIn, Func<float, float> InterpolationMethodOut) {
			Vector3 initialScale = transform.localScale;
			// Shrinks by scaleSize, then grows by its inverse relative to the shrunk scale. For
			// example, 0.8 shrinks to 0.8x, then 1.25 brings it back to 1x. scaleSize must not be
			// zero.
			float shrinkScale = 1 * scaleSize;
			Coroutines.CoroutineWrapper shrink = Scale3D(transform, shrinkScale, durationIn, InterpolationMethodIn);
			// Polls until each step stops running, so the shrink and grow never overlap.
			while(shrink.isRunning) {
				yield return null;
			}
			Coroutines.CoroutineWrapper grow = Scale3D(transform, 1 / shrinkScale, durationOut, InterpolationMethodOut);
			while(grow.isRunning) {
				yield return null;
			}
			// Snaps to the stored scale to remove float drift from the two multiplications.
			transform.localScale = initialScale;
		}

		/// <summary>
		/// Scale the object by the given vector 3 by scaling the transforms current localscale.
		/// <returns>CoroutineWrapper Object, which can be used at <c>Coroutines.coroutineList.Add(coroutine)</c> in the <c>Update</c> method.</returns>
		/// </summary>
		/// <param name="transform">Transform.</param>
		/// <param name="scale">Scale.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="InterpolationMethod">Interpolation method.</param>
		public static Coroutines.CoroutineWrapper Scale3D(Transform transform, float scale, float duration, Func<float, float> InterpolationMethod) {
			return new Coroutines.CoroutineWrapper(Scale3DRoutine(transform, scale, duration, InterpolationMethod));
		}

		public static Coroutines.CoroutineWrapper Scale3DSimple(Transform transform, float scale, float duration) {
			return new Coroutines.CoroutineWrapper(Scale3DRoutine(transform, scale, duration, Interpolations.Interpolation.SmoothStep));
		}

		static System.Collections.IEnumerable Scale3DRoutine(Transform transform, float scale, float duration, Func<float, float> InterpolationMethod) {
			Vector3 originalVector = transform.localScale;
			// The target is fixed from the scale at the start, so the scaling is relative to that
			// moment. LerpUnclamped lets easing curves overshoot.
			Vector3 scaledVector = transform.localScale * scale;
			float t = 0;
			while (t < 1)
			{
				t += Time.deltaTime / duration;
				transform.localScale = Interpolations.Interpolation.LerpUnclamped(originalVector, scaledVector, InterpolationMethod(t));
				yield return null;
			}
			// t usually passes 1 on the last frame, so the exact target is set afterwards.
			transform.localScale = scaledVector;
		}

		/// <summary>
		/// Scales the object to the given vector3 exactly by whatever value is given by replacing the localscale, not scaling.
		/// </summary>
		/// <returns>CoroutineWrapper Object, which can be used at <c>Coroutines.coroutineList.Add(coroutine)</c> in the <c>Update</c> method.</returns>
		/// <param name="transform">Transform.</param>
		/// <param name="scale">Scale.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="InterpolationMethod">Interpolation method.</param>
		public static Coroutines.CoroutineWrapper Scale3DAbsolute(Transform transform, Vector3 scale, float duration, Func<float, float> InterpolationMethod) {
			return new Coroutines.CoroutineWrapper(Scale3DAbsoluteRoutine(transform, scale, duration, InterpolationMethod));
		}

		public static Coroutines.CoroutineWrapper Scale3DAbsoluteSimple(Transform transform, Vector3 scale, float duration) {
			return Scale3DAbsolute(transform, scale, duration, Interpolations.Interpolation.SmoothStep);
		}

		static System.Collections.IEnumerable Scale3DAbsoluteRoutine(Transform transform, Vector3 scale, float duration, Func<float, float> InterpolationMethod) {
			Vector3 originalVector = transform.localScale;
			float t = 0;
			while (t < 1)
			{
				t += Time.deltaTime / duration;
				transform.localScale = Interpolations.Interpolation.LerpUnclamped(originalVector, scale, InterpolationMethod(t));
				yield return null;
			}
			transform.localScale = scale;
		}

		/// <summary>
		/// Translates an object from its initial position to the given relative displacement vector3 by the given duration, 
		/// and returns it back.
		/// </summary>
		/// <returns>CoroutineWrapper object.</returns>
		/// <param name="transform">Transform.</param>
		/// <param name="relativeDisplacement">Relative displacement.</param>
		/// <param name="durationTo">Duration to.</param>
		/// <param name="durationBack">Duration back.</param>
		/// <param name="InterpolationMethodTo">Interpolation method to.</param>
		/// <param name="InterpolationMethodBack">Interpolation method back.</param>
		public static Coroutines.CoroutineWrapper TranslateForthAndBack3D(Transform transform, Vector3 relativeDisplacement, float durationTo, float durationBack, Func<float, float> InterpolationMethodTo, Func<float, float> InterpolationMethodBack) {
			if(durationTo == 0) durationTo = 1;
			if(durationBack == 0) durationBack = 1;
			return new Coroutines.CoroutineWrapper(TranslateForthAndBack3DRoutine(transform, relativeDisplacement, durationTo, durationBack, InterpolationMethodTo, InterpolationMethodBack));
		}

		public static Coroutines.CoroutineWrapper TranslageForthAndBack3DSimple(Transform transform, Vector3 relativeDisplacement) {
			return TranslateForthAndBack3D(transform, relativeDisplacement, 0.1f, 0.1f, Interpolations.Interpolation.SmoothStep, Interpolations.Interpolation.SmoothStep);
		}

		public static Coroutines.CoroutineWrapper TranslageForthAndBack3DSimple(Transform transform) {
			return TranslageForthAndBack3DSimple(transform, Vector3.up * 0.1f);
		}

		static System.Collections.IEnumerable TranslateForthAndBack3DRoutine(Transform transform, Vector3 relativeDisplacement, float durationTo, float durationBack, Func<float, float> InterpolationMethodTo, Func<float, float> InterpolationMethodBack) {
			float t = 0;
			float interpolationT = 0;
			Vector3 initialPosition = transform.localPosition;
			while (t < 1)
			{
				// t is sampled before it is advanced, so the first frame evaluates at 0. The
				// endpoint is set after the loop.
				interpolationT = t;
				transform.localPosition = Interpolations.Interpolation.LerpUnclamped(initialPosition, initialPosition + relativeDisplacement, InterpolationMethodTo(interpolationT));
				t += Time.deltaTime / durationTo;
				yield return null;
			}
			transform.localPosition = initialPosition + relativeDisplacement;
			while (t < 2) //using 2 as a range because we are going forward and back
			{
				// Maps the second phase back to 0..1. For example, t = 1.25 gives 0.25 into the
				// return. t carried over from the first loop may already be a little above 1.
				interpolationT = t - 1; //relative lerp interpolation time relative to this lerp, not the whole time.
				transform.localPosition = Interpolations.Interpolation.LerpUnclamped(initialPosition + relativeDisplacement, initialPosition, InterpolationMethodBack(interpolationT));
				t += Time.deltaTime / durationBack;
				if(t > 2) { //clamp to 2 so the time does not overshoot the end
					t = 2;
				}
				yield return null;
			}
			transform.localPosition = initialPosition;
		}

		/// <summary>
		/// Rotationals shake, not quite a shake as an euler approximation function for an honest shake will be a few lines of code more.
		/// It is a simple interpolation method, but it gives off a similar effect of shaking.
		/// </summary>
		/// <returns>CoroutineWrapper object.</returns>
		/// <param name="transform">Transform.</param>
		/// <param name="rotationalAxis">Axis to multiply the local rotation by, is usually Vector3.forward, we rotate the object around its own forward factored by the rotation variable.</param>
		/// <param name="rotation">Rotation factor. For several rotations to happen it should be between 4 and 6, small values will cause a few or no rotations.</param>
		/// <param name="duration">Duration.</param>
		public static Coroutines.CoroutineWrapper RotationalShake3D(Transform transform, Vector3 rotationalAxis, float rotation, float duration) {
			if(duration == 0) duration = 1;
			return new Coroutines.CoroutineWrapper(RotationalShake3DRoutine(transform, rotationalAxis, rotation, duration));
		}

		public static Coroutines.CoroutineWrapper RotationalShake3DSimple(Transform transform, Vector3 rotationalAxis) {
			return RotationalShake3D(transform, rotationalAxis, 5, 0.8f);
		}

		public static Coroutines.CoroutineWrapper RotationalShake3DSimple(Transform transform) {
			return RotationalShake3DSimple(transform, Vector3.forward);
		}

		static System.Collections.IEnumerable RotationalShake3DRoutine(Transform transform, Vector3 rotationalAxis, float rotation, float duration) {
			float t = 0;
			// Rotates once to read the resulting Euler target, then restores the start. This
			// avoids building the axis rotation by hand. The angle is in degrees.
			Vector3 initialRotation = transform.localEulerAngles;
			transform.RotateAround(transform.position, rotationalAxis, rotation);//rotate around own forward
			Vector3 targetRotation = transform.localEulerAngles;
			transform.localEulerAngles = initialRotation;
			while(t < 1) {
				// Weight = (1-t)·sin(12πt)·sin(πt)·1.69. This gives six oscillations inside an
				// envelope that is zero at both ends. At t = 0.125 it is ≈ -0.57, and a negative
				// weight swings past the start the other way.
				transform.localRotation = Quaternion.SlerpUnclamped(Quaternion.Euler(initialRotation), Quaternion.Euler(targetRotation), (1-t)*Mathf.Sin(t * Mathf.PI * 12)*Mathf.Sin(t * Mathf.PI) * 1.69f);
				t += Time.deltaTime / duration;
				yield return null;
			}
			// Restores the exact starting angles, since t rarely lands on 1.
			transform.localEulerAngles = initialRotation;
		}

		/// <summary>
		/// Hits the transform with a rotational impact around the given point.
		/// This function applies a dampened wave shaped directional torque impact over the given duration.
		/// </summary>
		/// <returns>CoroutineWrapper object.</returns>
		/// <param name="transform">Transform.</param>
		/// <param name="power">Power.</param>
		/// <param name="duration">Duration.</param>
		/// <param name="point">Point.</param>
		public static Coroutines.CoroutineWrapper RotationalSpring3D(Transform transform, Vector3 rotationalAxis, float power, float duration, Vector3 point) {
			return new Coroutines.CoroutineWrapper(RotationalSpring3DRoutine(transform, rotationalAxis, power, duration, point));
		}

		static System.Collections.IEnumerable RotationalSpring3DRoutine(Transform transform, Vector3 rotationalAxis, float power, float duration, Vector3 point) {
			float t = 0;
			// Counts in seconds, not a normalized 0..1 value. With a zero duration the loop never
			// runs.
			while(t < duration) {
				float subT = t / duration;
				// Each frame adds rotation on top of the current one, and nothing restores the
				// angle afterwards. At subT = 0 the step is -2·(0 - 6)·power = 12·power degrees.
				transform.RotateAround(point, rotationalAxis, -2 * (subT * Mathf.Sin (12 * subT) + (6 * subT * subT - 6) * Mathf.Cos (12 * subT)) * power);
				t += Time.deltaTime;
				yield return null;
			}
		}
	}
}
