// Stand-in for DigitalRuby.ThunderAndLightning (lightning VFX): the path script holds the properties the game sets; no bolt is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	[Serializable]
	public struct RangeOfIntegers
	{
		public int Minimum;
		public int Maximum;
	}

	public class LightningBoltPathScript : MonoBehaviour
	{
		public List<Vector3> currentPathObjects = new List<Vector3>();
		public Rect WorldCorners;
		public bool ManualMode;
		public RangeOfIntegers CountRange = new RangeOfIntegers { Minimum = 1, Maximum = 1 };

		// Restarts the bolt along the current path; with nothing drawn there is no state to restart.
		public void Reset() { }
	}
}
