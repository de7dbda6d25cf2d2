// Stand-in for Cinemachine's virtual camera: each LateUpdate it moves to its Follow target's x and
// y, keeping its own z. Nothing is rendered.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;

        void LateUpdate()
        {
            if (m_Follow != null)
            {
                transform.position = new Vector3(m_Follow.position.x, m_Follow.position.y, transform.position.z);
            }
        }
    }
}
