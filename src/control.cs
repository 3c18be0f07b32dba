using UnityEngine;

public class control : MonoBehaviour
{
    [SerializeField] private float speed = 10;

    Vector2 position;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Looked up by name every frame; throws if no object with that name exists.
        position = GameObject.Find("CircleGameObject").transform.position;

        float moveH = Input.GetAxis("Horizontal");

        // Moves the transform directly each frame, scaled by frame time so speed is in units per
        // second.
        transform.Translate(speed * moveH * Time.deltaTime, 0, 0);

        float moveV = Input.GetAxis("Vertical");

        transform.Translate(0, speed * moveV * Time.deltaTime, 0);
    }
}
