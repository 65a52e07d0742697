/*
 * Builds the scene of one of four games in code, before any script runs. Load checks the name,
 * empties the engine, adds the sound and camera objects, calls the game's builder and then
 * EngineLoop.Begin, which gives every script Awake and the active ones Start. The builders make
 * objects through Object and Label and fill script fields by reflection through Script, Clips and
 * Set, so every value is in place before Awake.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each game's scene in code, as its scene file would: the objects with their names, tags
/// and positions, and the scripts with their serialized values. Clips are named after their fields.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Empties the engine, builds the scene and wakes its scripts; false for an unknown game.
    /// </summary>
    public static bool Load(string game)
    {
        if (!new[] { "snake", "memory", "basketball", "swap" }.Contains(game))
        {
            return false;
        }
        // Each new GameObject registers itself with the engine, so Reset must come first or the
        // previous scene's objects would stay.
        EngineLoop.Reset();

        // Built first, so it wakes before the swap game plays a sound in its own Awake.
        GameObject sound = Object("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        // Camera.main returns the first object with a Camera, and taps go through it; no builder
        // here adds a second one.
        GameObject camera = Object("Main Camera");
        camera.AddComponent<Camera>();

        if (game == "snake")
        {
            Snake();
        }
        else if (game == "memory")
        {
            Memory();
        }
        else if (game == "basketball")
        {
            Basketball(camera);
        }
        else
        {
            Swap();
        }
        // Runs after every field is set, so Awake and Start already see the values assigned above.
        EngineLoop.Begin();
        return true;
    }

    private static void Snake()
    {
        // The head is a Player too, so a tail node that it touches logs the self hit.
        GameObject head = Object("head", 0, 0, "Player");
        head.AddComponent<Collider2D>();
        // Five tail nodes on the head's row at x = -1 to -5, one unit apart, each carrying the
        // collision script.
        Transform[] nodes = Enumerable.Range(0, 5).Select(i =>
        {
            GameObject node = Object("node" + i, -1 - i, 0, "Player");
            node.AddComponent<SnakeCollisionScript>();
            node.AddComponent<Collider2D>();
            return node.transform;
        }).ToArray();
        GameObject food = Object("food", 2, 2, "collect");
        food.AddComponent<Collider2D>();

        // Names must match fields exactly, case included. The walls at ±4.5 lie half a spacing
        // past ±4.
        SnakeScript snake = Script<SnakeScript>(head, "TailNodes", nodes, "moveStep", 0.5f,
            "horzDirection", 1, "vertDirection", 0, "scoreText", Label("score"),
            "leftArrow", Object("leftArrow"), "rightArrow", Object("rightArrow"),
            "TopArrow", Object("topArrow"), "bottomArrow", Object("bottomArrow"),
            "numRows", 9, "numColums", 9, "gridSpacing", 1f, "maxNumSnakeNodes", 5,
            "gridStartPos", new Vector3(-4, 4, 0),
            "top", Object("top", 0, 4.5f).transform, "bottom", Object("bottom", 0, -4.5f).transform,
            "left", Object("left", -4.5f, 0).transform, "right", Object("right", 4.5f, 0).transform,
            "foodItem", food.transform, "infoStarText", Label("info", "Tap to Start"));
        Clips(snake, "moveSFX", "eatSFX", "gameOverSFX");
    }

    private static void Memory()
    {
        GameObject centre = Object("centre");
        ItemScript[] items = Enumerable.Range(0, 6).Select(i =>
        {
            GameObject item = Object("item" + i);
            item.AddComponent<SpriteRenderer>();
            return item.AddComponent<ItemScript>();
        }).ToArray();

        MemoryGameScript game = Script<MemoryGameScript>(Object("GameManager"), "memoryItems", items,
            "centrePosition", centre.transform, "gameInfoText", Label("info"), "radius", 3f,
            "infoStarText", Label("stars"), "scoreText", Label("score"));
        Clips(game, "gameOverSFX", "clickSFX", "gotSFX");
        // Each item gets its manager only after the manager exists, through a plain field.
        foreach (ItemScript item in items)
        {
            item.manager = game;
        }
    }

    private static void Basketball(GameObject camera)
    {
        GameObject ball = Object("ball");
        Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Collider2D>();
        // Eleven spots from x = -5 to 0 at y = -2, and eleven angles from 0.4 to 0.8 in steps of
        // 0.04.
        Transform[] spots = Enumerable.Range(0, 11).Select(i => Object("spot" + i, -5 + 0.5f * i, -2).transform).ToArray();
        float[] angles = Enumerable.Range(0, 11).Select(i => 0.4f + 0.04f * i).ToArray();
        GameObject arrow = Object("arrow");
        GameObject[] icons = Enumerable.Range(0, 5).Select(i => Object("ball" + i, -7 + 0.6f * i, 4)).ToArray();
        foreach (string hoopPart in new[] { "baskethoop", "hooptop", "hoopinside" })
        {
            // The three hoop parts share one position, and each gets a collider so that a trigger
            // command can name it.
            Object(hoopPart, 5, 2).AddComponent<Collider2D>();
        }
        Object("ground", 0, -3).AddComponent<Collider2D>();

        // The body keeps the default type, Dynamic, so the engine makes it fall from the first
        // frame unless a script changes that.
        BasketBallManager manager = Script<BasketBallManager>(Object("GameManager"), "basketBallRB", body,
            "minForce", 300f, "maxForce", 700f, "minballRadius", 1f, "maxballRadius", 2f, "arrow", arrow,
            "scoreText", Label("score", ":0"), "gameInfotext", Label("info"),
            "powerBarImg", Object("powerBar").AddComponent<Image>(), "powerChangeSpeed", 1f,
            "ballUIArray", icons, "ballPosArray", spots, "angleArray", angles);
        Clips(manager, "ballLaunchSFX", "ballScoredSFX", "ballResetSFX", "gameOverSFX");
        Clips(Script<BasketBallScript>(ball, "manager", manager), "ballHitSFX");
        Script<CameraFollow>(camera, "camera", camera.GetComponent<Camera>(), "target", ball, "easeFactor", 0.98f);
    }

    private static void Swap()
    {
        NumBoxScript[] boxes = Enumerable.Range(0, 16).Select(i =>
        {
            // A 4 by 4 grid one unit apart, filled row by row from the top left; for example, box
            // 5 sits at (-0.5, 0.5). At scale 0.9, a box's sprite bounds reach 0.45 from its
            // centre, so a tap in the 0.1 gap between boxes hits none.
            GameObject box = Object("box" + i, -1.5f + i % 4, 1.5f - i / 4);
            box.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            box.AddComponent<SpriteRenderer>();
            return Script<NumBoxScript>(box, "numText", box.AddComponent<Text>());
        }).ToArray();
        GameObject timeBar = Object("timeBar", 0, 3);
        // The bar starts at the full maxTimeBarScale of 4 given below.
        timeBar.transform.localScale = new Vector3(4, 0.2f, 1);

        SwapGameManager manager = Script<SwapGameManager>(Object("GameManager"), "boxArray", boxes,
            "timeBar", timeBar, "maxTimeBarScale", 4f, "waitTime", 3f, "maxGameWonDisplayTimer", 1.5f,
            "timeText", Label("time"), "gameInfoText", Label("info"));
        Clips(manager, "levelUpSFX", "gameOverSFX");
    }

    private static GameObject Object(string name, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    private static Text Label(string name, string text = "")
    {
        Text label = Object(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Adds the script and sets its fields, private ones too, from name and value pairs.
    /// </summary>
    private static T Script<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        T script = obj.AddComponent<T>();
        // Fields alternate name and value, so the array needs an even length.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(script, (string)fields[i], fields[i + 1]);
        }
        return script;
    }

    private static void Clips(object script, params string[] fields)
    {
        foreach (string field in fields)
        {
            // Each clip is named after its field, so a sound prints as "sfx" followed by that
            // field's name.
            Set(script, field, new AudioClip(field));
        }
    }

    private static void Set(object target, string field, object value)
    {
        // Private fields declared on a base class are not found on the runtime type. A name that
        // matches no field leaves GetField null and the call throws, as does a value of the wrong
        // type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .SetValue(target, value);
    }
}
