/*
 * Spawns homing-bullet clones at this object's position, one per interval, in coroutines a caller
 * starts; each spawn comes before its wait, so a wave ends one interval after its last bullet.
 */
using System.Collections;
using UnityEngine;

public class HomingBulletSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject homingBulletPrefab;

    // Stage 1's wave: a homing bullet every second for 15 seconds.
    public IEnumerator AttackSequence() {
        return Spawn(15, 1f);
    }

    public IEnumerator AttackSequenceSmall() {
        return Spawn(3, 0.3f);
    }

    IEnumerator Spawn(int count, float interval) {
        for (int i = 0; i < count; i++) {
            Instantiate(homingBulletPrefab, this.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(interval);
        }
    }
}
