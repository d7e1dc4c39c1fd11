/*
 * Turns a gun mount from joystick input every frame.
 */
using UnityEngine;

public class AntiAircraft : MonoBehaviour
{
    public bool isHorizontal;

    public Transform OriginTransform;
    public bool isZAxis = true;
    public float RotationSpeed = 15f;
    public void Update()
    {
        // Vertical input pitches about X unless isZAxis is set. With isZAxis it turns about Z, but
        // only while isHorizontal is false. Horizontal input turns about Y only when isHorizontal.
        OriginTransform.Rotate(isZAxis ? 0 : -CnControls.CnInputManager.GetAxis("Vertical") * Time.deltaTime * RotationSpeed, !isHorizontal ? 0 : CnControls.CnInputManager.GetAxis("Horizontal") * Time.deltaTime * RotationSpeed, !isHorizontal ? (isZAxis ? -CnControls.CnInputManager.GetAxis("Vertical") * Time.deltaTime * RotationSpeed : 0) : 0);
    }
}
