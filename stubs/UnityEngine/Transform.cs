// Stand-in for the Unity engine's Transform and RectTransform: not the engine. A tree of objects
// with the sizes and positions that a scene sets; there is no layout engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        #region Fields

        public Vector3 localScale = Vector3.one;

        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        #endregion

        #region Properties

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        #endregion

        #region Functionality

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform parent)
        {
            Attach(parent);
            GameObject.Refresh(Subtree());
        }

        /// <summary>
        /// Finds a descendant by a path of names such as "a/b/c", inactive ones included.
        /// </summary>
        public Transform FindChild(string path)
        {
            var found = this;
            foreach (var name in path.Split('/'))
            {
                found = found.Children.FirstOrDefault(c => c.gameObject.name == name);
                if (found == null)
                {
                    return null;
                }
            }

            return found;
        }

        internal void Attach(Transform parent)
        {
            if (_parent != null)
            {
                _parent.Children.Remove(this);
            }

            _parent = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }

        /// <summary>
        /// The components of this object and all below it, parents first.
        /// </summary>
        internal List<Component> Subtree()
        {
            return gameObject.Components.Concat(Children.SelectMany(c => c.Subtree())).ToList();
        }

        #endregion
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        public Rect rect
        {
            get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); }
        }
    }
}
