using UnityEngine;

/// <summary>
/// A brick with 1 to 3 hit points, coloured by health and flashing white briefly after each hit.
/// </summary>
public class BrickController : MonoBehaviour{
    //Variablen:
    //Jede Brick Hat unsere Lebenspunkte:
    public int _HealthPoints;

    //Wie lange soll unser Sprite blickern
    float blinkTime;

    void Start(){
        //zufallszahl für Health Points:
        _HealthPoints = Random.Range(1, 4);
        blinkTime = 0f;
        //Einfärben lassen
        colorBrick();
    }

    void colorBrick() {
        //Wenn zusätzlich auch in einem Blinkintervall Sprite gefärbt wird:
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;

        //Lebenspunktezahl überprüfen und einfärben
        if (blinkTime <= 0) {
            switch (_HealthPoints) {
                case 0:
                    break;
                case 1:
                    gameObject.GetComponent<SpriteRenderer>().color = Color.green;
                    break;
                case 2:
                    gameObject.GetComponent<SpriteRenderer>().color = Color.yellow;
                    break;
                case 3:
                    gameObject.GetComponent<SpriteRenderer>().color = Color.red;
                    break;
                case 4:
                    gameObject.GetComponent<SpriteRenderer>().color = Color.black;
                    break;
            }
        }
    }
    void Update()  {
        //Blickvorgang:
        if (blinkTime > 0) {
            blinkTime -= Time.deltaTime;
        }

        //Brik löschen:
        if (_HealthPoints <= 0 && blinkTime <= 0) {
            // Catches bricks whose health was set to zero or less without a ball hit.
            Destroy(gameObject);
        }

        //Jedes Frame einfärben und je nach hp bzw. Blinkzeit Methode Ausführen:
        colorBrick();
    }

    //Wenn Ball trifft
    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Ball") {
            //Lebenspunkte abziehen
            _HealthPoints--;
            //wie lange soll der Sprite nach treffen weiß blinken:
            blinkTime = .1f;

            if (_HealthPoints <= 0) {
                //wenn alle Hp weg sind, löschen und Objekt/Match endet
                Destroy(gameObject, .1f);
            }
        }
    }
}
