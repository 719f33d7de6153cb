/*
 * Runs one round of the brick game. Start spawns the brick grid, shows the best saved score and
 * starts a coroutine chain of intro prompt, countdown, play and game-over name entry. Each frame
 * Update polls the ball's static counters: an inactive ball costs a life and queues a delayed
 * reset, and each newly counted brick hit adds score. Score and play time live here, while lives,
 * hit count and launch multiplier are statics shared with BallController and PlayerController.
 * Scores are read from the XML highscore file and appended to it as PlayerScore entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerScore : IComparable<PlayerScore>
{
    public string _PlayerName { get; set; }
    public int _PlayerScore { get; set; }

    public PlayerScore(string playerName, int playerScore) {
        _PlayerName = playerName;
        _PlayerScore = playerScore;
    }

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to rebuild entries from the file
    /// before setting both properties.
    /// </summary>
    public PlayerScore() { }

    public override string ToString()
    {
        return _PlayerName + ": " + _PlayerScore + " Points";
    }

    /// <summary>
    /// The comparison is reversed, so List.Sort orders highest score first. With this at 40 and
    /// other at 70, 70.CompareTo(40) returns 1, placing this after other. A null other makes this
    /// compare greater.
    /// </summary>
    public int CompareTo(PlayerScore other) {
        if (other == null) {
            return 1;
        } 

        return other._PlayerScore.CompareTo(_PlayerScore);
    }
}


public class GameManager : MonoBehaviour {
    //Variablen
    public int _Lives;
    public int _BrickRows;
    public int _BrickColumns;
    public float _BrickOffset;

    public Transform _StartPosition;
    public GameObject _BrickPrefab;
    public GameObject _Ball;
    public GameObject _Player;
    public BallController _BC;
    public PlayerController _PC;
    public MouseController _MC;
    public Button _NewGame;
    public Button _ExitGame;
    public Text _MessageText;
    public Text _ScoreText;
    public Text _LifeText;
    public Text _Time;
    public Text _Highscore;

    public InputField _PlayerName;
    
    List<GameObject> _Bricks = new List<GameObject>();

    /// <summary>
    /// brickCounter counts how many of BallController._BricksHit have already been turned into
    /// score, and it doubles as the streak factor.
    /// </summary>
    int score = 0, brickCounter = 0;
    bool GameOver;

    float timeplayed = 0;

    bool skip;

    PlayerScore thisScore;
    Rigidbody2D rb2d;
    int _Points;

    void Start() {
        Cursor.visible = false;
        // The inspector value is copied into the static here, because BallController decrements
        // and GameManager reads that static.
        BallController._Lives = _Lives;
        SpawnBricks(_BrickColumns, _BrickRows);
        rb2d = _Ball.GetComponent<Rigidbody2D>();

        _LifeText.text = $"Lifes: {BallController._Lives}";
        _ScoreText.text = $"Score: {score}";
        GameOver = false;
        // The start marker is moved to the paddle's spawn spot, so resetPlayer returns the paddle
        // and ball there.
        _StartPosition.position = _Player.transform.position;

        StartCoroutine(GameLoop());

        if (File.Exists(HighscoreManager._HighscorePath)) {
            using (FileStream fs = new FileStream(
                HighscoreManager._HighscorePath,
                FileMode.Open,
                FileAccess.Read
            )) {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<PlayerScore>));
                // The reader prohibits DTD processing and has no resolver, so no DTD or external
                // entity in the file is processed.
                XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                List<PlayerScore> temp = (List<PlayerScore>)xmlSerializer.Deserialize(reader);
                // After the descending sort, index 0 holds the best score.
                temp.Sort();

                _Highscore.text = "Highscore: " + temp[0]._PlayerScore.ToString();
            }
        }
    }

    //Spawn der Reihen und Spalten:
    void SpawnBricks(int columns, int rows) {
        // The outer index j sets the height (y = 16 - j) and the inner index i steps x by
        // _BrickOffset. With an offset of 1.75, i = 2 and j = 1, the brick lands at (-8.75, 15).
        for (int j = 0; j < columns; j++) {
            for (int i = 0; i < rows; i++) {
                Instantiate(_BrickPrefab,
                    new Vector3(
                        -12.25f + (i * _BrickOffset),
                        16f - j
                    ),
                    Quaternion.identity
                );
            }
        }
    }

    void Update() {
        // Input.GetButtonDown("Fire1") oder Input.GetButtonDown("Submit") für Maus und Pfeil-Return
        skip = Input.GetButtonDown("Fire1") || Input.GetButtonDown("Submit");

        // The time is right-aligned in six characters with one decimal, so 12.34 shows as "
        // 12.3".
        _Time.text = string.Format("Time:{0,6:##0.0} sec", timeplayed);
        _LifeText.text = $"Lives: {BallController._Lives}";
        _ScoreText.text = $"Score: {score}";

        //Leben abfrage
        if (!_Ball.activeSelf && !IsInvoking("resetPlayer")) {
            _Lives--;
            // A lost ball queues one reset; while that is pending, this block is skipped.
            if (BallController._Lives == 0) {
                GameOver = true;
                return;
            } else {
                //Verzögerung für Start
                Invoke("resetPlayer", .3f);
            
            }
        }

        // At most one hit is scored per frame, and brickCounter catches up over later frames. Each
        // hit is worth 5 × launch multiplier × lives × streak position, so with a multiplier of
        // 1.1, 3 lives and the fourth hit, 5 × 1.1 × 3 × 4 = 66.
        if (brickCounter < BallController._BricksHit) {
            brickCounter++;
            score += Mathf.RoundToInt(5 * PlayerController._LaunchMulti * BallController._Lives * brickCounter);
        }

        // BallController clears _BricksHit when the ball reaches the dead zone, which restarts the
        // streak here.
        if (BallController._BricksHit == 0) {
            brickCounter = 0;
        }
        Debug.Log(BallController._BricksHit);
    }

    //Leben resettet
    void resetPlayer() {
        //Die Position sowie der Ball
        _PC._BallLaunched = false;
        // Clearing _BallLaunched first makes both paddle controllers glue the ball to the paddle
        // again. The ball sits 0.5 above the start.
        _Player.transform.position = _StartPosition.position;
        _Ball.transform.position = new Vector3(_StartPosition.position.x, _StartPosition.position.y + .5f);
        _Ball.SetActive(true);
    }

    //Coroutinen für Start Match ende:
    IEnumerator GameLoop() {
        // Each yield waits for the inner coroutine to finish, so the phases run strictly in order.
        yield return StartCoroutine(StartGame());
        yield return StartCoroutine(Match());
        yield return StartCoroutine(EndGame());
    }

    //Startcoroutine für Start und 3-2-1-Start
    IEnumerator StartGame() {
        _NewGame.gameObject.SetActive(false);
        _ExitGame.gameObject.SetActive(false);
        _PlayerName.gameObject.SetActive(false);

        //Blockiert PlayerController
        _Player.GetComponent<PlayerController>().enabled = false;
        // Both controllers stay off until Match, so the ball cannot be launched during the intro
        // or countdown.
        _Player.GetComponent<MouseController>().enabled = false;
        _MessageText.text = "Use the mouse or the arrowkeys on the keyboard to controll the player\n press the left mouse button or the up arrow on the keyboard to launch the ball\n\n Press Enter or left Mouse button to continue";
        while (!skip) {
            yield return null;
        }
        _MessageText.text = "Game starts in \n 3";
        yield return new WaitForSeconds(.8f);
        _MessageText.text = "Game starts in \n 2";
        yield return new WaitForSeconds(.8f);
        _MessageText.text = "Game starts in \n 1";
        yield return new WaitForSeconds(.8f);
    }

    //Coroutine für Match
    IEnumerator Match() {
        //Erlaubt PlayerController Steuerung
        _Player.GetComponent<PlayerController>().enabled = true;
        //MouseController aktivieren
        _Player.GetComponent<MouseController>().enabled = true;

        _MessageText.text = "";

        while (!GameOver) {
            timeplayed += Time.deltaTime;
            yield return null;
        }
    }

    //Coroutine für nach dem Spiel
    IEnumerator EndGame() {
        //Kurze Verzögerung:
        yield return new WaitForSeconds(.5f);
        // The final score is taken from the score label's current text.
        _MessageText.text = "Game Over!\n Your " + _ScoreText.text;

        //Blockiert PlayerController
        _Player.GetComponent<PlayerController>().enabled = false;
        _Player.GetComponent<MouseController>().enabled = false;

        //InputField extra für Spielername, mit Selectmethode den Cursor im eingabefeld
        //Enter logik, sonst wird nichts ausgegeben.
        _PlayerName.gameObject.SetActive(true);
        // Select puts the cursor in the name field. The loop then waits for Return before storing
        // the name.
        _PlayerName.Select();
        while (!Input.GetKeyDown(KeyCode.Return)) {
            yield return null;
        }
        
        // SerializeScore reads thisScore, so it must run after this line has executed.
        thisScore = new PlayerScore(_PlayerName.text, score);
        _PlayerName.gameObject.SetActive(false);

        //Ende logik:
        yield return new WaitForSeconds(.5f);
        Cursor.visible = true;
        _NewGame.gameObject.SetActive(true);
        _ExitGame.gameObject.SetActive(true);
    }

    //Serialisieren und speichern des Scores
    public void SerializeScore() {
        // The new score goes first, then every stored entry is appended. FileMode.Create then
        // truncates and rewrites the whole file unsorted, and readers sort it themselves.
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<PlayerScore>));

        List<PlayerScore> scoreDeserialize = new List<PlayerScore>() { thisScore };

        if (File.Exists(HighscoreManager._HighscorePath)) {
            using (FileStream fs = new FileStream(
                HighscoreManager._HighscorePath,
                FileMode.Open,
                FileAccess.Read
            )) {
                XmlReader reader = XmlReader.Create(fs, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
                foreach (PlayerScore scr in (List<PlayerScore>)xmlSerializer.Deserialize(reader)) {
                    scoreDeserialize.Add(scr);
                }
            }
        }
        // The read stream is already closed here, before the same path is reopened for writing.
        using (FileStream fs = new FileStream(
            HighscoreManager._HighscorePath,
            FileMode.Create,
            FileAccess.Write
        )) {
            xmlSerializer.Serialize(fs, scoreDeserialize);
        }
    }
}
