/*
 * Animates the NGUI slider on the same object from one value to another over a given time, using a
 * coroutine that moves the value a little each frame.
 */
using UnityEngine;
using System.Collections;

public class DymanicProgressbarController : MonoBehaviour
{
    UISlider bar;
    float curValue, tarValue, glideSpeed;
    enum GlideDirection
    {
        increase,
        decrease,
    }
    GlideDirection mGlideDirection;
    bool isSliding = false;
    void Awake()
    {
        bar = GetComponent<UISlider>();
    }
    /// <summary>
    /// glideSpeed is the change per second. A time of 2 gives 0.5, so going from 0 to 1 takes
    /// about 2 seconds, and a time of 0 or less moves to the target on the next frames. A slide
    /// still running is replaced.
    /// </summary>
    public void Begin(float from, float to, float time)
    {
        mGlideDirection = (from > to) ? GlideDirection.decrease : GlideDirection.increase;
        curValue = from;
        tarValue = to;
        glideSpeed = time <= 0 ? float.MaxValue : 1f / time;
        isSliding = true;
        StopCoroutine("DynamicHistogramProgressbarSliding");
        StartCoroutine("DynamicHistogramProgressbarSliding");
    }

    /// <summary>
    /// Stops the coroutine by the name that Begin used and sets the bar to 0, leaving curValue and
    /// isSliding as they were.
    /// </summary>
    public void Stop()
    {
        StopCoroutine("DynamicHistogramProgressbarSliding");
        bar.sliderValue = 0;
    }

    /// <summary>
    /// Each frame steps toward the target, and once the value passes it, snaps to the target and
    /// clears isSliding. For example, going from 0.2 to 0.8 at rate 1 takes about 0.6 seconds plus
    /// one overshooting frame.
    /// </summary>
    IEnumerator DynamicHistogramProgressbarSliding()
    {
        while (isSliding)
        {
            switch (mGlideDirection)
            {
                case GlideDirection.increase:
                    if (curValue <= tarValue)
                    {
                        curValue += Time.deltaTime * glideSpeed;
                        bar.sliderValue = curValue;
                    }
                    else if (curValue > tarValue)
                    {
                        curValue = tarValue;
                        bar.sliderValue = curValue;
                        isSliding = false;
                    }
                    break;
                case GlideDirection.decrease:
                    if (curValue >= tarValue)
                    {
                        curValue -= Time.deltaTime * glideSpeed;
                        bar.sliderValue = curValue;
                    }
                    else if (curValue < tarValue)
                    {
                        curValue = tarValue;
                        bar.sliderValue = curValue;
                        isSliding = false;
                    }
                    break;
                default:
                    isSliding = false;
                    break;
            }
            yield return null;
        }
    }
}
