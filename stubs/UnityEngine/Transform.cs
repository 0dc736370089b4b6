// Stand-in for the engine's Transform and RectTransform: a real position/rotation/scale hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 scale = Vector3.one;
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform() { }

		internal List<GameObject> Tree()
		{
			var list = new List<GameObject> { gameObject };
			foreach (Transform c in children) list.AddRange(c.Tree());
			return list;
		}
		/// <summary>
		/// root and lossyScale below are internal in this stub, while Unity makes both public.
		/// </summary>
		internal Transform root => parentInternal == null ? this : parentInternal.root;
		internal void SetLocal(Transform from) { localPos = from.localPos; localRot = from.localRot; scale = from.scale; }
		internal void CopyPose(Transform from)
		{
			SetLocal(from);
			parentInternal = from.parentInternal;
			if (parentInternal != null) parentInternal.children[parentInternal.children.IndexOf(from)] = this;
			children.AddRange(from.children);
			foreach (Transform c in children) c.parentInternal = this;
		}
		internal Vector3 lossyScale => parentInternal == null ? scale : Vector3.Scale(parentInternal.lossyScale, scale);
		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + Quaternion.Rotate(localRot, Vector3.Scale(scale, p));
			return parentInternal == null ? local : parentInternal.TransformPoint(local);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentInternal == null ? p : parentInternal.InverseTransformPoint(p);
			return Vector3.Divide(Quaternion.Rotate(Quaternion.Inverse(localRot), inParent - localPos), scale);
		}

		public Vector3 position
		{
			get { return parentInternal == null ? localPos : parentInternal.TransformPoint(localPos); }
			set { localPos = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
		}
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion rotation
		{
			get { return parentInternal == null ? localRot : Quaternion.Normalize(Quaternion.Mul(parentInternal.rotation, localRot)); }
			set { localRot = parentInternal == null ? value : Quaternion.Normalize(Quaternion.Mul(Quaternion.Inverse(parentInternal.rotation), value)); }
		}
		public Vector3 eulerAngles { get { return rotation.ToEuler(); } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.ToEuler(); } set { localRot = Quaternion.Euler(value); } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 forward
		{
			get { return Quaternion.Rotate(rotation, Vector3.forward); }
			set { rotation = Quaternion.LookRotation(value); }
		}
		public Vector3 up
		{
			get { return Quaternion.Rotate(rotation, Vector3.up); }
			set
			{
				// The shortest turn that takes the world up to the given direction.
				Vector3 to = value.normalized;
				Vector3 axis = Vector3.Cross(Vector3.up, to);
				float angle = (float)(System.Math.Acos(Mathf.Clamp(Vector3.Dot(Vector3.up, to), -1f, 1f)) * 180.0 / System.Math.PI);
				rotation = axis.sqrMagnitude < 1e-12f ? (angle > 90f ? Quaternion.AngleAxis(180f, Vector3.right) : Quaternion.identity) : Quaternion.AngleAxis(angle, axis);
			}
		}

		public Transform parent { get { return parentInternal; } set { SetParent(value); } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name)
		{
			Transform at = this;
			foreach (string part in name.Split('/'))
			{
				at = at.children.Find(c => c.gameObject.name == part);
				if (at == null) return null;
			}
			return at;
		}

		// The world pose is kept; a change of activeInHierarchy sends OnEnable/OnDisable.
		public void SetParent(Transform parent)
		{
			if (parent == parentInternal) return;
			List<GameObject> tree = Tree();
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			Vector3 pos = position, s = lossyScale;
			Quaternion rot = rotation;
			parentInternal?.children.Remove(this);
			parentInternal = parent;
			parentInternal?.children.Add(this);
			position = pos;
			rotation = rot;
			scale = parentInternal == null ? s : Vector3.Divide(s, parentInternal.lossyScale);
			Scene.ActiveChanged(tree, before);
		}
		public void LookAt(Transform target)
		{
			Vector3 dir = target.position - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir);
		}
		public void Rotate(Vector3 eulerAngles) => localRot = Quaternion.Normalize(Quaternion.Mul(localRot, Quaternion.Euler(eulerAngles)));
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Translate(Vector3 translation) => position = position + TransformDirection(translation);
		public Vector3 TransformDirection(Vector3 direction) => Quaternion.Rotate(rotation, direction);
	}

	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }
		/// <summary>
		/// A plain stored value here that resizes nothing, whereas in Unity setting sizeDelta
		/// changes the rect's size relative to its anchors.
		/// </summary>
		public Vector2 sizeDelta { get; set; }
		/// <summary>
		/// Maps straight onto the local x and y and ignores anchors and pivot, whereas Unity
		/// measures anchoredPosition from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPos.x, localPos.y); }
			set { localPos = new Vector3(value.x, value.y, localPos.z); }
		}
	}
}
