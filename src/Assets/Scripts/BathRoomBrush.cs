/*
 * Runs a draggable brush that wipes dirt pieces (PaintingObject) off the pet. The Drag component's
 * start, drag and end events drive the brush, and touch events switch the drag plane colliders on
 * only while a finger is down. Each drag step that moves far enough over the pet raycasts from
 * cleanPoint away from the camera, wears down what it hits and nearby pieces, and returns finished
 * pieces to the pool. The brush slides in with iTween, and once it is idle for 5 seconds it plays
 * a shake animation, repeated until the next drag or Hide.
 */
using UnityEngine;

public class BathRoomBrush : MonoBehaviour
{
    public delegate void BrushingHandler();

    public event BrushingHandler onDragStart;
    public event BrushingHandler onBrushMoveOnPet;
    public event BrushingHandler onReleaseBrush;

    public Transform slideInStartPosition;
    public Transform slideInTargetPosition;
    public Transform cleanPoint;
    public LayerMask castingMask;

    /// <summary>
    /// Radius of the sphere around the hit point; other PaintingObjects inside it also lose one
    /// clean per step.
    /// </summary>
    public float cleanRadius = 0.1f;

    [SerializeField]
    private GameObject brushModel;
    /// <summary>
    /// Set after the slide-in finishes or when a drag starts, and cleared on drag end. Clean does
    /// nothing while it is false.
    /// </summary>
    private bool enable;
    /// <summary>
    /// cleanPoint position at the last processed drag step, used for the minimum-movement check.
    /// </summary>
    private Vector3 oldClearPosition;

    /// <summary>
    /// Cleared for 0.5 seconds after each brush sound.
    /// </summary>
    private bool enableBrushSound = true;

    public void SlideIn()
    {
		
        SlideToInitPosition();
    }
	
