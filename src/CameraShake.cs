/*
 * Jitters the main camera around the local position it had at Awake. Shake sets how long and how
 * hard, and each Update either offsets the camera by a random X and Y amount while time remains or
 * puts it back at the stored position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    private Transform camTransform;
    private Vector3 originalLocalPos;
    private float shakeDuration = 0f;
    private float shakeMagnitude = 0.05f;
    private static Camera cam;

    void Awake()
    {
        Instance = this;
        cam = Camera.main;
        camTransform = cam.transform;
        originalLocalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shakeDuration > 0)
        {
            // Each axis is drawn from [-1, 1] and scaled, so a magnitude of 0.05 moves the camera
            // at most 0.05 units per axis. Z stays 0.
            Vector3 shakeOffset = new Vector3(
                Random.Range(-1f, 1f),
                Random.Range(-1f, 1f),
                0f) * shakeMagnitude;

            camTransform.localPosition = originalLocalPos + shakeOffset;
            shakeDuration -= Time.deltaTime;
        }
        else
        {
            shakeDuration = 0f;
            camTransform.localPosition = originalLocalPos;
        }
    }

    public void Shake(float duration, float magnitude)
    {
        shakeDuration = duration;
        shakeMagnitude = magnitude;
    }
}
