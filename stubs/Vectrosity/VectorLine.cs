// Stand-in for Vectrosity (line drawing): lines are not drawn, but their points, curves, lengths and colliders are real.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Vectrosity
{
	public enum LineType { Continuous, Discrete, Points }
	public enum Joins { Fill, Weld, None }
	public enum EndCap { Front, Back, Both, Mirror, None }

	// The component on the line's own object; it leads from the object (and its collider) back to the line.
	public class VectorObject3D : MonoBehaviour
	{
		public VectorLine vectorLine;

		public void UpdateNow() { vectorLine.UpdateCollider(); }
	}

	public class VectorLine
	{
		private static readonly HashSet<string> s_endCaps = new HashSet<string>();

		private readonly GameObject m_go;
		private bool m_collider, m_trigger, m_active = true;
		private string m_endCap;

		public VectorObject3D m_vectorObject;
		public List<Vector3> points3;
		public Color color = Color.white;
		public float lineWidth;
		public float textureScale;
		public Texture texture;
		public LineType lineType;
		public Joins joins;

		public VectorLine(string name, List<Vector3> points, float width) : this(name, points, null, width, LineType.Discrete, Joins.None) { }
		public VectorLine(string name, List<Vector3> points, float width, LineType lineType, Joins joins) : this(name, points, null, width, lineType, joins) { }

		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins)
		{
			if (points == null) throw new ArgumentNullException("points");
			points3 = points;
			this.texture = texture;
			lineWidth = width;
			this.lineType = lineType;
			this.joins = joins;
			m_go = new GameObject(name, typeof(RectTransform));
			m_go.AddComponent<MeshRenderer>();
			m_vectorObject = m_go.AddComponent<VectorObject3D>();
			m_vectorObject.vectorLine = this;
		}

		public string name { get { return m_go.name; } set { m_go.name = value; } }
		public RectTransform rectTransform { get { return (RectTransform)m_go.transform; } }
		public int layer { get { return m_go.layer; } set { m_go.layer = value; } }

		public bool active
		{
			get { return m_active; }
			set
			{
				m_active = value;
				m_go.GetComponent<MeshRenderer>().enabled = value;
			}
		}

		// With a collider, the line carries an EdgeCollider2D on its points, set by each Draw.
		public bool collider
		{
			get { return m_collider; }
			set
			{
				m_collider = value;
				var edge = m_go.GetComponent<EdgeCollider2D>();
				if (value && edge == null) edge = m_go.AddComponent<EdgeCollider2D>();
				if (edge != null) edge.enabled = value;
				UpdateCollider();
			}
		}

		public bool trigger
		{
			get { return m_trigger; }
			set
			{
				m_trigger = value;
				UpdateCollider();
			}
		}

		public string endCap
		{
			get { return m_endCap; }
			set
			{
				if (!string.IsNullOrEmpty(value) && !s_endCaps.Contains(value))
				{
					Debug.LogError("VectorLine: the specified end cap name \"" + value + "\" does not exist");
					return;
				}
				m_endCap = value;
			}
		}

		internal void UpdateCollider()
		{
			var edge = m_go.GetComponent<EdgeCollider2D>();
			if (!m_collider || edge == null) return;
			edge.isTrigger = m_trigger;
			var points = new Vector2[points3.Count];
			for (int i = 0; i < points.Length; i++) points[i] = points3[i];
			edge.points = points;
		}

		/// <summary>
		/// Draw and Draw3D build no mesh here and only refresh the edge collider from the current
		/// points; Vectrosity's Draw renders the line.
		/// </summary>
		public void Draw() { UpdateCollider(); }
		public void Draw3D() { UpdateCollider(); }

		public void SetWidth(float width) { lineWidth = width; }
		/// <summary>
		/// Only the field is stored and no vertex colors change; in Vectrosity this recolors the
		/// line's drawn segments.
		/// </summary>
		public void SetColor(Color color) { this.color = color; }

		// Fills the line with a cubic Bezier curve (anchor1, control1, anchor2, control2) over as many points as
		// the list holds, or has room for when it is empty.
		public void MakeCurve(Vector3[] curvePoints)
		{
			if (curvePoints.Length != 4)
			{
				Debug.LogError("VectorLine.MakeCurve needs exactly 4 points in the curve points array");
				return;
			}
			int count = points3.Count > 0 ? points3.Count : points3.Capacity;
			int segments = lineType == LineType.Continuous ? count - 1 : count / 2;
			if (segments < 1)
			{
				Debug.LogError("VectorLine.MakeCurve needs at least 1 segment");
				return;
			}
			Vector3 a = curvePoints[0], c1 = curvePoints[1], b = curvePoints[2], c2 = curvePoints[3];
			var curve = new List<Vector3>(segments + 1);
			for (int i = 0; i <= segments; i++)
			{
				float t = (float)i / segments, u = 1 - t;
				curve.Add(u * u * u * a + 3 * u * u * t * c1 + 3 * u * t * t * c2 + t * t * t * b);
			}
			points3.Clear();
			if (lineType == LineType.Continuous) points3.AddRange(curve);
			else for (int i = 0; i < segments; i++) { points3.Add(curve[i]); points3.Add(curve[i + 1]); }
		}

		private float SegmentLength(int i) { return Vector3.Distance(points3[i], points3[i + 1]); }
		private int Step { get { return lineType == LineType.Continuous ? 1 : 2; } }

		public float GetLength()
		{
			float length = 0;
			for (int i = 0; i + 1 < points3.Count; i += Step) length += SegmentLength(i);
			return length;
		}

		// The point at a distance along the line, and the index of the point that starts its segment
		// (the last index at or past the end).
		public Vector3 GetPoint3D(float distance, out int index)
		{
			index = 0;
			if (points3.Count == 0) return Vector3.zero;
			if (distance <= 0) return points3[0];
			for (int i = 0; i + 1 < points3.Count; i += Step)
			{
				float length = SegmentLength(i);
				if (distance < length)
				{
					index = i;
					return Vector3.Lerp(points3[i], points3[i + 1], distance / length);
				}
				distance -= length;
			}
			index = points3.Count - 1;
			return points3[index];
		}

		/// <summary>
		/// The offset and textures are ignored and only the name is recorded, so that the endCap
		/// setter accepts it; Vectrosity keeps the textures to draw the caps.
		/// </summary>
		public static void SetEndCap(string name, EndCap capType, float offset, params Texture2D[] textures)
		{
			if (capType == EndCap.None) s_endCaps.Remove(name);
			else s_endCaps.Add(name);
		}

		public static void Destroy(ref VectorLine line)
		{
			if (line != null && line.m_go != null) Object.Destroy(line.m_go);
			line = null;
		}

		public static void Destroy(VectorLine[] lines)
		{
			for (int i = 0; i < lines.Length; i++) Destroy(ref lines[i]);
		}

		public static void Destroy(List<VectorLine> lines)
		{
			foreach (var line in lines)
			{
				var l = line;
				Destroy(ref l);
			}
		}
	}
}
