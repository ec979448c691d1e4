// Stand-in for the Unity engine's Transform: a parent/child tree with local position, rotation
// and scale, and the world values composed from them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        #region Hierarchy

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { var t = this; while (t._parent != null) t = t._parent; return t; }
        }

        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index) { return Children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent)
                return;
            var position = this.position;
            var rotation = this.rotation;
            var scale = lossyScale;
            var wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
                _parent.Children.Remove(this);
            _parent = newParent;
            if (newParent != null)
                newParent.Children.Add(this);
            if (worldPositionStays)
            {
                this.rotation = rotation;
                var parentScale = newParent != null ? newParent.lossyScale : Vector3.one;
                _localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
                this.position = position;
            }
            if (wasActive != gameObject.activeInHierarchy && gameObject.activeSelf)
                gameObject.PropagateActivation(!wasActive);
        }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>
        /// Every root gives sibling index 0 here, and SetSiblingIndex does nothing on a root. Unity
        /// orders root objects within their scene and reports and changes that order.
        /// </summary>
        public int GetSiblingIndex() { return _parent != null ? _parent.Children.IndexOf(this) : 0; }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null)
                return;
            _parent.Children.Remove(this);
            _parent.Children.Insert(Math.Max(0, Math.Min(index, _parent.Children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public bool IsChildOf(Transform other)
        {
            for (var t = this; t != null; t = t._parent)
                if (t == other)
                    return true;
            return false;
        }

        /// <summary>
        /// A descendant by name or by a path of names ("A/B").
        /// </summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                current = current.Children.Find(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

        #endregion

        #region Local and world values

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return _parent != null ? _parent.TransformPoint(_localPosition) : _localPosition; }
            set { _localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return _parent != null ? _parent.rotation * _localRotation : _localRotation; }
            set { _localRotation = _parent != null ? Quaternion.Inverse(_parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent != null ? Vector3.Scale(_parent.lossyScale, _localScale) : _localScale; }
        }

        /// <summary>
        /// Setting up or right here only turns the rotation about the z axis, using the vector's x
        /// and y, so any z part is dropped. Unity instead sets the rotation that turns the up or
        /// right axis onto the whole vector.
        /// </summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.AngleAxis(Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg, Vector3.forward); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.AngleAxis(Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg, Vector3.forward); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return _parent != null ? _parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = (_parent != null ? _parent.InverseTransformPoint(point) : point) - _localPosition;
            local = Quaternion.Inverse(_localRotation) * local;
            return new Vector3(Divide(local.x, _localScale.x), Divide(local.y, _localScale.y), Divide(local.z, _localScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var by = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                _localRotation = _localRotation * by;
            else
                rotation = by * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var by = Quaternion.AngleAxis(angle, axis);
            position = point + by * (position - point);
            rotation = by * rotation;
        }

        #endregion
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A UI transform: its anchored position is its local position, its rect is sizeDelta about
    /// the pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// anchoredPosition here is the local position's x and y whatever the anchors are. Unity
        /// measures it from the reference point that the anchors give in the parent's rect.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The rect here is sizeDelta alone, placed about the pivot: the default 100 by 100 with
        /// pivot 0.5 gives x and y of -50. Unity adds the parent's size times (anchorMax -
        /// anchorMin), so stretched anchors make it larger.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
