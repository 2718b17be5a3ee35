/*
 * Fills a UI Image by the given amount; Unity clamps fillAmount to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeBar : MonoBehaviour {
    public Image Gauge;

    public void SetGauge(float g) {
        Gauge.fillAmount = g;
    }
}
