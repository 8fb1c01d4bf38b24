/*
 * Briefly turns this object's collider off and on again. Roughly every 0.5 seconds it disables the
 * collider, keeps it off for two Update calls, then re-enables it and restarts the timer. The
 * first wait is random between 0 and 0.5 seconds, so instances do not all refresh on the same
 * frame.
 */
using UnityEngine;

public class ColliderRefreshTool : MonoBehaviour
{
    float refreshTime = 0.5f;
    int enableInterval = 2;
    float countDown;
    int enableDelay;

    void Start()
    {
        countDown = Random.Range(0, refreshTime);
    }

    void Update()
    {
        if (this.collider != null)
        {
            RefreshCollider();
        }
    }

    void RefreshCollider()
    {
        if (enableDelay < 0)
        {
            enableDelay++;
            if (enableDelay >= 0)
            {
                this.collider.enabled = true;
                countDown = refreshTime;
            }
        }
        if (countDown > 0)
        {
            countDown -= Time.deltaTime;
            if (countDown <= 0 && this.collider.enabled)
            {
                this.collider.enabled = false;
                // With enableInterval 2, enableDelay goes from -2 to -1 to 0 over the next two
                // frames, and reaching 0 re-enables the collider.
                enableDelay = -enableInterval;
            }
        }
    }
}
