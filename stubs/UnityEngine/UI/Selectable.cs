// Stand-in for UnityEngine.UI.Selectable (Unity UI): base of the controls a player can use; keeps whether it is interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public virtual bool IsInteractable() { return interactable; }
    }
}
