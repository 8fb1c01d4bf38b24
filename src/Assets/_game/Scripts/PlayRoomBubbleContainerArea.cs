/*
 * Picks random world-space points inside a box collider's X/Y extent at local Z zero, and toggles
 * a collider. Awake caches the half-size, so GetRandomPositionInArea needs Awake to have run.
 */
using UnityEngine;

public class PlayRoomBubbleContainerArea : MonoBehaviour
{
    [SerializeField]
    private BoxCollider areaCollider;

    private Vector2 range;

    void Awake()
    {
        range = CalculateRange();
    }

    /// <summary>
    /// Half the box size gives the offsets around the object's origin: a size of (4, 2, z) gives a
    /// range of (2, 1), so points fall in [-2, 2] by [-1, 1].
    /// </summary>
    Vector2 CalculateRange()
    {
        Vector3 size = areaCollider.size;
        float rangeX = size.x / 2f;
        float rangeY = size.y / 2f;
        Vector2 range = new Vector2(rangeX, rangeY);
        return range;
    }

    public Vector3 GetRandomPositionInArea()
    {
        float randomX = Random.Range(-range.x, range.x);
        float randomY = Random.Range(-range.y, range.y);
        Vector3 localPosition = new Vector3(randomX, randomY, 0);
        Vector3 worldPosition = transform.TransformPoint(localPosition);
        return worldPosition;
    }

    public void EnableAreaCollider()
    {
        ToggleAreaCollider(true);
    }

    public void DisableAreaCollider()
    {
        ToggleAreaCollider(false);
    }

    void ToggleAreaCollider(bool isEnabled)
    {
        collider.enabled = isEnabled;
    }
}
