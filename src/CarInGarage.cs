/*
 * Moves the car once at start by the negative of centerAxis's local position, then disables the
 * component, since it has no further work.
 */
using UnityEngine;

public class CarInGarage : MonoBehaviour
{
    public MeshRenderer bodyRenderer;
    public MeshRenderer frontLightGlass;
    public Transform centerAxis;
    public LensFlare frontLightL, frontLightR, tailLightL, tailLightR;

    void Start()
    {
        transform.localPosition -= centerAxis.localPosition;

        enabled = false;
    }
}
