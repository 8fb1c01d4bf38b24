/*
 * Hub for one pet: it holds its managers, attach points, renderers, animator and NavMeshAgent, and
 * exposes them through properties and pass-through calls. Initialize builds the AnimationManager
 * and BlendShapeManager, initializes sound and mood, and fetches the PetStateMachine, so those
 * three properties stay null until it runs. Each LateUpdate forwards to the head controller and
 * then the effect manager.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Pet : MonoBehaviour {
  [SerializeField]
  private PetMoodManager moodManager;
  [SerializeField]
  private NavMeshAgent navMeshAgent;
  [SerializeField]
  private PetAttachPoints attachPoints;
  [SerializeField]
  private PetRendererComponents renderers;
  [SerializeField]
  private PetHeadController headController;
  [SerializeField]
  private ThinkingController thinkingController;
  [SerializeField]
  private PetEffectManager effectManager;
  [SerializeField]
  private Animator animator;
  [SerializeField]
  private SoundManager soundManager;

  /// <summary>
  /// Set only in Initialize; stays null if no PetStateMachine is on this GameObject.
  /// </summary>
  public PetStateMachine stateMachine { get; private set; }

  public AnimationManager animationManager { get; private set; }

  public BlendShapeManager blendShapeManager { get; private set; }

  public PetMoodManager MoodManager {
    get { return moodManager; }
  }

  public PetEffectManager EffectManager {
    get { return effectManager; }
  }

  public PetHeadController HeadController {
    get { return headController; }
  }

  public ThinkingController ThinkingController {
    get { return thinkingController; }
  }

  public SoundManager SoundManager {
    get { return soundManager; }
  }

  public void Initialize() {
    animationManager = new AnimationManager(animator);
    blendShapeManager = new BlendShapeManager(gameObject);
    soundManager.Initialize();
    moodManager.Initialize();
    stateMachine = GetComponent<PetStateMachine>();
  }

  private void Start() {
  }

  private void LateUpdate() {
    headController.OnLateUpdate();
    effectManager.OnLateUpdate();
  }

  public NavMeshAgent GetNavMeshAgent() {
    return navMeshAgent;
  }

  public void EnableNavMeshAgent() {
    ToggleNavMeshAgent(true);
  }

  public void DisableNavMeshAgent() {
    ToggleNavMeshAgent(false);
  }

  public bool IsNavMeshAgentEnabled() {
    return navMeshAgent.enabled;
  }

  private void ToggleNavMeshAgent(bool isEnabled) {
    navMeshAgent.enabled = isEnabled;
  }

  public bool Attach(Transform obj, PetAttachPointType targetPoint,
      Vector3 localOffset = new Vector3(), Quaternion? localRotation = null) {
    // A nullable parameter lets the default mean identity, since default(Quaternion) is all zeros.
    // Returns false if the point is not registered.
    return attachPoints.Attach(obj, targetPoint, localOffset, localRotation ?? Quaternion.identity);
  }

  public Vector3 GetAttachPointPosition(PetAttachPointType targetPoint,
      bool isLocal = false) {
    return attachPoints.GetAttachPointPosition(targetPoint, isLocal);
  }

  public Quaternion GetAttachPointRotation(PetAttachPointType targetPoint,
      bool isLocal = false) {
    return attachPoints.GetAttachPointRotation(targetPoint, isLocal);
  }

  public Transform GetAttachPointTransform(PetAttachPointType type) {
    return attachPoints.GetAttachPointTransform(type);
  }

  public Renderer GetRenderer(PetRendererComponentType type) {
    return renderers.GetRenderer(type);
  }
}
