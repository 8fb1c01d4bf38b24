/*
 * Fades the _FadeFactor shader value of the pet's head and closed-eye materials between 0 and 1
 * over at most 6 s. BecomesRed and BecomesNormal set a negative countdown, and Update runs it up
 * to zero while writing the factor.
 */
using UnityEngine;

public class BathRoomPetFaceController : MonoBehaviour {
	private float fadingTime = 6f;
	private float accFadingTime = 0f;
	private bool doBecomeRed = false;

	public void BecomesRed() {
		doBecomeRed = true;
		// The countdown covers only the remaining distance, so reversing midway continues from the
		// current value. For example, at 0.25 accFadingTime becomes -4.5, and Update starts at
		// (-4.5+6)/6 = 0.25 before rising to 1.
		accFadingTime = - ( 1f - BathRoomMain.Instance().pet.GetRenderer(PetRendererComponentType.Head).sharedMaterial.GetFloat("_FadeFactor") )* fadingTime;
	}

	public void BecomesNormal() {
		doBecomeRed = false;
		// At 0.25 the countdown is -1.5, and the inverted factor (6 - 4.5)/6 starts at 0.25 and
		// falls to 0 over 1.5 s.
		accFadingTime = - BathRoomMain.Instance().pet.GetRenderer(PetRendererComponentType.Head).sharedMaterial.GetFloat("_FadeFactor") * fadingTime;
	}

	private void Start() {
		// sharedMaterial is changed, so the value applies to every renderer that shares these
		// materials.
		BathRoomMain.Instance().pet.GetRenderer( PetRendererComponentType.Head ).sharedMaterial.SetFloat("_FadeFactor", 0);
		BathRoomMain.Instance().pet.GetRenderer( PetRendererComponentType.ClosedEye3 ).sharedMaterial.SetFloat("_FadeFactor", 0);
	}

	private void Update() {
		if(accFadingTime < 0f) {
			accFadingTime += Time.deltaTime;

			// Clamping lets the last frame write exactly 1 or 0.
			if(accFadingTime >= 0f) {
				accFadingTime = 0f;
			}
			
			float factor = accFadingTime + fadingTime;
			if( ! doBecomeRed) {
				factor = fadingTime - factor;
			}
			factor /= fadingTime;

			BathRoomMain.Instance().pet.GetRenderer( PetRendererComponentType.Head ).sharedMaterial.SetFloat("_FadeFactor", factor);
			BathRoomMain.Instance().pet.GetRenderer( PetRendererComponentType.ClosedEye3 ).sharedMaterial.SetFloat("_FadeFactor", factor);
		}
	}
}
