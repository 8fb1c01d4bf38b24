/*
 * Provides the pet's tickle colliders and weak point for the feather. AttachToPet mounts head and
 * body spheres on the pet and places a weak-point sphere at random inside one of them. IsInArea
 * casts a ray against these colliders, raises OnHitTickleArea and steers the animator's tickle
 * direction. While the feather is in the weak point, the weak point is unparented so it stays put
 * and the normal particle shows. On exit it returns to its saved local position, and DetachFromPet
 * puts both colliders back under this object.
 */
using UnityEngine;

public class MainRoomFeatherTickleArea : MonoBehaviour
{
	public delegate void HitTickleAreaHandler (TickleAreaType areaType);
	
	[SerializeField]
	private Pet 				pet;
	
	[SerializeField]
	private Transform			weakPointArea;
	
	[SerializeField]
	private SphereCollider 		headCollider;
	
	[SerializeField]
	private SphereCollider 		bodyCollider;
	
	[SerializeField]
	private Transform 			normalParticleTransform;
	
	[SerializeField]
	private Transform 			explodeParticleTransform;
	
	private SphereCollider 		selectedCollider;
	
	private ParticleSystem 		normalparticle;
	
	private ParticleSystem[] 	explodeParticle;

	private Vector3 			headLocalPosition;
	
	private Vector3				weakPointLocalPosition;
	
	private Task 				updateRotation;
	
	public event HitTickleAreaHandler OnHitTickleArea;
	
	void Start ()
	{
		normalparticle = normalParticleTransform.GetComponentInChildren<ParticleSystem>();
		explodeParticle = explodeParticleTransform.GetComponentsInChildren<ParticleSystem>();
		
		// Captured once so the head collider is reattached and detached at the same offset.
		headLocalPosition = headCollider.transform.localPosition;
	}
	
	public void AttachToPet ()
	{
		pet.Attach(bodyCollider.transform, PetAttachPointType.Body, Vector3.zero, new Quaternion());
		
		pet.Attach(headCollider.transform, PetAttachPointType.Head, headLocalPosition, new Quaternion());
		
		RandomlySetWeakPoint();
	}
	
	public void DetachFromPet ()
	{
		bodyCollider.transform.parent = transform;
		bodyCollider.transform.localPosition = Vector3.zero;
		headCollider.transform.parent = transform;
		headCollider.transform.localPosition = headLocalPosition;
	}
	
	public void OnPetReady ()
	{
		// Unparented so the colliders stay fixed in the world once the pet is in its tickle pose.
		bodyCollider.transform.parent = null;
		headCollider.transform.parent = null;
	}
	
	public bool IsInArea (Ray ray)
	{
		TickleAreaType areaType = TickleAreaType.TickleNone;
		bool hitTickleArea = false;
		
		// RaycastAll returns hits in no guaranteed order; a weak-point hit ends the scan, while
		// later head or body hits overwrite earlier ones.
		RaycastHit[] hitArray = Physics.RaycastAll(ray, Mathf.Infinity);
		
		foreach (RaycastHit hit in hitArray)
		{
			if (hit.transform == weakPointArea)
			{
				AdjustParticlePosition(ray, hit.point);
				areaType = TickleAreaType.WeakPoint;
				hitTickleArea = true;
				break;
			}
			
			if (hit.transform == headCollider.transform)
			{
				areaType = TickleAreaType.TickleNormal;
				hitTickleArea = true;
				UpdateTickleParameters(hit.point, true);
			}
			else if (hit.transform == bodyCollider.transform)
			{
				areaType = TickleAreaType.TickleNormal;
				UpdateTickleParameters(hit.point, false);
				hitTickleArea = true;
			}
		}
		
		// Raised on every call, with TickleNone when nothing was hit, so listeners also learn when
		// the feather has left the area.
		if (OnHitTickleArea != null)
		{
			OnHitTickleArea(areaType);
		}
		
		return hitTickleArea;
	}
	
