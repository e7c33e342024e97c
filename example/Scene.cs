// Host: the scene, built in code as the editor would have set it up.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Registers the scene as build index 0 and loads it; games picks the mini-game templates
    /// (0 bird, 1 golf, 2 crab), all three when none is given.
    /// </summary>
    public static void Load(params int[] games)
    {
        SceneManager.scenes[0] = () => Build(games.Length > 0 ? games : new[] { 0, 1, 2 });
        SceneManager.LoadScene(0);
    }

    private static void Build(int[] games)
    {
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<CameraController>().transitionSpeed = 0.2f;

        var controller = new GameObject("GameController").AddComponent<GameController>();
        controller.tutorialText = new GameObject("Tutorial").AddComponent<Text>();
        var templates = new Func<GameObject>[] { Bird, Golf, Crab };
        controller.miniGames = games.Select(game => templates[game]()).ToArray();

        // Templates are kept inactive so that the loop leaves them alone.
        foreach (var template in controller.miniGames)
            template.SetActive(false);
    }

    private static GameObject Bird()
    {
        var root = new GameObject("BirdGame");
        var bird = Child(root, "Bird", -5, 0);
        bird.AddComponent<Rigidbody2D>().simulated = false;
        Collider<BoxCollider2D>(bird, 1, 1);
        var controller = bird.AddComponent<BirdController>();
        controller.speed = 4;
        controller.thrust = 300;
        return Home<PolygonCollider2D>(root);
    }

    private static GameObject Golf()
    {
        var root = new GameObject("GolfGame");
        var ball = Child(root, "Ball", -5, -3);
        var controller = root.AddComponent<GolfController>();
        controller.golfBall = ball.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(ball, 0.5f, 0.5f);
        ball.AddComponent<GolfBall>();
        controller.arrow = Child(root, "Arrow", -5, -3).transform;
        controller.powerLow = 200;
        controller.powerHigh = 600;
        controller.aimSpeed = 0.02f;
        return Home<CapsuleCollider2D>(root);
    }

    /// <summary>
    /// The crab's children stay LeftClaw, Body, RightClaw in that order: HomeObject counts on it.
    /// </summary>
    private static GameObject Crab()
    {
        var root = new GameObject("CrabGame");
        var crab = Child(root, "Crab", 0, -3);
        var controller = crab.AddComponent<CrabController>();
        controller.leftClaw = Claw(crab, "LeftClaw", -1, KeyCode.A, KeyCode.D, KeyCode.S);
        controller.body = Child(crab, "Body", 0, 0.5f);
        controller.body.AddComponent<SpriteRenderer>();
        controller.rightClaw = Claw(crab, "RightClaw", 1, KeyCode.J, KeyCode.L, KeyCode.K);
        controller.bodyOffset = new Vector2(0, 0.5f);

        var tide = Child(root, "Tide", 0, 3);
        var ebbFlow = tide.AddComponent<EbbFlow>();
        ebbFlow.postion = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        ebbFlow.start = new Vector2(-3, 0);
        ebbFlow.end = new Vector2(3, 0);
        Child(tide, "Wave", 0, 0).AddComponent<Rigidbody2D>().gravityScale = 0;
        return Home<PolygonCollider2D>(root);
    }

    private static GameObject Claw(GameObject crab, string name, float x, KeyCode left, KeyCode right, KeyCode action)
    {
        var claw = Child(crab, name, x, 0);
        claw.AddComponent<SpriteRenderer>();
        Collider<BoxCollider2D>(claw, 0.5f, 0.5f).isTrigger = true;
        var move = claw.AddComponent<KeyboardMove>();
        move.left = left;
        move.right = right;
        move.action = action;
        return claw;
    }

    /// <summary>
    /// The home is the template's last child: a full-height strip near the left edge, which a
    /// player coming in from the left meets at once and one from the right on its way across.
    /// </summary>
    private static GameObject Home<T>(GameObject root) where T : Collider2D, new()
    {
        var home = Child(root, "Home", -7, 0);
        Collider<T>(home, 1, 10);
        home.AddComponent<HomeObject>();
        return root;
    }

    private static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }

    private static T Collider<T>(GameObject owner, float width, float height) where T : Collider2D, new()
    {
        var collider = owner.AddComponent<T>();
        collider.size = new Vector2(width, height);
        return collider;
    }
}
