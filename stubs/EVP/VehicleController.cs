// Stand-in for the EVP vehicle-physics package: VehicleController, a plain kinematic car.
using UnityEngine;

namespace EVP
{
    /// <summary>
    /// Drive and brake forces change the signed forward speed; the Rigidbody carries the car along
    /// transform.forward at that speed, and steering turns it like a bicycle model whose turn rate
    /// the tire friction limits. A velocity set from outside (a crash) is read back next frame.
    /// </summary>
    public class VehicleController : MonoBehaviour
    {
        private const float WHEEL_BASE = 2.8f;
        private const int DRIVE_WHEEL_COUNT = 2;
        private const int BRAKE_WHEEL_COUNT = 4;
        private const float ROLLING_DECELERATION = 0.3f;
        private const float GRAVITY = 9.81f;
        private const float MAX_SPEED_FORWARD = 27.78f;
        private const float MAX_SPEED_REVERSE = 12f;
        private const float MAX_STEER_ANGLE = 35f;
        /// <summary>
        /// Share of the drive force a broken-down car keeps.
        /// </summary>
        private const float BREAK_DOWN_DRIVE_FORCE_COEF = 0.3f;

        public float throttleInput;  // -1..1, negative drives backwards
        public float brakeInput;     // 0..1
        public float handbrakeInput; // 0..1
        public float steerInput;     // -1..1

        public float maxDriveForce = 2000f;
        public float forceCurveShape = 0.5f;
        public float maxBrakeForce = 3000f;
        // set from the game's vehicle config; the plain car has no wheel slip nor body roll to use them
        public float brakeForceToMaxSlip = 1000f;
        public float tireFriction = 1f;
        public float antiRoll = 0.2f;

        private Rigidbody _rigidbody;

        private Rigidbody CachedRigidbody
        {
            get
            {
                if (_rigidbody == null) _rigidbody = GetComponent<Rigidbody>();
                return _rigidbody;
            }
        }

        /// <summary>
        /// Signed forward speed in m/s.
        /// </summary>
        public float speed
        {
            get { return Vector3.Dot(CachedRigidbody.velocity, transform.forward); }
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            float mass = CachedRigidbody.mass;
            float v = speed;

            // Each drive wheel pushes with maxDriveForce; the force fades to nothing at the top speed of
            // the driven direction, later the larger forceCurveShape is.
            float limit = throttleInput >= 0f ? MAX_SPEED_FORWARD : -MAX_SPEED_REVERSE;
            float fade = Mathf.Pow(Mathf.Clamp01(v / limit), 4f * forceCurveShape);
            v += throttleInput * maxDriveForce * DRIVE_WHEEL_COUNT * (1f - fade) / mass * dt;

            // Brakes (every wheel), handbrake and rolling resistance act against the motion and never
            // reverse it.
            float stop = (Mathf.Max(brakeInput, handbrakeInput) * maxBrakeForce * BRAKE_WHEEL_COUNT / mass + ROLLING_DECELERATION) * dt;
            v = Mathf.Abs(v) <= stop ? 0f : v - Mathf.Sign(v) * stop;

            float yawRate = v * Mathf.Tan(steerInput * MAX_STEER_ANGLE * Mathf.Deg2Rad) / WHEEL_BASE;
            float maxYawRate = tireFriction * GRAVITY / Mathf.Max(Mathf.Abs(v), 1f);
            yawRate = Mathf.Clamp(yawRate, -maxYawRate, maxYawRate);
            transform.rotation = Quaternion.Euler(0f, yawRate * Mathf.Rad2Deg * dt, 0f) * transform.rotation;

            CachedRigidbody.velocity = transform.forward * v;
        }

        public void StopVehicle()
        {
            CachedRigidbody.velocity = Vector3.zero;
        }

        public void SetVehicleProperty(VehiclePropertyConfig config)
        {
            maxDriveForce = config.DriveForce;
            forceCurveShape = config.ForceCurve;
            tireFriction = config.TireFriction;
            antiRoll = config.AntiRoll;
            maxBrakeForce = config.BrakeForce;
            brakeForceToMaxSlip = config.BrakeForceToMaxSlip;
        }

        /// <summary>
        /// A broken-down car keeps its handling but only a part of its drive force.
        /// </summary>
        public void SetVehicleBreakDownProperty(VehiclePropertyConfig config)
        {
            SetVehicleProperty(config);
            maxDriveForce = config.DriveForce * BREAK_DOWN_DRIVE_FORCE_COEF;
        }
    }
}
