// Stand-in for Unity's Transform and RectTransform: the hierarchy, local and world position and
// scale (no rotation), and a UI object's size.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            // Ignores rotation, unlike Unity, whose TransformPoint also rotates the point by the
            // parent chain's rotation.
            return position + Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Divide(p - position, lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }

        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position, scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            bool kept = root.gameObject.kept;
            if (parentT != null) parentT.children.Remove(this);
            else if (!gameObject.asset) (kept ? Engine.keptRoots : Engine.sceneRoots).Remove(gameObject);
            parentT = parent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.asset) (kept ? Engine.keptRoots : Engine.sceneRoots).Add(gameObject);
            gameObject.kept = parent == null && kept;
            if (worldPositionStays)
            {
                localScale = parent == null ? scale : Divide(scale, parent.lossyScale);
                position = world;
            }
            if (!wasActive && gameObject.activeInHierarchy) Engine.Awaken(gameObject);
            if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivated();
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
