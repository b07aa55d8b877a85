/*
 * Fires rings of bullets outward from the orb, with a half-second wait after each ring.
 */
using System.Collections;
using UnityEngine;

public class JudgementOrb : MonoBehaviour
{
    [SerializeField]
    private GameObject bulletPrefab;

    // Three rings of 12 bullets, half a second apart.
    public IEnumerator AttackSequenceSmall() {
        for (int ring = 0; ring < 3; ring++) {
            for (int i = 0; i < 12; i++) {
                // Angles step by 30 degrees; with sine for x and cosine for y, bullet 0 goes
                // straight up and bullet 3 right, each at speed 1.
                float angle = i * Mathf.PI / 6;
                GameObject bullet = Instantiate(bulletPrefab, this.transform.position, Quaternion.identity);
                bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)), ForceMode2D.Impulse);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
