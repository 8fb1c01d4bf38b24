using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Food room ingredient manager.
/// 
/// </summary>
public class FoodRoomIngredientManager : MonoBehaviour
{
    /// <summary>
    /// Ingredient manager event handler.
    /// 
    /// 
    /// Activity events
    /// 
    /// 
    /// On Ingredient Eaten
    /// On Ingredient Drag
    /// On Ingredient Released
    /// On Ingredient Put
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    public delegate void IngredientManagerEventHandler(FoodRoomIngredient ingredient);

    public event IngredientManagerEventHandler OnIngredientEaten;

    public event IngredientManagerEventHandler OnIngredientDrag;

    public event IngredientManagerEventHandler OnIngredientReleased;

    public event IngredientManagerEventHandler OnIngredientPut;

    /// <summary>
    /// The clips.
    /// 
    /// 
    /// ingredients on sausages
    /// 
    /// </summary>
    [SerializeField]
    private List<FoodRoomSandwichClip> clips;

    /// <summary>
    /// The clip matericals.
    /// 
    /// 
    /// sausages colors
    /// 
    /// </summary>
    [SerializeField]
    private List<Material> clipMatericals;

    /// <summary>
    /// The rope.
    /// 
    /// 
    ///  sausage's rope
    /// 
    /// </summary>
    [SerializeField]
    private FoodRoomRope rope;

    /// <summary>
    /// The pet.
    /// 
    /// </summary>
    private Pet pet;

    /// <summary>
    /// The move in queue.
    /// 
    /// </summary>
    private Queue<FoodRoomSandwichClip> moveInQueue = new Queue<FoodRoomSandwichClip>();

    /// <summary>
    /// The dragged ingredients.
    /// 
    /// 
    /// ingredients dragged by user
    /// 
    /// </summary>
    [SerializeField]
    private List<FoodRoomIngredient> draggedIngredients = new List<FoodRoomIngredient>();

    private void Start()
    {
        // The clip list is rebuilt from children, and the serialized list is replaced.
        clips = new List<FoodRoomSandwichClip>(GetComponentsInChildren<FoodRoomSandwichClip>());

        FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
        foreach(FoodRoomIngredient ingredient in ingredients)
        {
            // Handles only the ingredients present at Start. Clones are wired in
            // OnNewIngredientCreated.
            ingredient.OnIngredientEaten += OnEaten;
            ingredient.OnIngredientTouched += OnStartDrag;
            ingredient.OnIngredientReleased += OnStopDrag;
            ingredient.OnIngredientPut += OnPutOnSandwich;

            ingredient.OnIngredientCreated += OnNewIngredientCreated;
            ingredient.OnIngredientReturn += HandleOnIngredientReturn;
        }
    }

    /// <summary>
    /// Handles the on ingredient return.
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    private void HandleOnIngredientReturn(FoodRoomIngredient ingredient)
    {
        if(draggedIngredients.Contains(ingredient))
        {
            draggedIngredients.Remove(ingredient);
        }
    }

    /// <summary>
    /// Sets the pet.
    /// 
    /// </summary>
    /// <param name="pet">Pet.</param>
    public void SetPet(Pet pet)
    {
        this.pet = pet;

        FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
        foreach(FoodRoomIngredient ingredient in ingredients)
        {
            ingredient.SetPet(pet);
        }
    }

    /// <summary>
    /// Starts the move in clips.
    /// 
    /// 
    /// sausages are moved in when activity started
    /// 
    /// </summary>
    public void StartMoveInClips()
    {
        // set move in order
        GenerateNewClipQueue();

        StartCoroutine(MoveInClips());

        rope.StartMove();

        draggedIngredients.Clear();
    }

    /// <summary>
    /// Generates the new clip queue.
    /// 
    /// </summary>
    private void GenerateNewClipQueue()
    {
        // Shuffles the clips into a random move-in order and empties clips. MoveInClips adds them
        // back one by one.
        moveInQueue.Clear();

        int materialIndex = 0;
        while(clips.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, clips.Count);
            FoodRoomSandwichClip curClip = clips[index];

            moveInQueue.Enqueue(curClip);

            // Materials are assigned in a cycle. For example, 5 clips with 3 materials get 0, 1,
            // 2, 0, 1. clipMatericals must not be empty.
            Material material = clipMatericals[materialIndex];
            curClip.SetMaterial(material);
            materialIndex++;
            if(materialIndex >= clipMatericals.Count)
            {
                materialIndex = 0;
            }

            clips.RemoveAt(index);
        }

