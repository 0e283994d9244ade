/*
 * Shows the flashlight hint and hides it after duration seconds.
 */
using System.Collections;
using UnityEngine;

public class FlashlightTextController : MonoBehaviour
{
    [SerializeField] private GameObject flashlightText;
    [SerializeField] private float duration = 3f;

    public void ShowFlashlightText()
    {
        flashlightText.SetActive(true);

        // Stopping earlier coroutines restarts the countdown, so a second call 2 seconds into a
        // 3-second display keeps the hint up for 3 more seconds.
        StopAllCoroutines();
        StartCoroutine(HideAfterDelay());
    }

    private IEnumerator HideAfterDelay()
    {
        yield return new WaitForSeconds(duration);
        flashlightText.SetActive(false);
    }
}
