namespace IXVELIX.ObjectPooling.Pools
{
    using UnityEngine;

    // One pixel of blood: flies off in the hit's direction in the enemy's colour, falls, and returns to the pool.
    public class PixelBlood : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
        public float speed = 30f;
        public float spread = 40f;
        public float gravity = 60f;
        public float lifetime = 0.6f;

        Vector3 velocity;
        float timeLeft;

        public void Enable(Vector3 direction, Color color)
        {
            spriteRenderer.color = color;
            // Rotates the direction by up to ±spread degrees about z and scales the speed by
            // 0.5–1, giving 15–30 with the defaults. A zero direction gives zero velocity.
            velocity = Quaternion.Euler(0, 0, Random.Range(-spread, spread)) * direction.normalized * speed * Random.Range(0.5f, 1f);
            timeLeft = lifetime;
        }

        void Update()
        {
            velocity += Vector3.down * gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            timeLeft -= Time.deltaTime;
            // Enable must run on each reuse to reset timeLeft. Otherwise a reused pixel is
            // released on its next frame.
            if (timeLeft <= 0f)
                ObjectPoolHandler.Release(gameObject);
        }
    }
}
