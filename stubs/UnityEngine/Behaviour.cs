// Stand-in for the Unity engine: Behaviour, a component that can be turned on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        internal override bool isEnabled
        {
            get { return m_Enabled; }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                Engine.Refresh(this);
            }
        }
    }
}