	void UpdateTickleParameters (Vector3 ticklePoint, bool isTickleHead)
	{
		Vector2 percentage = Vector2.zero;
		
		if (isTickleHead)
		{
			percentage = getPositionPercentageInCollider(headCollider, ticklePoint);
			// Head hits map y from [-1,1] into [0,1] and body hits into [-1,0], so one
			// TickleDirectionY parameter covers both; for example, a body y of 0.5 becomes -0.25.
			percentage.y = percentage.y * 0.5f + 0.5f;
		}
		else
		{
			percentage = getPositionPercentageInCollider(bodyCollider, ticklePoint);
			percentage.y = percentage.y * 0.5f - 0.5f;
		}
		
		percentage.x = Mathf.Lerp(pet.animationManager.GetFloat("TickleDirectionX"), percentage.x, Time.time);
		percentage.y = Mathf.Lerp(pet.animationManager.GetFloat("TickleDirectionY"), percentage.y, Time.time);
		
		// The 0.3 damp time makes the animator ease toward the new direction over several frames.
		pet.animationManager.GetAnimator().SetFloat("TickleDirectionX", percentage.x, 0.3f, Time.deltaTime);
		pet.animationManager.GetAnimator().SetFloat("TickleDirectionY", percentage.y, 0.3f, Time.deltaTime);
	}
	
	Vector2 getPositionPercentageInCollider (Collider collider, Vector3 position)
	{
		Vector2 percentage = Vector2.zero;
		
		Bounds bound = collider.bounds;
		
		Vector3 localPosition = position - collider.transform.position;
		
		// Offsets are divided by 30% of the bounds size and clamped to [-1,1]; for example, a
		// size.y of 2 gives a divisor of 0.6, so a point 0.3 above the centre yields 0.5.
		percentage.x = localPosition.x / (bound.size.x * 0.3f);
		percentage.y = localPosition.y / (bound.size.y * 0.3f);
		
		percentage.x = Mathf.Clamp(percentage.x, -1f, 1f);
		percentage.y = Mathf.Clamp(percentage.y, -1f, 1f);
		
		return percentage;
	}
	
	bool IsInColliderLeft (Collider collider, Vector3 hitPoint)
	{
		return (hitPoint.x < collider.transform.position.x);
	}
	
	public void RandomlySetWeakPoint ()
	{
		SphereCollider weakCollider = weakPointArea.GetComponent<SphereCollider>();
		
		// Head and body are each picked with even odds.
		float select = Random.Range(0f, 1f);
		
		if (select < 0.5f)
		{
			selectedCollider = headCollider;
		}
		else
		{
			selectedCollider = bodyCollider;
		}
		
		weakPointArea.parent = selectedCollider.transform;
		
		weakPointArea.localRotation = Quaternion.identity;
		
		Vector3 position = Random.insideUnitSphere;
		// Scaling the unit-sphere point by the radius difference keeps the weak point's centre
		// within that distance of the selected collider's centre; for example, radii 0.5 and 0.1
		// allow an offset of up to 0.4.
		position *= selectedCollider.radius - weakCollider.radius;
		
		weakPointArea.localPosition = position;
		
		// Saved so OnExitWeakPoint can put the weak point back where it was rolled.
		weakPointLocalPosition = weakPointArea.localPosition;
	}
	
	public void OnEnterWeakPoint ()
	{
		// Detached so the weak point stays in place in the world while the feather is in it.
		weakPointArea.parent = null;
		ToggleParticle(true);
	}
	
	public void OnExitWeakPoint ()
	{
		weakPointArea.parent = selectedCollider.transform;
		weakPointArea.localPosition = weakPointLocalPosition;
		ToggleParticle(false);
	}
	
	public void PlayExplodeParticle ()
	{
		OnExitWeakPoint();
		
		// The explosion plays at the normal particle's current position.
		explodeParticleTransform.transform.position = normalParticleTransform.transform.position;
		
		foreach (ParticleSystem p in explodeParticle)
		{
			p.Play();
		}
	}
	
	void ToggleParticle (bool enabled)
	{
		// Disabling the renderer also hides particles already emitted, which Stop alone leaves
		// alive.
		normalparticle.renderer.enabled = enabled;
		
		if (enabled)
		{
			normalparticle.Play();
		}
		else
		{
			normalparticle.Stop();
		}
	}
	
	void AdjustParticlePosition (Ray ray, Vector3 hitPoint)
	{
	}
}
