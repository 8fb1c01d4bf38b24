using UnityEngine;

// The shampoo bubble an Objectpainter3D paints on Toto (PaintingObjectManager.bubblePrefab).
// Some bubbles can not be cleaned: their collider stays off, so the brush never hits them.
public class PaintingBubble : PaintingObject
{
    public override void OnCreateObject()
    {
        cleanTimes = 1;
        Objectpainter3D painter = transform.parent.GetComponent<Objectpainter3D>();
        collider.enabled = Random.value >= painter.probabilityOfBubbleCanNotBeCleaned;
    }

    public override void OnDestroyObject()
    {
        ObjectPoolManager.Unspawn(gameObject);
    }
}
