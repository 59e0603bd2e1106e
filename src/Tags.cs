/*
 * Maps GameTags to tag strings by index, so TagValues must follow the enum order.
 */
using UnityEngine;

public class Tags
{
    public static string[] TagValues = { "Player", "UI", "PersistentObject" };

    public enum GameTags
    {
        Player,
		UI,
		PersistentObject
    }

    public static string GetTagFor(GameTags tag)
    {
        return TagValues[(int)tag];
    }
}
