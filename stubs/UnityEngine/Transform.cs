// Stand-in for Unity's UnityEngine.Transform (engine stand-in; not Unity's code).
// Keeps local position/rotation/scale; world values go through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each transform stores only its local position, rotation and scale and derives world values
    /// through its parents, as Unity's does; unlike Unity's Transform, it is not enumerable over
    /// its children, which only this stub's own code can reach.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        // Setting it keeps the world position, rotation and scale, as the engine does.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = LossyScale;
                SetParentRaw(value);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.LossyScale;
                _localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        // Re-parents keeping the local values.
        internal void SetParentRaw(Transform value)
        {
            Detach();
            _parent = value;
            value?.Children.Add(this);
            gameObject.Refresh();
        }

        internal void Detach()
        {
            _parent?.Children.Remove(this);
            _parent = null;
        }

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.ToWorld(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.ToLocal(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        internal Vector3 LossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.LossyScale, _localScale);

        public Vector3 forward
        {
            get => rotation * new Vector3(0f, 0f, 1f);
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 up
        {
            // This property can only be set here; Unity's Transform.up can also be read.
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 TransformPoint(Vector3 position) => ToWorld(position);

        // Rotates about the object's own axes (z, then x, then y).
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        // A point of this object's space in world space, and back.
        internal Vector3 ToWorld(Vector3 point)
        {
            Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return _parent == null ? p : _parent.ToWorld(p);
        }

        internal Vector3 ToLocal(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(_localRotation) * ((_parent == null ? point : _parent.ToLocal(point)) - _localPosition);
            return new Vector3(p.x / _localScale.x, p.y / _localScale.y, p.z / _localScale.z);
        }
    }
}
