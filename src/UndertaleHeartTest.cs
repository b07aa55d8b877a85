using UnityEngine;

public class UndertaleHeartTest : MonoBehaviour
{
    // Faster than every bullet, so a player who keeps moving can get away.
    [SerializeField] private float speed = 3f;
    public float distanceMoved;

    void Update()
    {
        Vector3 move = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0) * speed * Time.deltaTime;
        transform.position += move;
        distanceMoved += move.magnitude;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        GameManager.Instance.DamagePlayer();
    }
}
