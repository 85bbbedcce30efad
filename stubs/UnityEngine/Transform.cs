// Stand-in for the Unity engine: Transform, the tree of the scene (parent/children, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        /// <summary>
        /// Only Self is defined here, while Unity also has World as 0; any value other than Self,
        /// such as (Space)0, takes the world branch of Rotate, which applies the turn before the
        /// current world rotation.
        /// </summary>
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
        internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform()
        {
        }

        /// <summary>
        /// Set to true only on the transform whose own value is assigned (or reparented); Unity
        /// also sets it on the children when a parent changes, but moving a parent here leaves its
        /// children's flags as they were.
        /// </summary>
        public bool hasChanged { get; set; }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = Normalize(value); hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return ToEuler(m_LocalRotation); }
            set { localRotation = FromEuler(value.x, value.y, value.z); }
        }

        // ---- world values: world = parent's position + parent's rotation * (parent's scale * local) ----

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : Mul(m_Parent.rotation, m_LocalRotation); }
            set { localRotation = (object)m_Parent == null ? value : Mul(Inverse(m_Parent.rotation), value); }
        }

        public Vector3 eulerAngles
        {
            get { return ToEuler(rotation); }
            set { rotation = FromEuler(value.x, value.y, value.z); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if ((object)m_Parent == null)
                {
                    return m_LocalScale;
                }
                // Scales are multiplied axis by axis down the chain, ignoring any rotation between
                // levels; Unity derives lossyScale from the world matrix, so the two differ when a
                // rotated parent has non-uniform scale, e.g. parent scale (2,1,1) turned 90
                // degrees about z gives a child x of 2 here, not 1.
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 right
        {
            get { return Rotate(rotation, new Vector3(1f, 0f, 0f)); }
            set { rotation = FromToRotation(new Vector3(1f, 0f, 0f), value); }
        }

        public Vector3 up
        {
            get { return Rotate(rotation, new Vector3(0f, 1f, 0f)); }
            set { rotation = FromToRotation(new Vector3(0f, 1f, 0f), value); }
        }

        public Vector3 forward
        {
            get { return Rotate(rotation, new Vector3(0f, 0f, 1f)); }
            set { rotation = LookRotation(value, new Vector3(0f, 1f, 0f)); }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                // inverse of T * R * S: S^-1 * R^-1 * T^-1
                Quaternion inv = Inverse(rotation);
                Vector3 s = lossyScale;
                Vector3 p = position;
                Vector3 rx = Rotate(inv, new Vector3(1f, 0f, 0f));
                Vector3 ry = Rotate(inv, new Vector3(0f, 1f, 0f));
                Vector3 rz = Rotate(inv, new Vector3(0f, 0f, 1f));
                float ix = s.x == 0f ? 0f : 1f / s.x;
                float iy = s.y == 0f ? 0f : 1f / s.y;
                float iz = s.z == 0f ? 0f : 1f / s.z;
                Matrix4x4 m = new Matrix4x4();
                m.m00 = rx.x * ix; m.m01 = ry.x * ix; m.m02 = rz.x * ix;
                m.m10 = rx.y * iy; m.m11 = ry.y * iy; m.m12 = rz.y * iy;
                m.m20 = rx.z * iz; m.m21 = ry.z * iz; m.m22 = rz.z * iz;
                m.m03 = -(m.m00 * p.x + m.m01 * p.y + m.m02 * p.z);
                m.m13 = -(m.m10 * p.x + m.m11 * p.y + m.m12 * p.z);
                m.m23 = -(m.m20 * p.x + m.m21 * p.y + m.m22 * p.z);
                m.m30 = 0f; m.m31 = 0f; m.m32 = 0f; m.m33 = 1f;
                return m;
            }
        }

        // ---- points and directions ----

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            // Scales by lossyScale, then rotates by the world rotation, then adds the world
            // position, which matches Unity's world matrix only when no rotated parent has
            // non-uniform scale (see lossyScale).
            Vector3 r = Rotate(rotation, new Vector3(point.x * s.x, point.y * s.y, point.z * s.z));
            Vector3 p = position;
            return new Vector3(p.x + r.x, p.y + r.y, p.z + r.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = position;
            Vector3 r = Rotate(Inverse(rotation), new Vector3(point.x - p.x, point.y - p.y, point.z - p.z));
            Vector3 s = lossyScale;
            return new Vector3(Div(r.x, s.x), Div(r.y, s.y), Div(r.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return Rotate(rotation, direction);
        }

        // ---- moving ----

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion e = FromEuler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self)
            {
                localRotation = Mul(m_LocalRotation, e);
            }
            else
            {
                rotation = Mul(e, rotation);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = AngleAxis(angle, axis);
            Vector3 p = position;
            Vector3 d = Rotate(q, new Vector3(p.x - point.x, p.y - point.y, p.z - point.z));
            position = new Vector3(point.x + d.x, point.y + d.y, point.z + d.z);
            rotation = Mul(q, rotation);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: a transform cannot be its own ancestor");
                    return;
                }
            }
            bool wasActive = m_GameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                if ((object)m_Parent == null)
                {
                    m_LocalScale = worldScale;
                }
                else
                {
                    Vector3 ps = m_Parent.lossyScale;
                    m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
                }
            }
            hasChanged = true;
            if (wasActive != m_GameObject.activeInHierarchy)
            {
                Scene.HierarchyActivationChanged(m_GameObject);
            }
        }

        // Links the child into the tree without touching its local values or the life cycle.
        internal void AttachTo(Transform parent)
        {
            if ((object)m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public Transform Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            // a copy, so a loop may reparent or destroy children
            return m_Children.ToArray().GetEnumerator();
        }

        // ---- math on the raw fields ----

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        internal static Quaternion Normalize(Quaternion q)
        {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (n < 1e-8f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }

        // Unity's order: z, then x, then y (q = qy * qx * qz), in degrees.
        internal static Quaternion FromEuler(float x, float y, float z)
        {
            double d = Math.PI / 360.0;
            double sx = Math.Sin(x * d), cx = Math.Cos(x * d);
            double sy = Math.Sin(y * d), cy = Math.Cos(y * d);
            double sz = Math.Sin(z * d), cz = Math.Cos(z * d);
            Quaternion qx = new Quaternion((float)sx, 0f, 0f, (float)cx);
            Quaternion qy = new Quaternion(0f, (float)sy, 0f, (float)cy);
            Quaternion qz = new Quaternion(0f, 0f, (float)sz, (float)cz);
            return Mul(Mul(qy, qx), qz);
        }

        internal static Vector3 ToEuler(Quaternion q)
        {
            q = Normalize(q);
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double sinX = 2.0 * (w * x - y * z);
            double ex, ey, ez;
            if (Math.Abs(sinX) < 0.99999)
            {
                ex = Math.Asin(sinX);
                ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
            }
            else
            {
                ex = Math.PI / 2.0 * Math.Sign(sinX);
                ey = Math.Atan2(-2.0 * (x * z - w * y), 1.0 - 2.0 * (y * y + z * z));
                ez = 0.0;
            }
            return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
        }

        private static float Degrees(double radians)
        {
            double d = radians * 180.0 / Math.PI;
            d %= 360.0;
            if (d < 0.0)
            {
                d += 360.0;
            }
            if (d >= 359.9999)
            {
                d = 0.0;
            }
            return (float)d;
        }

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double n = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (n < 1e-9)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            double half = angle * Math.PI / 360.0;
            double s = Math.Sin(half) / n;
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = Unit(from);
            Vector3 b = Unit(to);
            float d = a.x * b.x + a.y * b.y + a.z * b.z;
            if (d > 0.999999f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            if (d < -0.999999f)
            {
                Vector3 axis = Cross(new Vector3(1f, 0f, 0f), a);
                if (axis.x * axis.x + axis.y * axis.y + axis.z * axis.z < 1e-6f)
                {
                    axis = Cross(new Vector3(0f, 1f, 0f), a);
                }
                return AngleAxis(180f, axis);
            }
            Vector3 c = Cross(a, b);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = Unit(forward);
            if (f.x == 0f && f.y == 0f && f.z == 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            Vector3 r = Unit(Cross(upwards, f));
            if (r.x == 0f && r.y == 0f && r.z == 0f)
            {
                return FromToRotation(new Vector3(0f, 0f, 1f), f);
            }
            Vector3 u = Cross(f, r);
            // rotation matrix with columns r, u, f
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            float qx, qy, qz, qw;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                qw = 0.25f * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                qw = (m21 - m12) / s;
                qx = 0.25f * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25f * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25f * s;
            }
            return Normalize(new Quaternion(qx, qy, qz, qw));
        }

        private static Vector3 Unit(Vector3 v)
        {
            float n = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return n < 1e-9f ? new Vector3(0f, 0f, 0f) : new Vector3(v.x / n, v.y / n, v.z / n);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }
}
