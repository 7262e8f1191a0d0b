/*
 * Tilts a liquid surface in a shader by treating the surface normal as a damped spring. Each frame
 * the acceleration of planeCenter is found by finite differences, and its horizontal part pushes
 * the normal sideways. A pull toward straight up brings it back, and damping bleeds off its
 * angular velocity. The result goes to a per-object material copy as a plane equation under
 * "_ABCD_Plane". Start must run first, since Update needs the material copy and the starting
 * position.
 */
using UnityEngine;

public class LiquidSim : MonoBehaviour {
    [SerializeField]
    private Transform planeCenter;

    [SerializeField]
    private Material liquidMaterial;

    [SerializeField]
    private MeshRenderer liquidContainer;

    [SerializeField]
    private float restoreStrength = 4.0f;

    [SerializeField]
    private float accelerationEffect = 10.0f;

    [SerializeField]
    private float damping = 0.95f;

    private Vector3 planeNormal = Vector3.up;

    private Material materialInstance;

    private Vector3 lastPos;
    private Vector3 lastVel;
    private Vector3 angularVel;

    void Start() {
        materialInstance = new Material(liquidMaterial);
        liquidContainer.material = materialInstance;

        lastPos = planeCenter.position;
    }

    void Update() {
        float dt = Time.deltaTime;
        // A zero step, as when time is paused, would divide by zero in GetAcceleration.
        if (dt == 0) return;

        angularVel += ComputeExternalAccelerationEffect(GetAcceleration(dt)) * dt;
        angularVel += GetTorqueToEquilibrium(planeNormal, dt);
        // Each frame removes damping*dt of the velocity; with 0.95 and dt 0.02 that is 1.9%.
        angularVel -= angularVel * damping * dt;

        planeNormal += angularVel * dt;
        // Adding the velocity makes the normal longer than one; normalizing restores unit length
        // for the plane equation.
        planeNormal.Normalize();

        // D is minus the dot of the normal and the center, so the plane passes through
        // planeCenter; a normal of up and a center at y 2 give (0, 1, 0, -2).
        Vector4 planeEq = new Vector4(
            planeNormal.x,
            planeNormal.y,
            planeNormal.z,
            -Vector3.Dot(planeNormal, planeCenter.position));

        materialInstance.SetVector("_ABCD_Plane", planeEq);
    }

    Vector3 ComputeExternalAccelerationEffect(Vector3 a) {
        // Drops the vertical part, so a = (3, 5, 0) becomes (30, 0, 0) with the default factor of
        // 10.
        return (a - Vector3.Dot(a, Vector3.up) * Vector3.up) * accelerationEffect;
    }

    Vector3 GetTorqueToEquilibrium(Vector3 n, float dt) {
        // Returns the fraction restoreStrength*dt of the gap to up; 4 * 0.02 gives 8%, and Lerp
        // caps the fraction at the whole gap.
        return Vector3.Lerp(n, Vector3.up, restoreStrength * dt) - n;
    }

    Vector3 GetAcceleration(float dt) {
        Vector3 v = (planeCenter.position - lastPos) / dt;
        // Velocity is computed before lastVel is overwritten, so the difference spans one frame.
        Vector3 a = (v - lastVel) / dt;
        lastVel = v;
        lastPos = planeCenter.position;

        return a;
    }
}
