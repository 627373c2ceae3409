/*
 * Carries the fields of one purchase record, as read back from the Java side by
 * AndroidUtil.CheckPayItems and passed to its callback.
 */
using UnityEngine;

public struct PayItem
{
    public string title;
    public string desc;

    public string pid;
    public int count;
    public float price;

    public int index;

    public PayItem(string title, string desc, string pid, int count, float price, int index)
    {
        this.title = title;
        this.desc = desc;
        this.pid = pid;
        this.count = count;
        this.price = price;
        this.index = index;
    }
}
