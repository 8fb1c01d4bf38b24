/*
 * Drives a clip that carries one ingredient in along a LeanTween path and holds it for the player.
 * ComeIn resets the ingredient, snaps the clip to the path start, shows it and starts a two-second
 * move. Update raises OnHitStopCollider once when the clip passes the stop marker on z. A listener
 * is then expected to call StopMove, which pauses the tween, plays a shake and enables the
 * ingredient collider after a delay. MoveOut resumes the paused tween, and the ingredient's touch,
 * return and created events open or close the clip.
 */
using UnityEngine;

public class FoodRoomSandwichClip : MonoBehaviour
{
	public delegate void SandwichClipEventHandler();
	public event SandwichClipEventHandler OnHitStopCollider;

	[SerializeField]
	private LeanTweenPath clipPath;

	[SerializeField]
	private Transform stopPos;

	[SerializeField]
	private Transform clipModel;

	/// <summary>
	/// First Animation found among the children; every open, close and shake cross-fade plays on
	/// it.
	/// </summary>
	private Animation animation;
	private FoodRoomIngredient ingredient;

	/// <summary>
	/// Set only by StopMove; MoveOut resumes the tween only while this is true.
	/// </summary>
	private bool isPaused;
	/// <summary>
	/// Cleared by ComeIn, so OnHitStopCollider fires at most once per entry.
	/// </summary>
	private bool hasStopped;

	// Use this for initialization
	void Start ()
	{
		animation = GetComponentInChildren<Animation>();
		ingredient = GetComponentInChildren<FoodRoomIngredient>();
		ingredient.OnIngredientTouched += OnIngredientTaken;
		ingredient.OnIngredientReturn += OnIngredientReturn;
		ingredient.OnIngredientCreated += OnIngredientCreated;
		// Renderers stay hidden until ComeIn shows the clip.
		Toggle(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (hasStopped == false)
		{
			// The event fires only if the path carries the clip toward smaller z than stopPos.
			if (transform.position.z < stopPos.position.z)
			{
				if (OnHitStopCollider != null)
				{
					OnHitStopCollider();
				}

				hasStopped = true;
			}
		}
	}

	public void SetMaterial(Material newMaterial)
	{
		MeshRenderer[] renderers = clipModel.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer renderer in renderers)
		{
			renderer.material = newMaterial;
		}
	}

	public void ComeIn()
	{
		ingredient.Reset();
		// The collider stays off until OnClipInPlace, so the ingredient can't be grabbed while the
		// clip moves.
		ingredient.DisableCollider();
		Close();

		isPaused = false;
		// The clip is moved to the first path point before it becomes visible, so it never shows
		// at its previous spot.
		transform.position = clipPath.vec3[0];
		Toggle(true);			
		hasStopped = false;			
		LeanTweenParams param = new LeanTweenParams();
		param.orientToPath = false;
		LeanTween.move(gameObject, clipPath.vec3, 2.0f, param.ToHash());
	}

	public void StopMove()
	{
		LeanTween.pause(gameObject);
		isPaused = true;

		animation.CrossFade("clipShakeToStop");
		// The delay is forty frames at the current frame time; at 0.02 s per frame that is 0.8 s.
		Invoke("OnClipInPlace", 40 * Time.deltaTime);
	}

	void OnClipInPlace()
	{
		ingredient.EnableCollider();
	}

	public void MoveOut()
	{
		if (isPaused == true)
		{
			// If Reset already cancelled the tween, nothing resumes and isPaused stays true.
			if (LeanTween.isTweening(gameObject) == true)
			{
				LeanTween.resume(gameObject);
				isPaused = false;
			}
		}
	}

	private void OnIngredientTaken(FoodRoomIngredient ingredient)
	{
		Open();
	}

	private void OnIngredientReturn(FoodRoomIngredient ingredient)
	{
		Close();

		RoomActivityController.GetController().GetSoundManager().PlayOneShot("foodbacktodock");
	}

	private void OnIngredientCreated(FoodRoomIngredient newIngredient)
	{
		Close();
		// Later touch, return and created events come from the new ingredient.
		ingredient = newIngredient;
		ingredient.OnIngredientTouched += OnIngredientTaken;
		ingredient.OnIngredientReturn += OnIngredientReturn;
		ingredient.OnIngredientCreated += OnIngredientCreated;
	}

	private void Open()
	{
		animation.CrossFade("clipopen");
	}

	private void Close()
	{
		animation.CrossFade("clipclose");
	}

	public void Reset()
	{
		// Stops any path tween, then closes and hides the clip.
		LeanTween.cancel(gameObject);
		Close();
		Toggle(false);
	}

	private void Toggle(bool enabled)
	{
		Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers)
		{
			r.enabled = enabled;
		}		
	}
}
