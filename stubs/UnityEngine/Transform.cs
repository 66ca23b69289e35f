// Stand-in for the Unity engine: Transform, a real TRS hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's SetParent, every reparenting that gets past the two early returns in
    /// SetParent also calls Player.SyncTree on this object, whether or not worldPositionStays is
    /// set.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform() { }
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Transform parent { get => par; set => SetParent(value, true); }
        public int childCount => kids.Count;

        public Vector3 position
        {
            get => par is null ? lp : par.TransformPoint(lp);
            set => lp = par is null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par is null ? lr : par.rotation * lr;
            set => lr = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 lossyScale => par is null ? ls : Mul(par.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Matrix4x4 localToWorldMatrix => par is null ? Matrix4x4.TRS(lp, lr, ls) : par.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Mul(ls, p);
            return par is null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            if (!(par is null)) w = par.InverseTransformPoint(w);
            var v = Quaternion.Inverse(lr) * (w - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform GetChild(int index) => kids[index];

        public Transform Find(string n)
        {
            var t = this;
            foreach (var s in n.Split('/'))
            {
                t = t.kids.Find(k => k.name == s);
                if (t is null) return null;
            }
            return t;
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, par)) return;
            for (var a = parent; !(a is null); a = a.par) if (a == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            par?.kids.Remove(this);
            par = parent;
            par?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var ps = par is null ? Vector3.one : par.lossyScale;
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Player.SyncTree(gameObject);
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Turn(Quaternion q, Space s)
        {
            if (s == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    }
}
