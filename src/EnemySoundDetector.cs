/*
 * Turns a trigger contact with an object on the PlayerSound layer into a sound suspicion value on
 * the attached RobotEnemy, higher the closer the source is.
 */
using UnityEngine;

public class EnemySoundDetector : MonoBehaviour
{
    private RobotEnemy robotEnemy;

    private int soundLayer;

    private void Awake()
    {
        soundLayer = LayerMask.NameToLayer("PlayerSound");
        robotEnemy = GetComponent (typeof(RobotEnemy)) as RobotEnemy;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == soundLayer)
        {
            // Suspicion falls with distance: a source 3 units away gives 1 and 6 units gives 0.5;
            // anything nearer than 3 is capped at 1.
            float suspicion = 3f / (transform.position - collider.transform.position).magnitude;
            suspicion = (suspicion > 1f) ? 1f : suspicion;
            robotEnemy.soundSuspicionLevel = suspicion;
        }
    }
}
