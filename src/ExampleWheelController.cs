using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;

    // Reference to the renderer that will use the per-object
    // motion blur override (set it to the wheel hubcap)
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap so wheel torque can reach up to 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        // Input
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(Vector3.left * acceleration, ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(Vector3.right * acceleration, ForceMode.Acceleration);
        }

        if (motionVectorRenderer)
        {
            // Fudging a car: use the current angular velocity of the left wheel
            // to push some UV distortion on the left headlight
            var amount = (-m_Rigidbody.angularVelocity.x) / 100f;
            // E.g. -30 rad/s on x gives 0.3, clamped to 0.25; the value stays within ±0.25.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
        }
    }

    static class Uniforms
    {
        /// <summary>
        /// Property ID looked up once rather than by string every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
