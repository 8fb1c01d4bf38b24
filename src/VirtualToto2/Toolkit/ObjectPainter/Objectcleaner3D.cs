/*
 * Removes painted objects while this object is touched. A touch on its own detector starts
 * HandleCleaning, which schedules itself again through Invoke until a release anywhere cancels it.
 * Each pass sweeps a capsule downward from this object. The first hit carrying a PaintingObject is
 * returned to the pool and dropped from the PaintingObjectManager list.
 */
using UnityEngine; 

[RequireComponent (typeof (UnityInputDetectorBehaviour))] 
public class Objectcleaner3D : DispatchingMonoBehaviour
{
    private UnityInputDetectorBehaviour input;
    private PaintingObjectManager manager;
    public float cleaningWidth = 0.01f;
    public float cleaningDepth = 1f;
    public float cleaningDelay = 1f;

    RaycastHit emptyHit = new RaycastHit();

    void Start()
    {
        manager = UnityObjectHelper.FindObjectByType<PaintingObjectManager>();
        input = GetComponent<UnityInputDetectorBehaviour>();
        input.OnTouch += OnTouch;
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
    }

    void OnDestroy()
    {
        // Unsubscribes from the static event so it stops calling this destroyed object.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        HandleCleaning();
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        CancelInvoke("HandleCleaning");
    }

    void HandleCleaning()
    {
        RaycastHit hitInfo = RayCastOnObject();
        // A default RaycastHit marks "no hit", so at most one object is removed per pass.
        if (!hitInfo.Equals(emptyHit))
        {
            PaintingObject obj = hitInfo.transform.GetComponent<PaintingObject>();
            ObjectPoolManager.Unspawn(obj.gameObject);
            manager.RemoveFromList(obj);
        }

        // With cleaningDelay 1 the pass repeats every 0.1 seconds; with 2, every 0.2 seconds.
        Invoke("HandleCleaning", 0.1f * cleaningDelay);
    }

    RaycastHit RayCastOnObject()
    {
        // The capsule lies along world Z and is centred on this object: cleaningDepth 1 puts its
        // ends 0.5 either side. It has radius cleaningWidth and is cast 10 units along
        // -transform.up.
        Vector3 headPos = Vector3Helper.ModifyZ(transform.position, transform.position.z + 0.5f * cleaningDepth);
        Vector3 tailPos = Vector3Helper.ModifyZ(transform.position, transform.position.z - 0.5f * cleaningDepth);
        float r = cleaningWidth;

        RaycastHit[] hitInfos = Physics.CapsuleCastAll(headPos, tailPos, r, transform.up * -1, 10f);
        foreach (RaycastHit hitInfo in hitInfos)
        {
            if (hitInfo.transform.GetComponent<PaintingObject>())
            {
                return hitInfo;
            }
        }

        return emptyHit;
    }
}
