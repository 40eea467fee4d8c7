// Stand-in for UnityEngine.UI.LayoutElement (Unity UI): the sizes a layout gives an element (-1 = not set).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth = -1f;
        public float preferredHeight = -1f;
    }
}