    public void MoveBrushToIdlePosition()
    {
        iTweenParams param = new iTweenParams();
        param.position = slideInTargetPosition.position;
        param.time = 0.5f;
        param.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, param.ToHash());
    }
	
    /// <summary>
    /// Destroying the iTween components stops any running slide so it cannot move the brush again
    /// after it is snapped back to the start position.
    /// </summary>
    public void Hide()
    {
        CancelShakeBrushCountDown();
		
        iTween[] tweens = gameObject.GetComponents<iTween>();
        foreach (iTween tween in tweens)
        {
            Object.Destroy(tween);
        }
		
        transform.position = slideInStartPosition.position;
    }

    void Awake()
    {
        // Without an assigned cleanPoint the brush cleans from its own position.
        if (null == cleanPoint)
        {
            cleanPoint = transform;
        }
		
        UnityInputDetectorBehaviour detector = gameObject.GetComponent<UnityInputDetectorBehaviour>();
        detector.OnTouch += OnTouch;
        // This is a static event, so it is removed in OnDestroy; the handlers on the brush's own
        // components go away with the object.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
		
        Drag drag = gameObject.GetComponent<Drag>();
        drag.OnDragStart += OnDragStart;
        drag.OnDrag += OnDrag;
        drag.OnDragEnd += OnDragEnd;
    }

    void OnDestroy()
    {
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
    }
	
    private void EnableDraggingPlaneColliders(bool enable)
    {
        foreach(Collider col in gameObject.GetComponent<Drag>().colliders) {
            col.enabled = enable;
        }
    }
	
    private void OnTouch(UnityInputDetectorTouch touch)
    {
        EnableDraggingPlaneColliders(true);
    }
	
    private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        EnableDraggingPlaneColliders(false);
    }
	
    private void OnDragStart(Drag drag)
    {
        enable = true;
        // Stops the slide-in or idle tween so it does not fight the drag for the position.
        iTween.Stop(gameObject);
		
        CancelShakeBrushCountDown();
		
        oldClearPosition = cleanPoint.position;
		
        if (onDragStart != null)
        {
            onDragStart();
        }
    }
	
    private void OnDrag(Drag drag)
    {
        // A squared distance below 0.01 means under 0.1 units moved. For example, a 0.05 move
        // gives 0.0025 and the step is skipped without updating oldClearPosition.
        if ((cleanPoint.position - oldClearPosition).sqrMagnitude < 0.01f)
        {
            // has not move too much
            return;
        }

        oldClearPosition = cleanPoint.position;
        // The cleanPoint is converted to screen space to test whether it lies over the pet.
        if (BathRoomMain.Instance().IsTargetingAtToto(Camera.main.WorldToScreenPoint(cleanPoint.position)))
        {
            if (onBrushMoveOnPet != null)
            {
                onBrushMoveOnPet();
            }
			
            Clean();
        }
    }
	
    private void OnDragEnd(Drag drag)
    {
        enable = false;
        TriggerShakeBrushCountDown();
		
        if (onReleaseBrush != null)
        {
            onReleaseBrush();
        }
    }
	
    /// <summary>
    /// Snaps the brush to the start position, then eases it to the target over 0.6 s with
    /// easeOutBack. iTween then calls SlideInComplete by name on this object.
    /// </summary>
    private void SlideToInitPosition()
    {
        transform.position = slideInStartPosition.position;
        transform.rotation = slideInStartPosition.localRotation;
		
        iTweenParams param = new iTweenParams();
        param.position = slideInTargetPosition.position;
        param.time = 0.6f;
        param.onCompleteTarget = gameObject;
        param.onComplete = "SlideInComplete";
        param.easeType = iTween.EaseType.easeOutBack;
        iTween.MoveTo(gameObject, param.ToHash());
		
        BathRoomMain.Instance().soundManager.PlayOneShot("brushappear", 1);
    }
	
    private void SlideInComplete()
    {
        enable = true;
        TriggerShakeBrushCountDown();
    }
	
    /// <summary>
    /// Only the first raycast hit decides whether anything is cleaned. A PaintingObject loses one
    /// clean and is unspawned at zero or below, while an Objectpainter3D surface only supplies the
    /// point for the area pass.
    /// </summary>
    private void Clean()
    {
        if (!enable)
        {
            return;
        }
		
        Ray castingRay = new Ray(cleanPoint.position, cleanPoint.position - Camera.main.transform.position);
        RaycastHit hit;
        if (Physics.Raycast(castingRay, out hit, float.PositiveInfinity, castingMask))
        {
            // An x of 10000 marks that nothing cleanable was hit, and the sphere pass below is
            // skipped.
            Vector3 lastPoint = new Vector3(10000, 0, 0);
            PaintingObject po = hit.collider.gameObject.GetComponent<PaintingObject>();
            if (po != null)
            {
                po.CleanTimes -= 1;
                if (po.CleanTimes <= 0)
                {
                    ObjectPoolManager.Unspawn(po.gameObject);
                    PlayBrushSound();
                }
                lastPoint = hit.point;
            }
            //处理墙上涂抹
            else
            {
                Objectpainter3D po3d = hit.collider.gameObject.GetComponent<Objectpainter3D>();
                if (po3d != null)
                {
                    lastPoint = hit.point;
                }
            }
			
            if (lastPoint.x < 10000)
            {
                // A zero-length sphere cast around the hit point gathers the other pieces within
                // cleanRadius.
                RaycastHit[] allHits = Physics.SphereCastAll(hit.point, cleanRadius, Vector3.up, 
                                                             0f, castingMask);
                if (allHits.Length > 0)
                {
                    foreach (RaycastHit allHit in allHits)
                    {
                        PaintingObject allHitPo = allHit.collider.gameObject.GetComponent<PaintingObject>();
                        // The directly hit piece is skipped so it does not lose two cleans in one
                        // step.
                        if (allHitPo != null && allHitPo != po)
                        {
                            allHitPo.CleanTimes -= 1;
                            if (allHitPo.CleanTimes <= 0)
                            {
                                ObjectPoolManager.Unspawn(allHitPo.gameObject);
                                PlayBrushSound();
                            }
                        }
                    }
                }
            }
        }
    }
	
    /// <summary>
    /// ShakeBrush re-arms this timer, so the shake repeats every 5 seconds until
    /// CancelShakeBrushCountDown runs.
    /// </summary>
    private void TriggerShakeBrushCountDown()
    {
        Invoke("ShakeBrush", 5f);
    }
	
    private void CancelShakeBrushCountDown()
    {
        CancelInvoke("ShakeBrush");
    }
	
    private void ShakeBrush()
    {
        brushModel.animation.Play();
        TriggerShakeBrushCountDown();
    }
	
    /// <summary>
    /// Several pieces removed within 0.5 seconds produce a single brush sound.
    /// </summary>
    private void PlayBrushSound()
    {
        if (enableBrushSound)
        {
            BathRoomMain.Instance().soundManager.Play("brush", 1.0f, false, 0f);
            enableBrushSound = false;
            Invoke("EnableBrushSound", 0.5f);
        }
    }
	
    private void EnableBrushSound()
    {
        enableBrushSound = true;
    }
}
