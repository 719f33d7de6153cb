/*
 * Moves the paddle by horizontal mouse motion, clamped to ±maxDistance, keeps an unlaunched ball
 * above it and launches the ball on Fire1. The launch flag lives on PlayerController, which is
 * shared with keyboard control, so after either controller launches, neither moves or launches the
 * ball again until reset.
 */
using UnityEngine;

public class MouseController : MonoBehaviour {
    //Variablen:
    public float moveSpeed;
    public float maxDistance;
    public GameObject _BallObject;
    public PlayerController PC;

    float _VerticalLaunchSpeed;
    float _HorizontalLaunchSpeed;
    bool _BallIsLaunched;

    //Struktor:
    void Start() {
        _VerticalLaunchSpeed = 200f;
        _HorizontalLaunchSpeed = 300f;
    }

    //Bewegung des Sprites
    void Update() {
        // The flag is re-read every frame because keyboard input or a reset may have changed it.
        _BallIsLaunched = PC._BallLaunched;
        float MoveHorizontal = Input.GetAxisRaw("Mouse X");     

        //Start Richtung des Balls, je einr nach links/rechts je nach horizontalspeed:
        int horizontalSpeedMulti = MoveHorizontal < 0 ? -1 : 1;

        //Ball bewegen, falls nich gelünched wird:
        if (!_BallIsLaunched) {
            _BallObject.transform.position = new Vector3(
                transform.position.x,
                _BallObject.transform.position.y
            );
        }

        //Sprite Position und maximale Reichweite (div um 2 des mittelteils(10-20))
        if (transform.position.x < -maxDistance) {
            transform.position = new Vector2(-maxDistance, transform.position.y);
        }
        if (transform.position.x > maxDistance) {
            transform.position = new Vector2(maxDistance, transform.position.y);
        }

        // Pushing further past an edge returns early, which also skips launching on that frame.
        if ((transform.position.x <= -maxDistance && MoveHorizontal < 0) || (transform.position.x >= maxDistance && MoveHorizontal > 0)) {
            return;
        }

        if (!_BallIsLaunched && Input.GetButtonDown("Fire1")) {
            PC._BallLaunched = true;
            // The force is scaled by the shared multiplier. At 1.1 it becomes (±330, 220), and
            // zero mouse motion counts as rightward.
            _BallObject.GetComponent<Rigidbody2D>()
                .AddForce(new Vector2(_HorizontalLaunchSpeed * horizontalSpeedMulti, _VerticalLaunchSpeed) * PlayerController._LaunchMulti);
    
        }
        transform.Translate(new Vector3(MoveHorizontal, 0f) * moveSpeed * Time.deltaTime);
    }

        void OnDrawGizmos() {
        
    }
}
