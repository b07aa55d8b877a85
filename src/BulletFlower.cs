/*
 * Fires a spiral of bullets from this object's position: AttackSequence, run as a coroutine, waits
 * two seconds and then spawns 100 bulletPrefab copies over about 3.9 seconds. It plays the
 * attached AudioSource only while spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletFlower : MonoBehaviour {
    [SerializeField]
    private GameObject bulletPrefab;

    // Use this for initialization

    void Start () {

    }

    public IEnumerator AttackSequence() {
        yield return new WaitForSeconds(2f);
        int bulletsToSpawn = 100;
        int bulletsSpawned = 0;
        float rotationIncrement = 0.9976302f;
        float totalSpawnTime = 3.9f;
        float startTime = Time.time;
        GetComponent<AudioSource>().Play();
        while (bulletsSpawned < bulletsToSpawn) {
            float percentageElapsed = (Time.time - startTime) / totalSpawnTime;
            // Spawning is tied to elapsed time rather than frames, so a slow frame spawns several
            // bullets to catch up; at 1.95 seconds this gives 50.
            int shouldHaveSpawned = Mathf.RoundToInt(percentageElapsed * bulletsToSpawn);
            while(bulletsSpawned < shouldHaveSpawned) {
                GameObject bullet = Instantiate(bulletPrefab, this.transform.position, Quaternion.identity);
                // Bullet n points at 0.9976302·n radians, measured from straight up because x uses
                // Sin.
                Vector2 direction = new Vector2(Mathf.Sin(rotationIncrement * bulletsSpawned),
                                                Mathf.Cos(rotationIncrement * bulletsSpawned));
                bullet.GetComponent<Rigidbody2D>().AddForce(direction * 0.25f, ForceMode2D.Impulse);
                bulletsSpawned++;
            }
            yield return null;
        }
        GetComponent<AudioSource>().Stop();
    }

    // Update is called once per frame
    void Update() {

    }
}
