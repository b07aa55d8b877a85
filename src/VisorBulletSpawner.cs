/*
 * Fires bullets from the visor toward the player at speed 1.5, one every half second, in
 * coroutines the caller starts.
 */
using System.Collections;
using UnityEngine;

public class VisorBulletSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject bulletPrefab;

    // Stage 1's long wave: a bullet aimed at the player every half second for 16 seconds.
    public IEnumerator AttackSequence() {
        return Volleys(32);
    }

    public IEnumerator AttackSequenceSmall() {
        return Volleys(6);
    }

    IEnumerator Volleys(int count) {
        // The player is looked up once per wave, but each shot aims at where it stands at that
        // moment.
        Transform player = GameObject.Find("Player").transform;
        for (int i = 0; i < count; i++) {
            GameObject bullet = Instantiate(bulletPrefab, this.transform.position, Quaternion.identity);
            bullet.GetComponent<Rigidbody2D>().AddForce((player.position - transform.position).normalized * 1.5f, ForceMode2D.Impulse);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
