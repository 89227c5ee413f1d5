/*
 * Drives the hunt loop: chooseEnemy stops every EnemyFly and starts checkEnemy, which locks a
 * marker onto an Enemy-tagged collider and then sets check. Update then waits for a touch release,
 * and selectEnemy stops the search and starts the other enemies before attackEnemy flies the
 * object to the target. attackFly respawns and scores that enemy, shortens the flight time and
 * calls chooseEnemy, so the cycle repeats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bat : MonoBehaviour {

    public Light spotLight;
    public float radius;
    public float minWaveCircleScale = 1f;
    public float maxLightAngle = 179;
    public float minLightAngle = 52;
    public float maxOpacity = 0.6f;
    public float minOpacity = 0.3f;
    public bool check = false;
    public GameObject target, selectedEnemy, waveCircle;
    Coroutine coroutine = null;
    GameObject enemies;
    public SpriteRenderer waveSprite;
    public float maxWaveCircleScale;
    public float seenTime;
    public float minimumSeenTime;
    public Score score;

	// Use this for initialization
	void Start () {
        spotLight.spotAngle = minLightAngle;
        enemies = GameObject.Find("Enemies");
        target.SetActive(false);
        chooseEnemy();
    }

    // Update is called once per frame
    void Update () {
        // check is set only after checkEnemy's extra 0.25 s wait and is cleared by attackEnemy, so
        // touches during the search or the flight are ignored.
        if (check && selectedEnemy != null)
        {
            if (Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Ended)
                    selectEnemy();
            }
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            spotLight.spotAngle += 1;
            Debug.Log("firstlog");
        }



        else if(Input.GetKeyDown (KeyCode.DownArrow))
        {
            spotLight.spotAngle -= 1;
        }
    }

    void attackEnemy()
    {
        check = false;
        var enemyEndPosition = selectedEnemy.transform.position;
        Vector3 newEnemySpawn;
        // The respawn goes to the far half: the object at y 3 gives y -9, at y -3 gives y 9, with
        // x random in [-2, 2].
        if (transform.position.y >= 0)
        {
            newEnemySpawn = new Vector3(Random.Range(-2f,2f), -9, 0);
        }
        else
        {
            newEnemySpawn = new Vector3(Random.Range(-2f, 2f), 9, 0);
        }
        selectedEnemy.GetComponent<Enemy>().killAnimation();
        StartCoroutine(attackFly(enemyEndPosition, newEnemySpawn));
    }

    IEnumerator attackFly(Vector3 endPosition, Vector3 newSpawn)
    {
        float step = 0;
        // Clearing the field right away makes the next checkEnemy loop wait for a fresh pick.
        var savedEnemy = selectedEnemy;
        selectedEnemy = null;
        var startPosition = transform.position;
        while (step < 1)
        {
            // step reaches 1 after seenTime seconds of frames.
            step += Time.deltaTime / seenTime;
            transform.position = Vector3.Lerp(startPosition, endPosition, step);
            yield return null;
        }
        transform.position = endPosition;
        savedEnemy.GetComponent<Enemy>().spawnNew(newSpawn);
        // This is Clamp(minimumSeenTime, seenTime - 0.025, seenTime): seenTime 1 with a minimum of
        // 0.5 gives 0.975, and once a cut would drop below the minimum it yields minimumSeenTime.
        seenTime = Mathf.Clamp(minimumSeenTime, seenTime - 0.025f, seenTime);
        score.enemyKilled(savedEnemy.GetComponent<Enemy>().score);
        chooseEnemy();
    }

    void selectEnemy()
    {
        StopCoroutine(coroutine);
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            if(enemy != selectedEnemy)
                enemy.GetComponent<EnemyFly>().startObject();
        }
        target.SetActive(false);
        attackEnemy();
    }

    // Choose enemy controller
    void chooseEnemy()
    {
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            enemy.GetComponent<EnemyFly>().stopObject();
        }
        coroutine = StartCoroutine(checkEnemy());
    }

    IEnumerator checkEnemy()
    {
        yield return new WaitForSeconds(0.1f);
        target.SetActive(true);
        var contactFilter = new ContactFilter2D();
        var results = new List<Collider2D>();
        do
        {
            // The radius is a fixed 1, not the radius field, and the marker is parented so it
            // follows the chosen enemy.
            Physics2D.OverlapCircle(transform.position, 1, contactFilter, results);
            foreach (var col in results)
            {
                if (col.gameObject.tag == "Enemy")
                {
                    var position = col.transform.position;
                    target.transform.position = new Vector3(position.x, 1f, position.z);
                    target.transform.parent = col.transform;
                    selectedEnemy = col.gameObject;
                    break;
                }
            }
            yield return null;
        }
        while (selectedEnemy == null);
        yield return new WaitForSeconds(0.25f);
        check = true;
        yield return null;
    }

    void gameOver()
    {
        score.saveScore();
    }
}
