/*
 * Gives an object a springy wobble when its movement reverses direction. Every fixed update it
 * compares the position change with the previous step, and when any axis flips sign it stops
 * running iTween animations, resets the scale and plays a punch-scale effect. The effect's
 * strength follows the movement speed, capped at maxPower. A 0.5 second cooldown keeps the effect
 * from firing again too soon.
 */
using System;
using UniRx;
using UnityEngine;

public class SpringiTween : MonoBehaviour
{

    float xPow, yPow, zPow;
    public float maxPower = 1f;
    public float yPower = 1f;
    public float time = 1f;

    Vector3 beforePos = Vector3.zero, beforeAcc = Vector3.zero, currentAcc = Vector3.zero;

    public void Start()
    {
        beforePos = this.transform.position;

        // A local flag captured by the subscription, acting as the cooldown lock between triggers.
        bool isTrigger = false;
        Observable.EveryFixedUpdate().Subscribe(_ =>
        {
            // Previous position minus current position, scaled by 10: moving +0.05 on x in one
            // step gives -0.5.
            currentAcc = (beforePos - this.transform.position) * 10;

            // True when any axis changes sign between steps: a step of -0.5 on x followed by +2.0
            // fires. Strict comparisons mean a zero component never counts as a reversal.
            if (beforeAcc.x > 0f && currentAcc.x < 0f || beforeAcc.x < 0f && currentAcc.x > 0f ||
            beforeAcc.y > 0f && currentAcc.y < 0f || beforeAcc.y < 0f && currentAcc.y > 0f ||
            beforeAcc.z > 0f && currentAcc.z < 0f || beforeAcc.z < 0f && currentAcc.z > 0f)
            {

                if (isTrigger == false)
                {
                    isTrigger = true;

                    print("Test");

                    iTween.Stop(this.gameObject);
                    // Resets to the base scale before punching, so interrupted punches do not
                    // accumulate scale drift.
                    transform.localScale = new Vector3(0.26f, 0.26f, 0.26f);

                    xPow = Mathf.Abs(currentAcc.x);
                    yPow = Mathf.Abs(currentAcc.y);
                    zPow = Mathf.Abs(currentAcc.z);

                    // Clamps each strength: with maxPower 1, a measured 2.0 becomes 1.
                    if (xPow > maxPower)
                    {
                        xPow = maxPower;
                    }
                    if (yPow > maxPower)
                    {
                        yPow = maxPower;
                    }
                    if (zPow > maxPower)
                    {
                        zPow = maxPower;
                    }

                    // Only x and z follow the measured motion; y always uses the fixed yPower.
                    iTween.PunchScale(this.gameObject, iTween.Hash("x", xPow, "y", yPower, "z", zPow, "time", time));

                    Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(x =>
                    {
                        isTrigger = false;
                    });
                }
            }

            // Store this step's values so the next fixed update compares against them.
            beforeAcc = currentAcc;
            beforePos = this.transform.position;
        }).AddTo(this);
    }




}
