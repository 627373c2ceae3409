/*
 * Spreads the crosshair bars by adding a growth rate a into rate each frame. Firing and moving set
 * a, rate is floored at 1, and each bar receives rate capped at 4, times gunRate.
 */
using UnityEngine;
using System.Collections;

public class CrossHairManager : MonoBehaviour
{

    public CrossHairBar[] bars;
    public float a = 0;
    public bool isMoving = false;
    public float rate = 1;
    public float gunRate = 1;
    public bool isSemi = true;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
    }


    void LateUpdate()
    {

    }

    void Update()
    {
        // Scaled by smoothDeltaTime: with a = 3 and a 0.02 s frame, rate rises by 0.06.
        rate += a * Time.smoothDeltaTime;
        if (rate > 2.5f && !isMoving)
        {
            rate = 2.5f;
            a = -4;
        }

        // While moving, growth stops once rate passes 1.5, so the spread holds there.
        if (rate > 1.5f && isMoving)
        {
            a = 0f;
        }

        // A semi-auto shot jumps rate to 1.5 once it passes 1.2 and, when standing still, starts
        // shrinking it.
        if (isSemi && rate > 1.2f)
        {
            rate = 1.5f;
            isSemi = false;

            if (!isMoving)
            {
                a = -3;
            }
        }


        if (rate < 1)
        {
            rate = 1;
            a = 0;


        }


        foreach (CrossHairBar bar in bars)
        {
            bar.rate = (rate > 4f ? 4f : rate) * gunRate;
        }



    }

    public void StartFire(bool isSemi)
    {
        if (isSemi)
        {
            a = 3f;

        }
        else
        {

            a = 7;
        }
        this.isSemi = isSemi;
    }


    public void StartMove(float a)
    {
        this.a = 4f;
        isMoving = true;

    }


    public void EndMove()
    {

        a = -4;
        isMoving = false;
    }

    IEnumerator EndMoveIEnumerator()
    {
        yield return new WaitForSeconds(0.5f);

        a = -3;
        isMoving = false;
    }

}
