// Stand-in for the vehicle physics package (namespace EVP): the camera's target and the vehicle's
// wheels with their colliders, which the scripts set. No physics.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }

    public class VehicleController : MonoBehaviour
    {
        public Wheel[] wheels;
    }

    [System.Serializable]
    public class Wheel
    {
        public WheelCollider wheelCollider;
    }
}
