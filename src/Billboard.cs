/*
 * Each frame, after movement, turns this object to face the same way as the camera. Start picks
 * the main camera when none is assigned and caches the transform.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public Transform cameraTransform;
    public bool isVerticalBillboard = false;

    private Transform myTransform;

    private void Start()
    {
        if (!cameraTransform)
        {
            cameraTransform = Camera.main.transform;
        }

        myTransform = transform;
    }

    private void LateUpdate()
    {
        //Just rotate the transform
        if (!isVerticalBillboard)
        {
            if (cameraTransform)
            {
                myTransform.rotation = Quaternion.LookRotation(cameraTransform.forward);
            }
        }
        else
        {
            myTransform.rotation = Quaternion.LookRotation(cameraTransform.forward);

            //Make it look only in Y axis
            Vector3 rotation = myTransform.eulerAngles;

            // Zeroing the X euler angle drops the pitch, so the object stays upright and only
            // turns about Y.
            rotation.x = 0.0f;

            myTransform.eulerAngles = rotation;
        }
    }
}
