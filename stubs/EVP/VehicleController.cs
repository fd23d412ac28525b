// Stand-in for Edy's Vehicle Physics' EVP.VehicleController (written from the game's calls, not the product's code).
// A simple drive: speed (m/s, negative backwards) follows throttle, brakes slow it, steering turns the car
// while it moves; the transform is moved each fixed step.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        internal const float MaxSpeed = 25f;
        private const float Acceleration = 5f;
        private const float Deceleration = 2f;
        private const float BrakeDeceleration = 10f;
        private const float TurnRate = 45f;

        public float steerInput;
        public float throttleInput;
        public float brakeInput;

        public float speed { get; private set; }

        private void FixedUpdate()
        {
            float dt = Time.deltaTime;
            float throttle = Mathf.Clamp(throttleInput, -1f, 1f);
            float target = throttle * MaxSpeed;
            float rate = (throttle != 0f ? Acceleration : Deceleration) + Mathf.Clamp01(brakeInput) * BrakeDeceleration;
            float step = rate * dt;
            speed = Math.Abs(target - speed) <= step ? target : speed + Math.Sign(target - speed) * step;
            transform.Rotate(0f, Mathf.Clamp(steerInput, -1f, 1f) * TurnRate * dt * speed / MaxSpeed, 0f);
            transform.position += transform.forward * (speed * dt);
        }
    }
}
