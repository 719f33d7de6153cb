using UnityEngine;

/// <summary>
/// Counts points, brick hits and lives in statics that GameManager reads every frame.
/// </summary>
public class BallController : MonoBehaviour{
    //Varaiblen
    public static int _Points;
    public static int _BricksHit;
    public static int _Lives;

    public AudioClip _Ping;

    Rigidbody2D rb2d;

    void Start(){
        //Sprite abrufen für den Ball
        rb2d = GetComponent<Rigidbody2D>();
        // Only brick hits are reset here; points and lives keep their values across scene loads.
        _BricksHit = 0;
    }
    //Kollisionsabfrage wenn Ball gegen Blöcke/Dead Zone/Spieler/Wände fliegt:
    void OnCollisionEnter2D(Collision2D collision) {
        GameObject other = collision.gameObject;
        
        //Ball bekommt Punkte, wenn er einen Brick trifft
        if (other.tag == "Brick"){
            _Points += 1;
            _BricksHit += 1;
            AudioSource.PlayClipAtPoint(
                _Ping,
                transform.position
            );
        }
        //Ball soll in intervallen schneller werden:
        //Der Ball soll beim start schnell sein, 
        //wenn dann im Spiel Punkte arbeitet hat,
        //soll er schneller werden
        if (other.tag == "Brick" && rb2d.velocity.magnitude < 15f && _Points % 10 == 0) {
            rb2d.velocity = new Vector2(rb2d.velocity.x * 1.1f, rb2d.velocity.y * 1.1f);
            PlayerController._LaunchMulti *= 1.1f;
            Debug.Log($"Punkte: {_Points}, Geschwindigkeit: {rb2d.velocity.magnitude}");
        }

        //Game Over Abfrage
        if (other.tag == "DeadZone") {
            // Hiding the ball is the signal GameManager.Update watches to count a lost life and
            // respawn.
            _Lives -= 1;
            gameObject.SetActive(false);
            PlayerController._LaunchMulti = 1f;
            // Resetting hits to zero also resets GameManager's brickCounter streak.
            _BricksHit = 0;
        }

        Debug.Log(rb2d.velocity.magnitude);
    }
}
