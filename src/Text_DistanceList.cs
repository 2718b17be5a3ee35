/*
 * Builds a scale of 100 distance labels spawned from the "PoolManager_Block" pool as children of
 * this object. Reset returns them to the pool. Calling SetDistance twice without a Reset between
 * the calls stacks a second set of labels.
 */
using UnityEngine;
using PathologicalGames;


public class Text_DistanceList : MonoBehaviour
{

    public void SetDistance()
    {
        for (int i = 1; i <= 100; i++)
        {
            Transform PoolObj = PoolManager.Pools["PoolManager_Block"].Spawn("Text_Distance");
            PoolObj.SetParent(transform);
            PoolObj.localScale = new Vector3(1f, 1f, 1f);
            // Labels are placed 5 units apart: for i = 3 the label sits at y 14.5 and reads "30",
            // and the last one (i = 100) sits at y 499.5 and reads "1000".
            PoolObj.localPosition = new Vector3(-0.288f, ((i * 5) - 0.5f), 0f);
            PoolObj.GetComponent<Text_Distance>().distanceText.Text = ((i * 5) * 2).ToString();
        }
    }

    public void Reset()
    {
        // Iterating from the last child keeps the remaining indices valid if despawning detaches a
        // child.
        for (int n = transform.childCount - 1; n >= 0; n--)
        {
            Transform PoolObj = transform.GetChild(n);
            // Only pool-spawned children are despawned; any other children stay in place.
            if (PoolManager.Pools["PoolManager_Block"].IsSpawned(PoolObj))
            {
                PoolManager.Pools["PoolManager_Block"].Despawn(PoolObj);
            }
        }
    }

}
