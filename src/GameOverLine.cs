/*
 * Watches boxes crossing a trigger line. A Block box raises IsOver, an AddBall box is removed and
 * turned into a new ball, and any other box runs its Check.
 */
using System.Collections.Generic;
using cTween;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class GameOverLine : MonoBehaviour
{
    public bool IsOver;

    void OnEnable()
    {
        IsOver = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects whose name contains Box_ count; all others pass through.
        if (other.gameObject.name.IndexOf("Box_") > -1)
        {
            var box = other.gameObject.GetComponent<Box>();

            if (box.CurrentType == Box.Type.Block)
            {
                IsOver = true;
            }
            else if (box.CurrentType == Box.Type.AddBall)
            {
                box.Remove();
                GamePlay.Instance.gamePlayManager.MakeBall();
            }
            else
            {
                box.Check();
            }
        }
    }
}
