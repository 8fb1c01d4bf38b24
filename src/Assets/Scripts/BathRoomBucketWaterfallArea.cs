using UnityEngine;

/// <summary>
/// Marks the floor area under the bucket's waterfall. Its collider and NavMeshObstacle start
/// disabled and are switched on and off by the bucket. IsIn tests only the x and z of a position,
/// casting down from height 100 against this collider alone.
/// </summary>
public class BathRoomBucketWaterfallArea : MonoBehaviour
{
    private NavMeshObstacle meshObstacle;

    // Use this for initialization
    void Awake()
    {
        meshObstacle = gameObject.GetComponent<NavMeshObstacle>();
        meshObstacle.enabled = false;
        collider.enabled = false;
    }

    public bool IsIn(Vector3 position)
    {
        position.y = 100;
        Ray ray = new Ray(position, -Vector3.up);
        RaycastHit hit;
        if (collider.Raycast(ray, out hit, float.PositiveInfinity))
        {
            return true;
        }
        return false;
    }

    public void EnableMeshObstacle(bool enable)
    {
        meshObstacle.enabled = enable;
    }

    public void EnableCollider(bool enable)
    {
        collider.enabled = enable;
    }
}
