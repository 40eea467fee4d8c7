// Stand-in for UnityEngine.UI.Graphic (Unity UI): base of the drawn UI elements; keeps its colour.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }
}
