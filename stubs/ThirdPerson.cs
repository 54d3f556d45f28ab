// Stand-in for the standard assets' third-person character: only the members the game's scripts
// call; no walking.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_GroundCheckDistance = 0.1f;
    }

    public class ThirdPersonUserControl : MonoBehaviour
    {
    }
}
