/*
 * Spawns pooled PaintingObjects on this object's surface while the user paints. Without
 * overridePainter, any touch anywhere starts painting. With it, only a touch on the
 * overridePainter's detector or on this object's own detector does. A release anywhere stops
 * painting. While painting, LateUpdate casts a ray each frame and places one object at the hit
 * point if the ray first hits this gameObject.
 */
using UnityEngine; 

[RequireComponent (typeof (UnityInputDetectorBehaviour))] 
public class Objectpainter3D : MonoBehaviour
{
	public PaintingObject paintingObject;

	//camera to draw the 3D ray (Usually the main camera)
	public Camera usedCamera;

	//can also be used and works better with one finger painting 
	public Transform overridePainter;

	//used physics layers defined in the editor inspector 
	public LayerMask usedRaycastMasks;
		
	private bool isDrawing = false;
	private UnityInputDetectorBehaviour input;
    private PaintingObjectManager manager;
    public float probabilityOfBubbleCanNotBeCleaned = 0.1f;

	RaycastHit emptyHit=new RaycastHit();

    public void BurstAt(Vector3 pos, float radius, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each axis gets its own offset in [-radius, radius], so the points fill a cube rather
            // than a sphere; radius 0.5 gives a cube 1 unit wide.
            Vector3 targetPos = pos + new Vector3(Random.Range(-radius, radius), Random.Range(-radius, radius), Random.Range(-radius, radius));
            DrawObject(targetPos);
        }
    }

	void Start() 
	{
        manager = UnityObjectHelper.FindObjectByType<PaintingObjectManager>();
		input = GetComponent<UnityInputDetectorBehaviour>();
		input.OnTouch += OnTouch;

		UnityInputDetectorBehaviour.OnTouchAnywhere += OnTouchAnywhere;
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;

		// The input field is overwritten here, but this object's own OnTouch subscription stays in
		// place.
		if(overridePainter)
		{
			input = overridePainter.GetComponent<UnityInputDetectorBehaviour>();
			input.OnTouch+=OnTouch;
		}
	}

	void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchAnywhere -= OnTouchAnywhere;
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
	}
	
	void LateUpdate() 
	{			
		if (isDrawing)
		{
			HandleDrawing();
		}
	}

	void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		if(!overridePainter)
			isDrawing=true;
	}

    void OnTouch(UnityInputDetectorTouch touch)
    {
        if (overridePainter)
            isDrawing = true;
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        isDrawing = false;
    }

	void HandleDrawing()
	{
		RaycastHit hitInfo = RayCastOnObject();
		if(!hitInfo.Equals(emptyHit))
			DrawObject(hitInfo.point);
	}
	
	RaycastHit RayCastOnObject()
	{
		// The direction comes from the camera through the screen point, but the ray starts at
		// RayOrigin. With overridePainter it therefore runs from the painter's position onward
		// along the camera's line of sight through it.
		Ray cameraRay = usedCamera.ScreenPointToRay(PaintingScreenPosition());
		Vector3 origin = RayOrigin();
		Vector3 direction = cameraRay.direction;
		
		Ray ray= new Ray (origin, direction);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit,float.PositiveInfinity,usedRaycastMasks))	
		{
			// A hit on any other collider in usedRaycastMasks blocks the ray and counts as no hit.
			if(hit.transform.gameObject==this.gameObject)
			{
				return hit;
			}
		}
		
		return emptyHit;
	}

	Vector3 PaintingScreenPosition()
	{
		// Outside the editor with no touches, this stays (0,0,0), the bottom-left corner of the
		// screen.
		Vector3 point = Vector3.zero;
		
		if (Application.isEditor)
		{
			point = Input.mousePosition;
		}
		else if (Input.touchCount > 0)
		{	
			point = Input.GetTouch(0).position;	
		}
		
		return overridePainter? usedCamera.WorldToScreenPoint(overridePainter.position):point;
	}
	
	Vector3 RayOrigin()
	{
		return overridePainter? overridePainter.position:usedCamera.transform.position;
	}

	void DrawObject(Vector3 position)
	{
        GameObject go = manager.Spawn();
        PaintingObject obj = go.GetComponent<PaintingObject>();
        obj.transform.position = position;
        // The position is set first, and assigning Transform.parent keeps world position, so the
        // object stays at the hit point under this transform.
        obj.transform.parent = transform;
        obj.OnCreateObject();
        // AddToList may unspawn the oldest object once the limit is reached.
        manager.AddToList(obj);
	}
}
