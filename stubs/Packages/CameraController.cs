// Stand-in for the ootii camera rig (com.ootii.Cameras.CameraController): each LateUpdate it places
// itself at a fixed offset behind and above its Anchor and looks at it.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraController : MonoBehaviour
    {
        public Transform Anchor;
        readonly Vector3 offset = new Vector3(0, 6, -14);

        void LateUpdate()
        {
            if (!Anchor) return;
            transform.position = Anchor.position + Quaternion.Euler(0, Anchor.rotation.eulerAngles.y, 0) * offset;
            transform.LookAt(Anchor);
        }
    }
}
