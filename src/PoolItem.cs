using UnityEngine;

/// <summary>
/// Settings for an item kept in the object pool.
/// </summary>
public class PoolItem : MonoBehaviour {

    //if set to true - it will only be used once ever
    public bool isSingleUse;
    public bool isActiveAfterReturn;
    public int minCount = 1;
    public int maxCount = 1;

}
