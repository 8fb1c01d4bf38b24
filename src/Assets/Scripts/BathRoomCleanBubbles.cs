using UnityEngine;

/// <summary>
/// Returns to the pool each PaintingObject that enters this trigger, while cleaning is enabled by
/// EnableCleaning. Awake forces the collider to be a trigger.
/// </summary>
public class BathRoomCleanBubbles : MonoBehaviour
{
    private bool enable = true;
	
    public void EnableCleaning(bool isEnable)
    {
        enable = isEnable;
    }
	
    void Awake()
    {
        collider.isTrigger = true;
    }
	
    void OnTriggerEnter(Collider col)
    {
        if (!enable)
        {
            return;
        }

        PaintingObject po = col.gameObject.GetComponent<PaintingObject>();
        if (po != null)
        {
            ObjectPoolManager.Unspawn(po.gameObject);
        }
    }
}
