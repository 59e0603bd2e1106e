using UnityEngine;

/// <summary>
/// The pooled EMP sphere: grows from nothing to blastSize over the EMP's duration, so the enemies its
/// trigger reaches get disabled, then goes back to the pool.
/// </summary>
public class EmpBlastSphere : MonoBehaviour
{
    public float blastSize = 10f;

    public void Initialize()
    {
        LeanTween.value(gameObject, (float val) =>
        {
            transform.localScale = new Vector3(val, val, val);
        }, 0, blastSize, ModeSwitch.empDuration).setOnComplete(() =>
        {
            Singleton<ObjectPool>.Instance.ReturnItemToPool(gameObject);
        });
    }
}
