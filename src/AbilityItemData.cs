/*
 * Serializable data for one ability shop entry, edited in the Unity inspector under header labels.
 */
using UnityEngine;

[System.Serializable]
public class AbilityItemData{

    [Header("价钱")]
    public int Price;

    [Header("标题")]
    public string Title;

    [Header("介绍")]
    public string Introduce;

    [Header("精灵名字")]
    public string SpriteName;

    [Header("序号")]
    public int Index;
}
