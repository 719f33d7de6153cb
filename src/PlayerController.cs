using UnityEngine;

/// <summary>
/// Keyboard paddle control and launch, plus the shared launch multiplier and launched flag.
/// </summary>
public class PlayerController : MonoBehaviour {
    //Varaiblen
    public float _SpeedMulti;
    public int _BrickRows;
    public int _BrickColumns;
    public static float _LaunchMulti;
    public bool _BallLaunched;

    public GameObject _Ball;
    public GameObject _BrickPrefab;

    Rigidbody2D _BallRb;
    float _VerticalLaunchSpeed;
    float _HorizontalLaunchSpeed;

    //Struktor
    void Start() {
        // The static multiplier returns to 1 on each scene start, as it would otherwise keep the
        // last game's speed.
        _LaunchMulti = 1f;
        _BallRb = _Ball.GetComponent<Rigidbody2D>();
        _BallLaunched = false;
        _VerticalLaunchSpeed = 200f;
        _HorizontalLaunchSpeed = 300f;
    }

    //Spawn der Reihen und Spalten:
    void SpawnBricks(int columns, int rows) {
        for (int j = 0; j < columns; j++) {
            for (int i = 0; i < rows; i++) {
                Instantiate(_BrickPrefab,
                    new Vector3(
                        -12f + (i * 1.75f),
                        18f - j
                    ),
                    Quaternion.identity
                );
            }
        }
    }

    //Bewegung des Sprites
    void Update() {
        float MoveHorizontal = Input.GetAxisRaw("Horizontal");
        float MoveVertical = Input.GetAxisRaw("Vertical");

        //Start Richtung des Balls, je einr nach links/rechts je nach horizontalspeed:
        int horizontalSpeedMulti = Input.GetAxis("Horizontal") < 0 ? -1 : 1;

        //Ball bewegen, falls nicht gelünched wird:
        if (!_BallLaunched) {
            _Ball.transform.position = new Vector2(
                transform.position.x, 
                _Ball.transform.position.y
            );
        }

        //Vertikale Bewegung: Falls Nach unten bewegt wird, dann soll "return blockieren"
        if (MoveVertical < 0) {
            // Holding down cancels both launch and movement for this frame.
            return;
        }

        //Ball muss fliegen:
        if ((!_BallLaunched && MoveVertical > 0) || (!_BallLaunched && Input.GetButtonDown("Jump"))) {
            _BallRb.AddForce(new Vector2(_HorizontalLaunchSpeed * horizontalSpeedMulti, _VerticalLaunchSpeed) * _LaunchMulti);
            _BallLaunched = true;
        }


        if(MoveHorizontal != 0) {
            //Falls links gedrückt wird, kann man nicht weiter als 12 geraten
            if (MoveHorizontal < 0 && transform.position.x < -12f) {
                return;
            //Falls rechts gedrückt wird, kann man nicht weiter als 12 geraten
            } else if (MoveHorizontal > 0 && transform.position.x > 12f) { 
                return;
            }
        transform.Translate(new Vector2(MoveHorizontal, 0) * Time.deltaTime * _SpeedMulti);
        }
    }
}
