/*
 * A lazily created singleton that tunes shuffle difficulty through a swap count kept within 5–10
 * and a per-swap time kept within 0.30–0.55s. A correct choice makes the game harder (one more
 * swap, 0.05s faster), a wrong one easier, and both count as a choice. When the count reaches
 * five, OnMaxCupChoices fires. OnCupsStarting eases the difficulty one step for every two choices
 * made since the last start, then resets the count.
 */
using UnityEngine;

public class PlayRoomMemoryCupManager
{
    private static PlayRoomMemoryCupManager manager = null;
    public static PlayRoomMemoryCupManager GetManager()
    {
        if (manager == null)
        {
            manager = new PlayRoomMemoryCupManager();
        }
        return manager;
    }

    private int swapsNumber;
    private float swapTime;

    private int cupChoices;

    private int minSwapsNumber = 5;
    private int maxSwapsNumber = 10;

    private float minSwapTime = 0.30f;
    private float maxSwapTime = 0.55f;
    /// <summary>
    /// Every step is followed by a clamp, so repeated steps stop at the bounds.
    /// </summary>
    private float swapTimeChange = 0.05f;

    private int maxCupChoices = 5;

    public delegate void PlayRoomMemoryCupManagerHandler();
    public event PlayRoomMemoryCupManagerHandler OnMaxCupChoices;

    /// <summary>
    /// A new manager starts at the easiest setting: 5 swaps at 0.55s each.
    /// </summary>
    public PlayRoomMemoryCupManager()
    {
        swapsNumber = minSwapsNumber;
        swapTime = maxSwapTime;
    }

    public void OnCupsStarting()
    {
        // Integer division: 5 choices give 2 easing steps, so 8 swaps at 0.35s become 6 swaps at
        // 0.45s; a single choice gives none.
        int divider = cupChoices / 2;
        for (int i = divider; i > 0; i--)
        {
            DecreaseSwapsNumber();
            IncreaseSwapTime();
        }
        ZeroCupChoices();
    }

    public void OnCorrectCupChosen()
    {
        IncreaseSwapsNumber();
        DecreaseSwapTime();
        IncreaseAndCheckCupChoices();
    }

    public void OnWrongCupChosen()
    {
        DecreaseSwapsNumber();
        IncreaseSwapTime();
        IncreaseAndCheckCupChoices();
    }

    public int GetSwapsNumber()
    {
        return swapsNumber;
    }

    public float GetSwapTime()
    {
        return swapTime;
    }

    void IncreaseSwapsNumber()
    {
        swapsNumber++;
        swapsNumber = Mathf.Clamp(swapsNumber, minSwapsNumber, maxSwapsNumber);
    }

    void DecreaseSwapsNumber()
    {
        swapsNumber--;
        swapsNumber = Mathf.Clamp(swapsNumber, minSwapsNumber, maxSwapsNumber);
    }

    void IncreaseSwapTime()
    {
        swapTime += swapTimeChange;
        swapTime = Mathf.Clamp(swapTime, minSwapTime, maxSwapTime);
    }

    void DecreaseSwapTime()
    {
        swapTime -= swapTimeChange;
        swapTime = Mathf.Clamp(swapTime, minSwapTime, maxSwapTime);
    }

    void IncreaseCupChoices()
    {
        cupChoices++;
        cupChoices = Mathf.Clamp(cupChoices, 0, maxCupChoices);
    }

    void IncreaseAndCheckCupChoices()
    {
        IncreaseCupChoices();
        // The count is clamped at the maximum, so the event fires on every further choice until
        // OnCupsStarting resets it.
        if (AssertMaxCupChoices() && OnMaxCupChoices != null)
        {
            OnMaxCupChoices();
        }
    }

    void ZeroCupChoices()
    {
        cupChoices = 0;
    }

    bool AssertMaxCupChoices()
    {
        bool maxCupChoicesReached = cupChoices == maxCupChoices;
        return maxCupChoicesReached;
    }
}
