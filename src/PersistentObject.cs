/*
 * Keeps its object across scene loads and, after each load, destroys every object tagged
 * PersistentObject except the first one the tag search returns.
 */
using UnityEngine;

public class PersistentObject : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        GameObject[] other_gos = GameObject.FindGameObjectsWithTag(Tags.GetTagFor(Tags.GameTags.PersistentObject));
        if (other_gos.Length > 1)
        {
            for (int i = 1; i < other_gos.Length; i++)
            {
                Destroy(other_gos[i]);
            }
        }
    }
}
