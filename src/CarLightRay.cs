/*
 * Turns a light-ray mesh toward the main camera around its own up axis every frame. It also fades
 * the material alpha by how far the camera's view points away from that axis.
 */
using UnityEngine;

public class CarLightRay : MonoBehaviour
{
    public AnimationCurve curve;
    public float maxAngle = 75f;
    public MeshRenderer meshRenderer;

    Camera mainCam;

    void Start()
    {
        mainCam = Camera.main;
    }

    void Update()
    {
        Vector3 dir = mainCam.transform.position - transform.position;
        Vector3 localDir = transform.InverseTransformDirection(dir);
        // Dropping the local y component keeps the turn around the local up axis, so the ray only
        // yaws toward the camera.
        localDir.y = 0f;
        dir = transform.TransformDirection(localDir);

        transform.rotation = Quaternion.FromToRotation(transform.forward, dir) * transform.rotation;
    }

    void FixedUpdate()
    {
        float angle = Vector3.Angle(transform.up, mainCam.transform.forward);
        // The angle is divided by maxAngle before the curve lookup. At 37.5 degrees with maxAngle
        // 75, the curve is read at 0.5; angles beyond maxAngle give inputs above 1.
        float a = curve.Evaluate(angle / maxAngle);
        Color c = meshRenderer.material.color;
        c.a = a;
        meshRenderer.material.color = c;
    }
}
