// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled and disabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set { if (on == value) return; on = value; Host.RefreshComponent(this); }
        }

    }
}
