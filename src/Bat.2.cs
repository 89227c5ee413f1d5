using UnityEngine;

public class Bat : MonoBehaviour {

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

        if(Input.GetKeyDown(KeyCode.Space))
        {
            light.spotAngle += 1;
            Debug.Log("firstlog");
        }



        else if(Input.GetKeyDown (KeyCode.DownArrow))
        {
            light.spotAngle -= 1;
        }

    }
}
