/*
 * Gesture predicates over a TouchData for use with the touch dispatcher, which evaluates them
 * every frame. The thresholds are public static fields, in seconds and screen pixels, shared by
 * all callers.
 */
using UnityEngine;

namespace IXVELIX.Touching {
	public static class TouchPatterns {
		public static float TAP_TIME = 0.5f;
		public static float TAP_MAX_DISTANCE = 5;
		public static float SWIPE_DURATION_MAX = 0.5f;
		public static float SWIPE_DURATION_MIN = 0f;
		public static float SWIPE_LENGTH_MIN = 10;
		public static float SWIPE_LENGTH_MAX = 600;

		public static bool Tap(TouchData td) {
			// A touch released within TAP_TIME still fails if it moved like a swipe: a release at
			// 0.3 s after 20 px of travel is a swipe, not a tap.
			if(td.Duration < TAP_TIME && td.ended && !Swipe(td)) {
				return true;
			}
			return false;
		}

		public static bool OnTapDown(TouchData td) {
			// True only until a second position is sampled, which happens on the next frame.
			if(td.positions.Count == 1) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns always true. Used for Input control overrides.
		/// </summary>
		/// <returns>Always <c>true</c>.</returns>
		/// <param name="td">Td.</param>
		public static bool AlwaysTrue(TouchData td) { //Input Override function
			return true; 
		}

		public static bool InstantTap(TouchData td) {
			if(td.positions.Count < 2) {
				return true;
			}
			return false;
		}

		public static bool HoldInstantly(TouchData td) {
			if(!td.ended) {
				return true;
			}
			return false;
		}

		public static bool HoldDelayed(TouchData td) {
			if(td.Duration > TAP_TIME && !td.ended) {
				return true;
			}
			return false;
		}
	
		public static bool LetGo(TouchData td) {
			if(td.ended) {
				return true;
			}
			return false;
		}

		public static bool Swipe(TouchData td) {
			if(td.Duration >= SWIPE_DURATION_MIN && td.Duration <= SWIPE_DURATION_MAX) {
				// A touch without positions measures 0 here, since both ends read (-1, -1).
				float dist = Vector3.Distance(td.StartPosition, td.LastPosition);
				if(dist >= SWIPE_LENGTH_MIN && dist <= SWIPE_LENGTH_MAX) {
					return true;
				}
			}
			return false;
		}


		public static bool SwipeAndHold(TouchData td) {
			// With no upper bounds, this stays true every frame while the finger remains far
			// enough from its start.
			if(td.Duration >= SWIPE_DURATION_MIN) {
				float dist = Vector3.Distance(td.StartPosition, td.LastPosition);
				if(dist >= SWIPE_LENGTH_MIN) {
					return true;
				}
			}
			return false;
		}

		public static bool SwipeSpeed(TouchData td) {
			// The last step must exceed 1.5% of the screen height, about 16 px on a screen 1080 px
			// tall.
			if(td.positions.Count > 2 && Vector2.Distance(td.positions[td.positions.Count-2], td.positions[td.positions.Count-1]) > Screen.height * 0.015f) {
				return true;
			}
			return false;
		}
	}
}
