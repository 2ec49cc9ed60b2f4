/*
 * Declares an empty property attribute and an empty component with a menu entry.
 */
using UnityEngine;

namespace UnityToolbag
{
		public class SortingLayerAttribute : PropertyAttribute
    {
    }

		[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
    public class SortingLayerExposed : MonoBehaviour
    {
    }
}
