using UnityEngine;

// The EffectPlayers under this object, played in turn so that an effect can play again while the last one still runs.
public class EffectPlayerPool : MonoBehaviour {
	private EffectPlayer[] effects;
	private int nextEffect;

	private void Awake(){
		effects = GetComponentsInChildren<EffectPlayer>();
	}

	public void PlayEffect(Vector3 position, float delay = 0f){
		effects[nextEffect].Play(position, delay);
		nextEffect = (nextEffect + 1) % effects.Length;
	}
}
