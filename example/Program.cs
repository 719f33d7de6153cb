// The example: does Unity's part of the host. It builds the scenes as scene files would and turns
// each line of standard input into a frame of player input (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    static readonly AudioClip ping = new AudioClip { name = "Ping" };

    static void Main() {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && !Frame(line)) { }
    }

    public static void Start() {
        Application.quitRequested = false;
        Scene("Menu", Menu);
        Scene("Main", Round);
        Scene("HighScore", HighScore);
        SceneManager.LoadScene("Menu");
    }

    // Runs one frame of input words; true once Application.Quit was called.
    public static bool Frame(string line) {
        float seconds = 0.1f;
        bool show = false;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            int equals = word.IndexOf('=');
            string key = equals < 0 ? word : word.Substring(0, equals), value = word.Substring(equals + 1);
            switch (key) {
                case "Fire1": case "Submit": case "Jump": Input.buttons.Add(key); break;
                case "Return": Input.keys.Add(KeyCode.Return); break;
                case "Horizontal": case "Vertical": Input.axes[key] = Number(value); break;
                case "MouseX": Input.axes["Mouse X"] = Number(value); break;
                case "type": InputField.Type(value); break;
                case "wait": seconds = Number(value); break;
                case "show": show = true; break;
                case "click": Find(o => o.name == value)?.GetComponent<Button>()?.onClick(); break;
                case "hit":
                    GameObject ball = Find(o => o.tag == "Ball"), other = Find(o => o.tag == value);
                    if (ball == null || other == null) break;
                    ball.SendMessage("OnCollisionEnter2D", new Collision2D(other));
                    other.SendMessage("OnCollisionEnter2D", new Collision2D(ball));
                    break;
            }
        }
        Engine.RunFrame(seconds);
        if (show) Show();
        if (Application.quitRequested) Console.WriteLine("quit");
        return Application.quitRequested;
    }

    static float Number(string value) => float.Parse(value, CultureInfo.InvariantCulture);

    static GameObject Find(Func<GameObject, bool> match) => Engine.objects.FirstOrDefault(o => o.activeSelf && match(o));

    static void Show() {
        foreach (GameObject o in Engine.objects.Where(o => o.activeSelf)) {
            string text = o.GetComponent<Text>()?.text ?? o.GetComponent<InputField>()?.text;
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            if (o.GetComponent<Button>() != null) Console.WriteLine($"[{o.name}]");
            else if (text != null) Console.WriteLine($"{o.name}: {text.Replace('\n', ' ')}");
            else Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:F1}, {2:F1}{3}",
                o.name, o.transform.position.x, o.transform.position.y, sprite == null ? "" : " " + sprite.color));
        }
    }

    static void Scene(string name, Action build) => SceneManager.AddScene(name, () => {
        Console.WriteLine("scene: " + name);
        build();
    });

    static GameObject Place(string name, string tag = "Untagged", float x = 0f, float y = 0f) {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y);
        return o;
    }

    static T Ui<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static Button Clicks(string name, params Action[] handlers) {
        Button button = Ui<Button>(name);
        button.onClick = (Action)Delegate.Combine(handlers);
        return button;
    }

    static void Menu() {
        GameObject menu = Place("Menu");
        MenuController mc = menu.AddComponent<MenuController>();
        mc._Ping = ping;
        menu.AddComponent<StyleController>();
        Clicks("Play", mc.PlaySound, mc.PlayGame);
        Clicks("HighScores", mc.PlaySound, mc.HighScores);
        Clicks("Quit", mc.PlaySound, mc.CloseGame);
    }

    static void Round() {
        GameObject manager = Place("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        MenuController end = manager.AddComponent<MenuController>();
        gm._Lives = 3;
        gm._BrickColumns = 2;
        gm._BrickRows = 5;
        gm._BrickOffset = 1.75f;

        gm._Player = Place("Player", "Player", 0f, -8f);
        gm._Ball = Place("Ball", "Ball", 0f, -7.5f);
        gm._Ball.AddComponent<Rigidbody2D>();
        gm._BC = gm._Ball.AddComponent<BallController>();
        gm._BC._Ping = ping;
        gm._PC = gm._Player.AddComponent<PlayerController>();
        gm._PC._SpeedMulti = 10f;
        gm._PC._Ball = gm._Ball;
        gm._MC = gm._Player.AddComponent<MouseController>();
        gm._MC.moveSpeed = 10f;
        gm._MC.maxDistance = 12f;
        gm._MC._BallObject = gm._Ball;
        gm._MC.PC = gm._PC;
        gm._StartPosition = Place("StartPosition").transform;

        // The prefab is not in the scene: inactive, it is only copied by Instantiate.
        gm._BrickPrefab = Place("Brick", "Brick");
        gm._BrickPrefab.AddComponent<SpriteRenderer>();
        gm._BrickPrefab.AddComponent<BrickController>();
        gm._BrickPrefab.SetActive(false);
        Place("Wall", "Wall");
        Place("DeadZone", "DeadZone");

        gm._MessageText = Ui<Text>("MessageText");
        gm._ScoreText = Ui<Text>("ScoreText");
        gm._LifeText = Ui<Text>("LifeText");
        gm._Time = Ui<Text>("Time");
        gm._Highscore = Ui<Text>("Highscore");
        gm._PlayerName = Ui<InputField>("PlayerName");
        gm._NewGame = Clicks("NewGame", gm.SerializeScore, end.PlayGame);
        gm._ExitGame = Clicks("ExitGame", gm.SerializeScore, end.LoadMenu);
    }

    static void HighScore() {
        GameObject manager = Place("HighscoreManager");
        manager.AddComponent<HighscoreManager>()._HighscoreText = Ui<Text>("HighscoreText");
        MenuController mc = manager.AddComponent<MenuController>();
        mc._Ping = ping;
        Clicks("Back", mc.PlaySound, mc.LoadMenu);
    }
}
