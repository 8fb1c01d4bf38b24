/*
 * When its input detector reports a touch release, the cup raises OnCupTouched with itself. It can
 * also hold a pet and reparents that pet under its own transform.
 */
using UnityEngine;

public class PlayRoomMemoryCup : MonoBehaviour
{
    public delegate void PlayRoomMemoryCupHandler(PlayRoomMemoryCup cup);
    public event PlayRoomMemoryCupHandler OnCupTouched;

    [SerializeField]
    private UnityInputDetectorBehaviour inputDetector;

    private Pet pet;

    void Start()
    {
        inputDetector.OnTouchRelease += OnTouchRelease;
    }

    void OnTouchRelease(UnityInputDetectorTouch touch)
    {
        if (OnCupTouched != null)
        {
            OnCupTouched(this);
        }
    }

    /// <summary>
    /// Passing null clears the reference and leaves the previous pet's parent as it was.
    /// </summary>
    public void AttachPet(Pet pet)
    {
        this.pet = pet;
        if (this.pet != null)
        {
            this.pet.transform.parent = transform;
        }
    }

    public Pet GetPet()
    {
        return pet;
    }

    public bool HasPet()
    {
        bool hasPet = pet != null;
        return hasPet;
    }
}
