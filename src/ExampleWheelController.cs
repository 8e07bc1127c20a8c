/*
 * Spins a Rigidbody about its local X axis while the up or down arrow is held, and passes the spin
 * rate to a material float for a motion effect.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised above Unity's default cap of 7 rad/s so that holding a key keeps speeding the
        // wheel up.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

        // Example: an X spin of -30 rad/s gives 0.3, which the clamp below cuts to 0.25.
        var a = -m_Rigidbody.angularVelocity.x / 100f;   // To prevent overkill, since we're not normalizing the velocity
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(a, -0.25f, 0.25f));
    }

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
