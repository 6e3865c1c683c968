/*
 * Animates a radial image fill while enabled: each coroutine pass sweeps the curve forward
 * clockwise or backward counter-clockwise, then starts the next pass with the direction flipped,
 * until disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Spin : MonoBehaviour
{
    public AnimationCurve Curve;
    public Image Spinner;

    private void OnEnable()
    {
        // Started by name so that the name-based StopCoroutine in OnDisable can stop it.
        StartCoroutine("Fill", true);
    }

    private void OnDisable()
    {
        StopCoroutine("Fill");
    }

    private IEnumerator Fill(bool clockwise)
    {
        Spinner.fillClockwise = clockwise;
        // The counter advances by frame time, so one pass lasts about one second.
        for (float i = 0; i <= 1; i += Time.deltaTime)
        {
            if (clockwise)
            {
                Spinner.fillAmount = Curve.Evaluate(i);
            }
            else
            {
                Spinner.fillAmount = Curve.Evaluate(1 - i);
            }

            yield return new WaitForEndOfFrame();
        }
        StartCoroutine("Fill", !clockwise);
    }
}
