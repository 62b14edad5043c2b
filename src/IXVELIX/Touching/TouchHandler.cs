/*
 * Turns the platform's touch input into TouchData records and dispatches them to subscribers. Each
 * Update first syncs the records with the current touches. Then, for every record, it finds the
 * object under the latest position and runs each gesture predicate of the active group, calling
 * all of that predicate's callbacks when it returns true. Subscriptions are stored per group name
 * as predicate-to-callback lists, and only the active group is evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IXVELIX.Touching {
	public class TouchHandler : Singleton<TouchHandler> {
		List<Func<TouchData, bool>> gestureList;
		public string activeGroup = "default";
		public LayerMask interactionLayer = -1; //set default to be every layer
		TouchData mouseTouch;
		List<TouchData> touches = new List<TouchData>();
		/// <summary>
		/// Maps a group name to its gesture predicates and their callbacks. Keys compare by
		/// delegate equality, so passing the same method group, such as TouchPatterns.Tap, twice
		/// reaches the same list.
		/// </summary>
		Dictionary<string, Dictionary<Func<TouchData, bool>,List<Action<TouchData>>>> _eventGroup = new Dictionary<string, Dictionary<Func<TouchData, bool>,List<Action<TouchData>>>>();

		public void Update() {
			TouchDetection();
			ProcessTouches();
		}

		public int TouchCount() {
			if(touches != null) {
				return touches.Count;
			}
			return 0;
		}

		#region Event Dispatcher
		public void SetGroup(string group) {
			activeGroup = group;
		}

		public string GetGroup() {
			return activeGroup;
		}

		void ProcessTouches() {
	        if (touches.Count == 0)
	            return;
			for(int i = 0; i < touches.Count; i++) {
				// Perspective cameras try a 3D raycast and fall back to a 2D ray intersection;
				// orthographic cameras test for a 2D collider at the touch's world point.
				if(!Camera.main.orthographic) {
					// Records from TouchDetection always hold at least one position, since Began
					// adds one.
					Ray ray = Camera.main.ScreenPointToRay(touches[i].positions[touches[i].positions.Count - 1]);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, Mathf.Infinity, interactionLayer)) {
						touches[i].TouchObject = hit.collider.gameObject;
					} else {
						RaycastHit2D hit2D = Physics2D.GetRayIntersection(ray, Mathf.Infinity, interactionLayer);
						if(hit2D.collider != null) {
							touches[i].TouchObject = hit2D.collider.gameObject;
						} else {
							touches[i].TouchObject = null;
						}
					}
				} else {
					Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touches[i].positions[touches[i].positions.Count - 1]), interactionLayer);
					if(hit != null) {
						touches[i].TouchObject = hit.gameObject;
					} else {
						touches[i].TouchObject = null;
					}
				}

				Dictionary<Func<TouchData,bool>, List<Action<TouchData>>> group;
				if(_eventGroup.TryGetValue(activeGroup, out group)) {
					// Iterate over a copy of the keys so callbacks that subscribe or unsubscribe
					// do not invalidate the enumeration; the ContainsKey check skips predicates
					// removed in the meantime.
					gestureList = new List<Func<TouchData, bool>>(group.Keys);

					for(int k = 0; k < gestureList.Count; k++) {
						if(group.ContainsKey(gestureList[k])) {
							if(gestureList[k](touches[i])) {
								//use a reverse for loop to avoid errors if the delgate method changes the delegate list size
								for(int n = group[gestureList[k]].Count-1; n > -1; n--) {
									// A callback may shrink the list, so the index is clamped back
									// into range before the call.
									if(group[gestureList[k]].Count-1 < n) {
										n = group[gestureList[k]].Count-1;
									}
									if(n >= 0) {
										group[gestureList[k]][n](touches[i]);
									}
								}
							}
						}
					}
				}
			}
			// Ended records are removed only after dispatch, so predicates such as LetGo see each
			// released touch once.
			touches.RemoveAll(x => x.ended == true);

		}

		void TouchDetection() {
			if(Input.touchCount > 0) {
				for(int i = 0; i < Input.touchCount; i++) {
					Touch t = Input.GetTouch(i);
					switch(t.phase) {
					case TouchPhase.Began:
						TouchData td = new TouchData(t.fingerId);
						touches.Add(td);
						td.positions.Add(t.position);
						break;
					case TouchPhase.Ended:
					case TouchPhase.Canceled:
						// Ended or cancelled touches are only flagged here; they get one more
						// dispatch before they are removed.
						TouchData endedTouch = touches.Find(x => x.fingerID == t.fingerId);
						if(endedTouch != null) {
							endedTouch.ended = true;
							endedTouch.endTouch = t.position;
						}
						break;
					// Moved and stationary phases both append the position, so the list grows by
					// one each frame while a finger is down.
					default:
						TouchData movedTouch = touches.Find(x => x.fingerID == t.fingerId);
						if(movedTouch != null) {
							movedTouch.positions.Add(t.position);
						}
						break;
					}
				}
			} else if(touches.Count > 0) {
				// With no fingers down, any leftover records are dropped without further dispatch.
				touches.Clear();
			}
		}

		void MouseDetection() {
			if(Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)) {
				if(Input.GetMouseButtonDown(0)) {//Using mouse click as Touch Began
					mouseTouch = new TouchData(-1);
					touches.Add(mouseTouch);
				}
				if(mouseTouch != null) {
					if(Input.GetMouseButton(0)) {//Received Mouse Click
						mouseTouch.positions.Add(Input.mousePosition);
					}
					if(Input.GetMouseButtonUp(0)) {//Computer Touch ended.
						mouseTouch.endTouch = Input.mousePosition;
						mouseTouch.ended = true;
					}
				}

			}
		}

		#endregion
		#region Subscription framework
		public void Subscribe(Func<TouchData,bool> touchPattern, Action<TouchData> callback, string group = "default") {
			//Adding to the input events list
			Dictionary<Func<TouchData, bool>, List<Action<TouchData>>> _group;
			if(!_eventGroup.TryGetValue(group, out _group)) {
				_group = new Dictionary<Func<TouchData, bool>, List<Action<TouchData>>>();
				_eventGroup.Add(group, _group);
			}
			// A repeated callback for the same predicate is ignored, so it runs once per match.
			if(!_group.ContainsKey(touchPattern)) {
				_group.Add(touchPattern, new List<Action<TouchData>>(){callback});
			} else if(!_group[touchPattern].Contains(callback)) {
				_group[touchPattern].Add(callback);
			}
		}
		/// <summary>
		/// Removes the callback from the touchpattern given, in a specified group. If groups are not used, use default.
		/// </summary>
		/// <param name="touchPattern">Touch pattern.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="group">Group.</param>
		public void UnSubscribe(Func<TouchData,bool> touchPattern, Action<TouchData> callback, string group = "default") {
			Dictionary<Func<TouchData, bool>, List<Action<TouchData>>> _group;
			if( _eventGroup.TryGetValue(group, out _group) ) {
				if(_group.ContainsKey(touchPattern)) {
					if(_group[touchPattern].Contains(callback)) {
						_group[touchPattern].Remove(callback);
						// An empty callback list removes its predicate, so dispatch stops
						// evaluating it.
						if(_group[touchPattern].Count <= 0) {
							_group.Remove(touchPattern);
						}
					}
				}
			}

		}
		#endregion
	}
}
