// Stand-in for the Unity engine's Transform (not the real engine), written from what the game calls.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Local position, rotation and scale under an optional parent; world values go through the
	/// parents.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		/// <summary>Setting it keeps the world position (the local rotation and scale stay).</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Transform p = Object.Alive(value) ? value : null;
				if (p == parentT) return;
				for (Transform t = p; t != null; t = t.parentT)
				{
					if (t == this) return; // can't go under its own child
				}
				Vector3 world = position;
				Attach(p);
				position = world;
			}
		}

		/// <summary>Re-parents without touching the local values.</summary>
		internal void Attach(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 position
		{
			get { return parentT == null ? _localPosition : parentT.TransformPoint(_localPosition); }
			set { _localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? _localRotation : parentT.rotation * _localRotation; }
			set
			{
				_localRotation = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized();
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>The object's y axis in the world; setting it turns the object from world up.</summary>
		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		/// <summary>Turns by Euler angles about the object's own axes.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			_localRotation = (_localRotation * Quaternion.Euler(eulerAngles)).Normalized();
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		/// <summary>Points the z axis at the target, keeping world up.</summary>
		public void LookAt(Transform target)
		{
			if (!Object.Alive(target)) return;
			Vector3 forward = target.position - position;
			if (forward.sqrMagnitude < 1e-12f) return;
			rotation = Quaternion.LookRotation(forward, Vector3.up);
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
			q = Quaternion.Inverse(_localRotation) * (q - _localPosition);
			return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		internal override void CopyFrom(Component original, Dictionary<object, object> map)
		{
			Transform t = (Transform)original;
			_localPosition = t._localPosition;
			_localRotation = t._localRotation;
			_localScale = t._localScale;
		}
	}
}
