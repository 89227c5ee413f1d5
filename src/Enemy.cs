/*
 * Animated enemy that Bat kills and reuses: killAnimation fires the killEnemy trigger, and
 * spawnNew moves the same object to its new spot and restarts Idle.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public int score;

	// Use this for initialization
	void Start () {
        // Starts the default state at a random normalized time so enemies don't animate in step.
        GetComponent<Animator>().Play(0, -1, Random.Range(0.0f, 1.0f));
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Random.Range(0.00001f, 0.01f));
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void killAnimation()
    {
        Animator animator = GetComponent<Animator>();
        animator.SetTrigger("killEnemy");
    }

    public void spawnNew(Vector3 newPosition)
    {
        transform.position = newPosition;
        GetComponent<Animator>().Play("Idle");
    }
}
