// Stand-in for UnityEngine.Canvas (Unity UI): the root of a UI; nothing is drawn, so a layout refresh has nothing to do.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
