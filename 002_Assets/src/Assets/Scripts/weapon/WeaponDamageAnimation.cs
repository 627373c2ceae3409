/*
 * Shows a number change on a UILabel by fading the old value out and the new one back in over a
 * set duration. While idle, Update keeps showing targetNum at full alpha; aimTo starts a run and
 * setTargetNum changes the value with no fade.
 */
using UnityEngine;

public class WeaponDamageAnimation : MonoBehaviour
{

    bool isAniming = false;
    int targetNum;
    int originalNum;

    float duration;
    float startTime;

    UILabel label;

    // Use this for initialization
    void Start()
    {
        label = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        if ((Time.time - startTime) < duration)
        {
            int shownNum;
            float alpha = 0.0f;

            if ((Time.time - startTime) < duration / 2)
            {
                shownNum = originalNum;
            }
            else
            {
                shownNum = targetNum;
            }

            // Alpha is |2t/d − 1|: 1 at the start, 0 at the midpoint where the number switches, 1
            // at the end; for example t 0.25 and d 1 gives 0.5.
            alpha = Mathf.Abs((Time.time - startTime) / duration * 2 - 1);

            Color c = label.color;
            c.a = alpha;

            label.color = c;

            label.text = shownNum + "";
        }
        else
        {
            label.text = targetNum + "";
            Color c = label.color;
            c.a = 1.0f;
            label.color = c;
        }
    }

    public void aimTo(int targetNum, float duration)
    {
        // The start value is parsed back from the label text, so the label must already hold an
        // integer.
        originalNum = int.Parse(label.text);
        this.targetNum = targetNum;
        this.duration = duration;
        startTime = Time.time;
    }

    public void setTargetNum(int targetNum)
    {
        this.targetNum = targetNum;
    }
}
