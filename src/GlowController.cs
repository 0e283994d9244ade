/*
 * Pulses this object's X and Y scale between minScale and maxScale.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class GlowController : MonoBehaviour
{
    [SerializeField] private float minScale = 2f;
    [SerializeField] private float maxScale = 4f;
    [SerializeField] private float speed = 1f;
    
    private void Update()
    {
        // Maps sine from [-1, 1] to [0, 1]. With speed 1, one full cycle from 2 to 4 and back
        // takes 2π, about 6.28 seconds.
        float t = (Mathf.Sin(Time.time * speed) + 1f) / 2f;
        float scale = Mathf.Lerp(minScale, maxScale, t);
        transform.localScale = new Vector3(scale, scale, 1f);
    }
}
