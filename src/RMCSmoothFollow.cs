/*
 * Moves this transform to chase a target from behind in LateUpdate, after the target has moved for
 * the frame, easing its yaw and height toward the target's.
 */
using UnityEngine;

public class RMCSmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float wantedRotationAngle = this.target.eulerAngles.y;
        float wantedHeight = this.target.position.y + height;
        float currentRotationAngle = this.transform.eulerAngles.y;
        float currentHeight = this.transform.position.y;
        // Damping times deltaTime is the share of the gap closed each frame: rotationDamping 3 at
        // 60 fps closes 5% per frame.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0.0f, currentRotationAngle, 0.0f);
        this.transform.position = target.position;
        // The camera is set distance units behind the target along the eased yaw, then its height
        // is replaced by the eased height.
        transform.position -= currentRotation * Vector3.forward * this.distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
    }
}
