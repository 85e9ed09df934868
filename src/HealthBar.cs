/*
 * Shows a health ratio by scaling the filling on x: the input is clamped to 0..1, then capped at
 * 0.97.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {


    public Transform filling;

    public void SetRatio(float value)
    {
        float ratio = Mathf.Clamp01(value);
        filling.localScale = new Vector3(Mathf.Clamp(ratio , 0f,0.97f), 1,0.78f);
    }

}
