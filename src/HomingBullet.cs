/*
 * Launches a bullet in a random direction, steers it toward the Player for five seconds, then
 * destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomingBullet : MonoBehaviour
{
    private Transform player;
    void Start()
    {
        player = GameObject.Find("Player").transform;
        StartCoroutine(AttackPattern());
    }
    IEnumerator AttackPattern()
    {
        // A uniform angle with (sin, cos) gives a unit vector, so the launch impulse always has
        // magnitude 1.
        float randomAngle = Random.value * (2 * Mathf.PI);
        Vector2 randomVector = new Vector2(Mathf.Sin(randomAngle), Mathf.Cos(randomAngle));
        GetComponent<Rigidbody2D>().AddForce(randomVector * 1, ForceMode2D.Impulse);
        yield return new WaitForSeconds(0.75f);
        float lifeSpan = 5;
        while (lifeSpan > 0)
        {
            float maxSpeed = 1;
            // The pull scales with frame time, about 0.15 per frame at 60 fps, and the clamp to 1
            // makes the bullet curve rather than speed up.
            GetComponent<Rigidbody2D>().AddForce((player.position - transform.position).normalized * 9 * Time.deltaTime, ForceMode2D.Impulse);
            GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, maxSpeed);
            lifeSpan -= Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }
    void Update()
    {

    }
}
