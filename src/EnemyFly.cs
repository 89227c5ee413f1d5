/*
 * Moves a Rigidbody2D diagonally at a randomized speed and flips one velocity axis on tagged
 * boundary triggers; speedX and speedY mirror the heading so a pause can resume it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyFly : MonoBehaviour
{
    Rigidbody2D rb2d;

    public float speedX;
    public float speedY;
    public float speed = 5f;
    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range(0, 2) returns 0 or 1, giving each axis a 50/50 sign.
        speedX = Random.Range(0, 2) <= 0 ? speed : speed * -1;
        speedY = Random.Range(0, 2) <= 0 ? speed : speed * -1;

        // The magnitude becomes 0.5 to 1 times speed; for example, -5 times 0.8 gives -4.
        speedX = speedX*Random.Range(0.5f, 1f);
        speedY = speedY*Random.Range(0.5f, 1f);


        rb2d = GetComponent<Rigidbody2D>();
        rb2d.velocity = new Vector2(speedX, speedY);
    }

    void OnTriggerEnter2D(Collider2D col){
        if(col.tag == "Row"){
            rb2d.velocity = new Vector2(rb2d.velocity.x , rb2d.velocity.y * -1);
            // Flipping the stored value keeps startObject resuming in the bounced direction.
            speedY = speedY * -1;
        }else if(col.tag == "Collumn"){
            rb2d.velocity = new Vector2(rb2d.velocity.x * -1 , rb2d.velocity.y);
            speedX = speedX * -1;
        }
    }

    public void stopObject(){
        rb2d.velocity = new Vector2(0, 0);
    }

    public void startObject(){
        rb2d.velocity = new Vector2(speedX, speedY);
    }
}