        // after first create, event occured
        moveInQueue.Peek().OnHitStopCollider += StopAllClips;
    }

    /// <summary>
    /// Stops all clips.
    /// 
    /// </summary>
    private void StopAllClips()
    {
        // Stops only the clips already moved back into clips by MoveInClips.
        foreach(FoodRoomSandwichClip clip in clips)
        {
            clip.StopMove();
            clip.OnHitStopCollider -= StopAllClips;
        }

        rope.StopMove();
    }

    /// <summary>
    /// Moves the out clips.
    /// 
    /// </summary>
    public void MoveOutClips()
    {
        foreach(FoodRoomSandwichClip clip in clips)
        {
            clip.OnHitStopCollider -= StopAllClips;
            clip.MoveOut();
        }

        rope.StartMove();

        // The rope scrolls for 1.5 s while the clips move out.
        Invoke("StopRope", 1.5f);
    }

    /// <summary>
    /// Stops the rope.
    /// 
    /// </summary>
    private void StopRope()
    {
        rope.StopMove();
    }

    /// <summary>
    /// Moves the in clips.
    /// 
    /// </summary>
    /// <returns>The in clips.</returns>
    private IEnumerator MoveInClips()
    {
        while(moveInQueue.Count > 0)
        {
            FoodRoomSandwichClip curClip = moveInQueue.Dequeue();
            curClip.ComeIn();
            clips.Add(curClip);

            // Clips enter 0.2 s apart, so clips refills over time rather than all at once.
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Resets all clips.
    /// 
    /// </summary>
    public void ResetAllClips()
    {
        foreach(FoodRoomSandwichClip clip in clips)
        {
            clip.Reset();
        }
    }

    /// <summary>
    /// Raises the eaten event.
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    private void OnEaten(FoodRoomIngredient ingredient)
    {
        // The eaten ingredient is moved under this manager for its last 0.3 s, until it destroys
        // itself.
        ingredient.transform.parent = transform;

        if(draggedIngredients.Contains(ingredient))
        {
            draggedIngredients.Remove(ingredient);
        }

        if(OnIngredientEaten != null)
        {
            OnIngredientEaten(ingredient);
        }
    }

    /// <summary>
    /// Raises the new ingredient created event.
    /// 
    /// </summary>
    /// <param name="newIngredient">New ingredient.</param>
    private void OnNewIngredientCreated(FoodRoomIngredient newIngredient)
    {
        newIngredient.OnIngredientEaten += OnEaten;
        newIngredient.OnIngredientTouched += OnStartDrag;
        newIngredient.OnIngredientReleased += OnStopDrag;
        newIngredient.OnIngredientPut += OnPutOnSandwich;
        // Subscribing to the clone's OnIngredientCreated keeps every later generation of clones
        // wired.
        newIngredient.OnIngredientCreated += OnNewIngredientCreated;

        newIngredient.OnIngredientReturn += HandleOnIngredientReturn;

        // A clone needs the pet to find the mouth when it is eaten.
        newIngredient.SetPet(pet);
    }

    /// <summary>
    /// Raises the start drag event.
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    private void OnStartDrag(FoodRoomIngredient ingredient)
    {
        if(OnIngredientDrag != null)
        {
            OnIngredientDrag(ingredient);
        }

        // While one ingredient is dragged, all others are made untouchable.
        ToggleOtherIngredients(ingredient, false);
    }

    /// <summary>
    /// Raises the stop drag event.
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    private void OnStopDrag(FoodRoomIngredient ingredient)
    {
        // Once three ingredients have been placed, the others stay disabled after a release.
        if(draggedIngredients.Count < 3)
        {
            ToggleOtherIngredients(ingredient, true);
        }

        if(OnIngredientReleased != null)
        {
            OnIngredientReleased(ingredient);
        }
    }

    /// <summary>
    /// Raises the put on sandwich event.
    /// 
    /// </summary>
    /// <param name="ingredient">Ingredient.</param>
    private void OnPutOnSandwich(FoodRoomIngredient ingredient)
    {
        if(OnIngredientPut != null)
        {
            OnIngredientPut(ingredient);
        }

        // The event fires before the ingredient is recorded. The Contains check keeps a re-placed
        // ingredient from being counted twice.
        if(draggedIngredients.Contains(ingredient) == false)
        {
            draggedIngredients.Add(ingredient);
        }
    }

    /// <summary>
    /// Toggles the other ingredients.
    /// 
    /// 
    /// if dragged one ingredient, other ingradients could not be dragged (collider disabled)
    /// 
    /// </summary>
    /// <param name="curIngredient">Current ingredient.</param>
    /// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
    private void ToggleOtherIngredients(FoodRoomIngredient curIngredient, bool isEnabled)
    {
        FoodRoomIngredient[] ingredients = GetComponentsInChildren<FoodRoomIngredient>();
        foreach(FoodRoomIngredient ingredient in ingredients)
        {
            // Searches children on every call, so clones parented under this manager are included.
            if(ingredient != null && ingredient != curIngredient)
            {
                if(isEnabled)
                {
                    ingredient.EnableCollider();
                }
                else
                {
                    ingredient.DisableCollider();
                }
            }
        }
    }
}
