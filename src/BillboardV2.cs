/*
 * Turns this object to the camera's forward direction each frame and holds it a fixed screen
 * distance above a target. It projects a point above the target to screen space, shifts it up and
 * toward the camera, and projects it back. Start fills in the main camera and the parent as
 * target, caches the Camera component and records the start position that the old behaviour keeps
 * reusing.
 */
using UnityEngine;

public class BillboardV2 : MonoBehaviour
{
    [SerializeField]
    private Transform cameraTransform;

    [SerializeField]
    private Transform targetTransform;

    [SerializeField]
    private bool isVerticalBillboard = false;

    [SerializeField]
    private bool targetAtYZero = true;

    [SerializeField]
    private float yOffset = 1.15f;

    [SerializeField]
    private float yOffsetScreen = 0.03f;

    [SerializeField]
    private float depthOffset = 1f;

    [SerializeField]
    private bool useOldBehaviour;

    private Vector3 oldPos = Vector3.zero;

    private Camera cam;

    private void Start()
    {
        if (!cameraTransform)
        {
            cameraTransform = Camera.main.transform;
        }

        if (!targetTransform)
        {
            targetTransform = transform.parent;
        }

        cam = cameraTransform.GetComponent<Camera>();
        oldPos = transform.position;
    }

    private void LateUpdate()
    {
        // Nothing turns or moves until the camera, the target and the Camera component are all
        // present.
        if (cameraTransform != null && targetTransform != null && cam != null)
        {
            //Just rotate the transform
            if (!isVerticalBillboard)
            {
                transform.rotation = Quaternion.LookRotation(cameraTransform.forward);
            }
            else
            {
                transform.rotation = Quaternion.LookRotation(cameraTransform.forward);

                //Make it look only in Y axis
                Vector3 rotation = transform.eulerAngles;

                rotation.x = 0.0f;

                transform.eulerAngles = rotation;
            }


            if (!useOldBehaviour)
            {

                Vector3 tPoint = targetTransform.position;

                // With targetAtYZero the point sits at an absolute world Y of yOffset; otherwise
                // yOffset is added above the target's own height.
                if (targetAtYZero)
                {
                    tPoint.y = yOffset;
                }
                else
                {
                    tPoint += Vector3.up * yOffset;
                }


                Vector3 sPoint0 = cam.WorldToScreenPoint(tPoint);


                Vector3 sPoint = cam.WorldToScreenPoint(tPoint);


                // On a 1000-pixel-high screen with yOffsetScreen 0.03, the point rises 30 pixels.
                // Reducing the depth by depthOffset pulls it that many units toward the camera.
                Vector3 sPoint2 = new Vector3(sPoint0.x, (sPoint.y + (Screen.height * yOffsetScreen)), sPoint0.z - depthOffset);


                Vector3 worldPoint2 = cam.ScreenToWorldPoint(sPoint2);


                transform.position = worldPoint2;              

            }
            else
            {

                transform.position = oldPos;
            }



        }


    }

}
