/*
 * Transform helpers that clear a node's children and attach a newly instantiated prefab as a
 * child.
 */
using UnityEngine;

namespace QuavaVan
{
    public static class TransformExtension
    {
        public static void DestroyChildren(this Transform trans)
        {
            foreach (Transform child in trans)
            {
                // Object.Destroy takes effect at the end of the frame, so the children remain
                // until then.
                Object.Destroy(child.gameObject);
            }
        }

        public static Transform AddChildFromPrefab(this Transform trans, Transform prefab, string name = null)
        {
            Transform obj = Object.Instantiate<Transform>(prefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent.
            obj.SetParent(trans, false);

            if (name != null)
                obj.gameObject.name = name;

            return obj;
        }
    }
}
