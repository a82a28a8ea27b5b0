/*
 * Places the camera at an offset from the target after movement each frame, measured in the
 * target's local frame or in world axes, then aims it at the target shifted by x, y, z or copies
 * the target's rotation.
 */
using UnityEngine;

public class camcontroller : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private Space offsetPositionSpace = Space.Self;
    [SerializeField] private Vector3 offsetPosition;
    [SerializeField] private bool lookAt = true;

    public float x;
    public float y;
    public float z;

    private void LateUpdate()
    {
        if (offsetPositionSpace == Space.Self)
        {
            transform.position = target.TransformPoint(offsetPosition);
        }
        else
        {
            transform.position = target.position + offsetPosition;
        }

        if (lookAt)
        {
            transform.LookAt(target.position + new Vector3(x,y,z));
        }
        else
        {
            transform.rotation = target.rotation;
        }
    }

}
