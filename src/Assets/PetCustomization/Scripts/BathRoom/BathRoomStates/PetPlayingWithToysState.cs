/*
 * Drives the pet's idle play in the pool. Each frame it either tracks nearby toys or the frog with
 * its head and periodically checks for close toys to push away, or, while a toy rests on its head,
 * keeps looking at that toy and shakes it off every three seconds. totoCollider collisions decide
 * which toys count as on the head. Public callbacks such as OnPushAway, OnBubblesOn and
 * OnTapAnimationFinish feed back into the state. Timers are held as negative seconds that count up
 * by Time.deltaTime and fire on reaching zero. OnStart subscribes the collision handlers and
 * OnExit removes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetPlayingWithToysState : PetBaseState
{
    /// <summary>
    /// Countdown to the next push check. A value of -4 means four seconds remain.
    /// </summary>
    private float                   accTimeToPushWater;
    /// <summary>
    /// Number of toys resting on the head, kept in step with toysOnHead. While it is above zero,
    /// OnUpdate switches from toy and frog watching to head-toy handling.
    /// </summary>
    private int                     numOfToysOnHead;
    /// <summary>
    /// Most recent toy to land on the head. The head follows it and ShakeOffToy pushes it.
    /// </summary>
    private BathRoomToy             curToyOnHead;
    private List<BathRoomToy>       toysOnHead = new List<BathRoomToy>();
    /// <summary>
    /// Countdown to the next shake-off, reset to -3 whenever a toy lands and after each shake.
    /// </summary>
    private float                   accTimeStaringAtToy;
    /// <summary>
    /// Negative while the tickle-laugh wait runs. Reaching zero notifies bathControl once.
    /// </summary>
    private float                   accTimePlayingTickleLaughAnimation;
    /// <summary>
    /// Blocks new taps until OnTapAnimationFinish clears it.
    /// </summary>
    private bool                    inTapAnimation;
    /// <summary>
    /// Used by AddForce: waveSpeed sets how long a push lasts per unit of distance, and waveForce
    /// sets the push strength right next to the pet.
    /// </summary>
    private float                   waveSpeed = 1.5f;
    private float                   waveForce = 40f;
    /// <summary>
    /// Limits for GetToyInView: a toy must be within 1.6 units and within 50 degrees of the pet's
    /// forward direction.
    /// </summary>
    private float                   maxLookingDistance = 1.6f;
    private float                   maxLookingAngle = 50.0f;

    public PetPlayingWithToysState()
    {
        stateName               = StateEnum.PlayingWithToys;
        OnStarted              += OnStart;
        OnExited               += OnExit;
    }

    public override void OnUpdate()
    {
        if (numOfToysOnHead <= 0)
        {
            CheckToys();
            CheckHeadFollowingLogic();
        }
        else
        {
            CheckToysOnHead();
        }

        // Only runs after OnBubblesOn has set a negative value. For example, -1.2 reaches zero
        // after 1.2 seconds of frames and then fires.
        if (accTimePlayingTickleLaughAnimation < 0)
        {
            accTimePlayingTickleLaughAnimation += Time.deltaTime;
            if (accTimePlayingTickleLaughAnimation >= 0)
            {
                BathRoomMain.Instance().bathControl.OnTickleLaughInIdleStateComplete();
            }
        }
    }

    public void OnPushAway()
    {
        // Places the splash 0.1 units in front of the pet at a fixed height of 0.06, then applies
        // wave forces to every toy in the pool.
        Vector3 position = pet.transform.position;
        position        += pet.transform.forward * 0.1f;
        position.y       = 0.06f;
        BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoPushingToysSplash, position, pet.transform.forward);
        BathRoomMain.Instance().soundManager.PlayOneShot("pethitwater");
        PushToys();
    }

    public void OnBubblesOn()
    {
        if (pet.animationManager.IsAnimationPlaying("Idle"))
        {
            pet.animationManager.CrossFadeAnimation("TickleLaugh", 0.1f);
            pet.SoundManager.PlayOneShot("pushaway");
            // Gives the tickle-laugh 1.2 seconds before bathControl is told it finished.
            accTimePlayingTickleLaughAnimation = -1.2f;
        }
        else
        {
            // When not idle, no laugh plays, and the tiny wait reports completion on the next
            // update.
            accTimePlayingTickleLaughAnimation = -0.001f;
        }
    }

    public void OnShakeHeadAnimationComplete()
    {
        // Drops the facial layer to zero weight and frees the head and eyes after the shake.
        pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0);
        pet.HeadController.SetLockHead(false);
        pet.HeadController.SetLockEyes(false);
    }

    private void OnStart()
    {
        // When a global minigame starts, the rest of setup is skipped, including the collision
        // subscriptions.
        if (BathRoomMain.Instance().StartGlobalMinigame())
            return;

        pet.ThinkingController.ShowThinkingBubble();

        // Each idle reward and the bath reward is stopped by name before being started again, so
        // entering the state does not depend on an earlier exit having stopped them.
        foreach (MoodDataObj obj in BathRoomMain.Instance().rewards.idleReward)
        {
            RewardManager.GetRewardManager().StopReward(obj.name);
        }

        RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.idleReward);
        RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
        RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.bathReward);

        // A shorter 0.05 blend is used when coming straight from Floating.
        float blendTime = 0.2f;
        if (pet.animationManager.IsAnimationPlaying("Floating")){
            Debug.Log("Floating is Playing!");
            blendTime = 0.05f;
        }
        pet.animationManager.CrossFadeAnimation("Idle", blendTime);
        // The first push check happens 4 seconds after entering the state.
        accTimeToPushWater              = -4;
        BathRoomMain.Instance().totoCollider.Enable = true;
        pet.EffectManager.PlayRippleEffect();

        // If the frog is already out, the head follows it from the start rather than waiting for
        // CheckHeadFollowingLogic.
        if (BathRoomMain.Instance().bathRoomPlayingWithFrog.IsFrogOutOfTree())
        {
            BathRoomMain.Instance().pet.HeadController.FollowTarget(BathRoomMain.Instance().bathRoomPlayingWithFrog.GetFrogTransform());
            SetLockHead(false);
        }

        BathRoomMain.Instance().totoCollider.OnCollisionEnterEvent += OnCollisionEnter;
        BathRoomMain.Instance().totoCollider.OnCollisionExitEvent  += OnCollisionExit;
    }

    private void OnExit()
    {
        pet.ThinkingController.HideThinkingBubble();
        foreach (MoodDataObj obj in BathRoomMain.Instance().rewards.idleReward)
        {
            RewardManager.GetRewardManager().StopReward(obj.name);
        }
        RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
        BathRoomMain.Instance().totoCollider.Enable    = true;
        pet.EffectManager.StopRippleEffect();
        // StopLookingAtTarget also locks the head and eyes.
        StopLookingAtTarget();
        BathRoomMain.Instance().totoCollider.OnCollisionEnterEvent    -= OnCollisionEnter;
        BathRoomMain.Instance().totoCollider.OnCollisionExitEvent     -= OnCollisionExit;
    }


    /// <summary>
    /// Returns the nearest toy within maxLookingDistance and maxLookingAngle of the pet's forward
    /// direction, or null if none qualifies. For example, a toy 1.2 units away at 30 degrees
    /// qualifies, and one 1.0 unit away at 60 degrees does not. Between two qualifying toys, the
    /// closer one wins, because minDistance shrinks with each match.
    /// </summary>
    private Transform GetToyInView()
    {
        Transform target            = null;
        float     minDistance       = 10000;
        var       toysInPool        = BathRoomMain.Instance().bathRoomPlaying.GetAllToysInPool();

        foreach (BathRoomToy toy in toysInPool)
        {
            float angleDiff          = Vector3.Angle(pet.transform.forward, toy.transform.position - pet.transform.position);
            float distanceToToy      = Vector3.Distance(pet.transform.position, toy.transform.position);

            if (distanceToToy <= maxLookingDistance &&
                angleDiff <= maxLookingAngle &&
                distanceToToy < minDistance)
            {
                target               = toy.transform;
                minDistance          = distanceToToy;
            }
        }

        return target;
    }

    /// <summary>
    /// Chooses what the head watches while no toy is on it. While the frog is out of its tree, the
    /// head follows the frog and switches away from any other target. Otherwise a frog target is
    /// dropped, and a toy target is dropped once it leaves view or any toy is being dragged. With
    /// no target, the head follows the toy in view, or locks the head and eyes if there is none.
    /// While a toy is dragged and there is no target, the head is only unlocked.
    /// </summary>
    private void CheckHeadFollowingLogic()
    {
        if (!BathRoomMain.Instance().bathRoomPlayingWithFrog.IsFrogOutOfTree())
        {
            if (BathRoomMain.Instance().pet.HeadController.IsFollowingTarget()){
                if (BathRoomMain.Instance().pet.HeadController.GetFollowingTargetType() == BathRoomHeadFollowingTargetType.Frog)
                {
                    StopLookingAtTarget();
                }
                else if (BathRoomMain.Instance().pet.HeadController.GetFollowingTargetType() == BathRoomHeadFollowingTargetType.Toy)
                {
                    Transform target = GetToyInView();
                    if (target == null || BathRoomMain.Instance().bathRoomPlaying.IsAnyToyDragged())
                    {
                        StopLookingAtTarget();
                    }
                }
            }
            else if (BathRoomMain.Instance().bathRoomPlaying.IsAnyToyDragged())
            {
                if (BathRoomMain.Instance().pet.HeadController.IsHeadLocked())
                {
                    SetLockHead(false);
                }
            }
            else {
                Transform target = GetToyInView();
                if (target != null)
                {
                    BathRoomMain.Instance().pet.HeadController.FollowTarget(target);
                    SetLockHead(false);
                }
                else if (!BathRoomMain.Instance().pet.HeadController.IsHeadLocked())
                {
                    SetLockHead(true);
                }
            }
        }
        else {
            if (BathRoomMain.Instance().pet.HeadController.IsFollowingTarget())
            {
                if (BathRoomMain.Instance().pet.HeadController.GetFollowingTargetType() != BathRoomHeadFollowingTargetType.Frog)
                {
                    BathRoomMain.Instance().pet.HeadController.FollowTarget(BathRoomMain.Instance().bathRoomPlayingWithFrog.GetFrogTransform());
                    SetLockHead(false);
                }
            }
            else {
                BathRoomMain.Instance().pet.HeadController.FollowTarget(BathRoomMain.Instance().bathRoomPlayingWithFrog.GetFrogTransform());
                SetLockHead(false);
            }
        }
    }

    /// <summary>
    /// Locks or unlocks the eyes and head together.
    /// </summary>
    private void SetLockHead(bool toLock)
    {
        BathRoomMain.Instance().pet.HeadController.SetLockEyes(toLock);
        BathRoomMain.Instance().pet.HeadController.SetLockHead(toLock);
    }

    private void StopLookingAtTarget()
    {
        BathRoomMain.Instance().pet.HeadController.StopFollowingTarget();
        SetLockHead(true);
    }

    /// <summary>
    /// Every 4 seconds, plays the push animation if any in-water toy is within 1 unit horizontally.
    /// The actual forces are applied by PushToys from OnPushAway.
    /// </summary>
    private void CheckToys()
    {
        if (accTimeToPushWater < 0)
        {
            accTimeToPushWater += Time.deltaTime;

            if (accTimeToPushWater > 0)
            {
                // The timer is rearmed before the scan, so checks keep coming every 4 seconds
                // whether or not a push happens.
                accTimeToPushWater = -4;
                bool push          = false;
                var toysInPool     = BathRoomMain.Instance().bathRoomPlaying.GetAllToysInPool();

                foreach (BathRoomToy toy in toysInPool)
                {
                    // The pet's Y is set to the toy's, so only horizontal distance counts.
                    Vector3 direction   = toy.transform.position - Vector3Helper.ModifyY(pet.transform.position, toy.transform.position.y);

                    if (direction.magnitude <= 1 && toy.GetCurrentStatus() == BathRoomToyStatus.IsInWater)
                    {
                        push = true;
                        break;
                    }
                }

                if (push)
                {
                    pet.animationManager.CrossFadeAnimation("PushToysAway", 0.1f);
                    pet.SoundManager.PlayOneShot("pushaway");
                }
            }
        }
    }

    /// <summary>
    /// Runs while toys are on the head. It shakes off the current toy every 3 seconds and keeps the
    /// head following curToyOnHead with the head locked and the eyes free.
    /// </summary>
    private void CheckToysOnHead()
    {
        if (accTimeStaringAtToy < 0)
        {
            accTimeStaringAtToy += Time.deltaTime;
            if (accTimeStaringAtToy >= 0)
            {
                accTimeStaringAtToy = -3;
                ShakeOffToy();
            }
        }

        if (BathRoomMain.Instance().pet.HeadController.IsFollowingTarget())
        {
            // A non-toy target, such as the frog, is replaced by the toy on the head.
            if (BathRoomMain.Instance().pet.HeadController.GetFollowingTargetType() != BathRoomHeadFollowingTargetType.Toy)
            {
                BathRoomMain.Instance().pet.HeadController.StopFollowingTarget();
                BathRoomMain.Instance().pet.HeadController.FollowTarget(curToyOnHead.transform);
                BathRoomMain.Instance().pet.HeadController.SetLockHead(true);
                BathRoomMain.Instance().pet.HeadController.SetLockEyes(false);
            }
        }
        else {
            BathRoomMain.Instance().pet.HeadController.FollowTarget(curToyOnHead.transform);
        }

        if (BathRoomMain.Instance().pet.HeadController.AreEyesLocked())
        {
            BathRoomMain.Instance().pet.HeadController.SetLockEyes(false);
        }

        if (!BathRoomMain.Instance().pet.HeadController.IsHeadLocked())
        {
            BathRoomMain.Instance().pet.HeadController.SetLockHead(true);
        }
    }

    /// <summary>
    /// Applies a wave force to every toy in the pool, measured horizontally from the pet, since the
    /// toy's Y is set to the pet's.
    /// </summary>
    private void PushToys()
    {
        var toysInPool     = BathRoomMain.Instance().bathRoomPlaying.GetAllToysInPool();
        for(int i = 0; i < toysInPool.Count; i++)
        {
            Vector3 toyPosition       = toysInPool[i].transform.position;
            Vector3 totoPosition      = pet.transform.position;
            toyPosition               = Vector3Helper.ModifyY(toyPosition, totoPosition.y);
            Vector3 distance          = toyPosition - totoPosition;
            AddForce(toysInPool[i], distance);
        }
    }

    /// <summary>
    /// Push time grows with distance, and strength fades linearly to zero at 5 units. Example: at
    /// 2.5 units, forceTime = 2.5 / 1.5 ≈ 1.67 s, and the force magnitude is 40 × (1 − 0.5) = 20
    /// along the direction away from the pet. At 5 units or more, the force is zero.
    /// </summary>
    private void AddForce(BathRoomToy toy, Vector3 distance)
    {
        float forceTime       = distance.magnitude / waveSpeed;
        Vector3 force         = distance.normalized * waveForce * (1.0f - Mathf.Clamp(distance.magnitude / 5.0f, 0f, 1f));
        toy.AddWaveForce(force, forceTime);
    }

    /// <summary>
    /// Any toy collision is logged, but only out-of-water toys are counted and parented to the
    /// head's attach point. Each landing restarts the 3-second shake-off wait.
    /// </summary>
    private void OnCollisionEnter(Collision col)
    {
        if (IsToy(col.rigidbody.gameObject))
        {
            BathRoomToy toy                        = col.rigidbody.gameObject.GetComponent<BathRoomToy>();
            if (toy.GetCurrentStatus() != BathRoomToyStatus.IsInWater)
            {
                // Only toys that are not in water are able to stay on Toto's head
                numOfToysOnHead++;
                toysOnHead.Add(toy);
                curToyOnHead                       = toy;
                curToyOnHead.transform.parent      = pet.GetAttachPointTransform(PetAttachPointType.Head);
                accTimeStaringAtToy                = -3;
            }

            Debug.Log("Toy stay on head: " + numOfToysOnHead);
        }
    }

    private void OnCollisionExit(Collision col)
    {
        // A toy is only uncounted if Remove finds it in toysOnHead, so toys that never counted as
        // on the head leave the count unchanged. The leaving toy is unparented.
        if (IsToy(col.rigidbody.gameObject) && numOfToysOnHead > 0 && toysOnHead.Remove(col.rigidbody.gameObject.GetComponent<BathRoomToy>()))
        {
            numOfToysOnHead--;
            col.rigidbody.gameObject.transform.parent = null;
            Debug.Log("Toy leave head: " + numOfToysOnHead);
        }
    }

    private bool IsToy(GameObject go)
    {
        return  go.GetComponent<BathRoomToy>() != null;
    }

    /// <summary>
    /// Pushes the current head toy along the head attach point's right direction with a force of 3.
    /// </summary>
    private void ShakeOffToy()
    {
        pet.animationManager.CrossFadeAnimation("ShakeOffToy", 0.1f);
        pet.SoundManager.PlayOneShot("shaketoy");
        curToyOnHead.AddForce(pet.GetAttachPointTransform(PetAttachPointType.Head).right * 3);
    }

    public void OnPetTap()
    {
        if (!inTapAnimation)
        {
            inTapAnimation        = true;
            // Random.Range with int bounds excludes the upper bound, so this picks "Tap1" or
            // "Tap2".
            string animationName  = "Tap" + Random.Range(1, 3);
            pet.animationManager.CrossFadeAnimation(animationName, 0.3f);
            PlayTapSound(animationName);
            pet.HeadController.SetLockHead(true);
            pet.HeadController.SetLockEyes(true);
        }
    }

    /// <summary>
    /// In the normal happiness mood, the sound follows the tap, as in "sitnormaltap1" or
    /// "sitnormaltap2". The energetic mood always uses the first tap sound, and every other mood
    /// uses the head-shake sound.
    /// </summary>
    private void PlayTapSound(string animationName)
    {
        if (pet.MoodManager.IsInState(MoodStateType.Happiness_Normal))
        {
            pet.SoundManager.PlayOneShot("sitnormal" + animationName.ToLower());
        }
        else if (pet.MoodManager.IsInState(MoodStateType.Happiness_Energetic))
        {
            pet.SoundManager.PlayOneShot("sitnormaltap1");
        }
        else
        {
            pet.SoundManager.PlayOneShot("sitshakehead");
        }
    }

    public void OnTapAnimationFinish()
    {
        inTapAnimation = false;
        pet.HeadController.SetLockHead(false);
        pet.HeadController.SetLockEyes(false);
    }
}
