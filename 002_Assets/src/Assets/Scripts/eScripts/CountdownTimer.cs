/*
 * Runs one shared countdown in whole seconds through five steps of growing length: 90, 210, 450,
 * 810 and 1200. Each `DoStart` moves to the next step, wrapping after the fifth, and refills the
 * clock. `IsEnd` reports a finished countdown only once the player's level reaches `unlockLevel`.
 * `GetResource` gives the reward for the current step. The object survives scene loads, and all of
 * its state is static.
 */
using UnityEngine;

public class CountdownTimer : MonoBehaviour {

    public static int unlockLevel = 5;
    private static int TIME_STEP1 = 90;
    private static int TIME_STEP2 = 210;
    private static int TIME_STEP3 = 450;
    private static int TIME_STEP4 = 810;
    private static int TIME_STEP5 = 1200;

    private static float timer;
    private static bool isStart;
    private static bool isCompleted;
    private static int step = 0;

    private static float frame = 0;


    private void Awake()
    {
        // Every `Awake` calls `DoStart`, so each new instance of this component advances the step
        // once.
        DontDestroyOnLoad(this.gameObject);
        
        DoStart();
    }

    void Update ()
    {
        if (!isStart)
            return;

        // Time builds up in `frame`, and each full second removes one from `timer`. Any excess
        // over 1 is dropped; for example, 1.02 resets to 0, not 0.02.
        frame += Time.deltaTime;

        if (frame >= 1)
        {
            frame = 0;
            timer--;
        }

        // The clock is clamped at zero and stopped, and the countdown is marked complete.
        if (timer <= 0)
        {
            timer = 0;
            isStart = false;
            isCompleted = true;
        }
    }

    public static void DoStart()
    {
        // Starting from 0, the first call gives step 1 and 90 seconds; from step 5 the counter
        // reaches 6 and wraps back to 1.
        step++;
        if (step >= 6)
            step = 1;
        frame = 0;
        isStart = true;
        isCompleted = false;

        switch (step)
        {
            case 1:
                timer = TIME_STEP1;
                break;
            case 2:
                timer = TIME_STEP2;
                break;
            case 3:
                timer = TIME_STEP3;
                break;
            case 4:
                timer = TIME_STEP4;
                break;
            case 5:
                timer = TIME_STEP5;
                break;
        }
	}

    public static bool IsEnd()
    {
        return isCompleted && GameSetting.GetInstance().playerConfiguration.GetLevel() >= unlockLevel;
    }

    public static int StepNum()
    {
        return step;
    }

    public static float GetTime()
    {
        return timer;
    }

    public static Resource GetResource()
    {
        switch (step)
        {
            case 1:
                return new Resource(0, 200);
            case 2:
                return new Resource(1, 200);
            case 3:
                return new Resource(1, 800);
            case 4:
                return new Resource(2, 1500);
            case 5:
                return new Resource(5, 3000);
            // Reached only while `step` is still 0, before any `DoStart`; it logs the step and
            // returns the step-5 reward.
            default:
                Debug.Log("Step:" + step);
                return new Resource(5, 3000);
        }
    }
}
