// The host's part that the engine would read from the scene file: the game's objects, built in
// code, with blank placeholders for the art (plain meshes, blank textures, named audio clips).
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Set at the start of Load. At and Cover project through it, so nothing can be placed by
    /// screen position until the camera exists.
    /// </summary>
    static Camera mainCamera;

    /// <summary>Builds the scene: templates stay inactive, the scene's objects are activated last.</summary>
    public static void Load()
    {
        var mainCameraObject = Make("Main Camera", new Vector3(0, 1, -3), typeof(Camera), typeof(ScreenManagerCamera));
        mainCameraObject.tag = "MainCamera";
        mainCamera = mainCameraObject.GetComponent<Camera>();
        var screenManager = Make("ScreenManager", Vector3.zero, typeof(Camera), typeof(ScreenManager));
        // This is the same 800x600 frame that At flips y against and that Cover's pixel rectangles
        // are given in.
        screenManager.GetComponent<ScreenManager>().itsStandardWidth = 800;
        screenManager.GetComponent<ScreenManager>().itsStandardHeight = 600;
        var helpCamera = Make("HelpCamera", new Vector3(0, 1, -3), typeof(Camera), typeof(HelpAction), typeof(ScreenManagerCamera), typeof(ScreenManagerGui));
        helpCamera.GetComponent<Camera>().enabled = false;
        var help = helpCamera.GetComponent<HelpAction>();
        // Each file is read from the Data folder beside the executable at load time, so a missing
        // file throws and the build stops.
        help.itsHelpTexts = new[] { "Help1.txt", "Help2.txt", "Help3.txt" }.Select(Text).ToArray();
        help.itsBackdrop = Blank("HelpBackdrop");

        var menu = Make("MenuPlane", Vector3.zero, typeof(MenuAction), typeof(ScreenManagerGui));
        // Covers the 120x120 pixel square from (44, 61) to (164, 181), one unit in front of the
        // camera.
        Cover(menu, 44, 61, 164, 181, 1);
        menu.GetComponent<MenuAction>().itsHoldTime = 2;
        menu.GetComponent<MenuAction>().itsVolumePicture = Enumerable.Range(0, 4).Select(i => Blank("Volume" + i)).ToArray();
        var breakEffect = Make("BreakEffect", Vector3.zero, typeof(TargetBreakAction));
        var target = Make("GameTarget", Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(TargetAction), typeof(MeshCracker), typeof(TextureAlternater));
        target.tag = "GameTarget";
        target.GetComponent<MeshFilter>().sharedMesh = target.GetComponent<MeshCollider>().sharedMesh = Board();
        var defaultTexture = Blank("DefaultTarget");
        target.GetComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = defaultTexture };
        var targetAction = target.GetComponent<TargetAction>();
        targetAction.itsBreakEffect = breakEffect;
        targetAction.itsPhysicMaterial = new PhysicMaterial();
        targetAction.itsBallSoundClip = new AudioClip { name = "TargetBallSound" };
        targetAction.itsBallSoundVolume = 1;
        // Four balls named Ball0 to Ball3, in the order of these colours: red, blue, green,
        // yellow.
        var balls = new[] { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(0, 1, 0, 1), new Color(1, 1, 0, 1) }.Select((color, i) =>
        {
            var ball = Make("Ball" + i, Vector3.zero, typeof(MeshRenderer), typeof(Rigidbody), typeof(BoxCollider), typeof(BallAction));
            ball.tag = "GameBall";
            ball.GetComponent<MeshRenderer>().sharedMaterial = new Material { color = color };
            // Kinematic and without gravity, so the physics step leaves each ball where it is
            // until a script moves it.
            ball.GetComponent<Rigidbody>().isKinematic = true;
            ball.GetComponent<Rigidbody>().useGravity = false;
            ball.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
            return ball;
        }).ToArray();
        var dummy = Make("DummyTarget", new Vector3(0.8f, 0.4f, 0), typeof(MeshRenderer), typeof(DummyTargetAction), typeof(TextureAlternater));
        dummy.GetComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = defaultTexture };

        // Sits 5 units in front of the camera at pixel (40, 35) from the top left.
        var cube = Make("MasterControll", At(40, 35, 5), typeof(MeshRenderer), typeof(BoxCollider), typeof(GameWorldController),
            typeof(ScoreManager), typeof(CubeMotor), typeof(TextureAltMaster), typeof(ScreenManagerGui));
        cube.transform.localScale = Vector3.one * 0.5f;
        cube.GetComponent<MeshRenderer>().sharedMaterial = new Material();
        var world = cube.GetComponent<GameWorldController>();
        world.itsMenuPlane = menu;
        world.itsGameTarget = target;
        world.itsStartPlane = Make("StartPlane", new Vector3(0, -1.4f, 0.5f), typeof(MessagePlaneAction));
        world.itsEndPlane = Make("EndPlane", new Vector3(0, -1.4f, 0.5f), typeof(MessagePlaneAction));
        cube.GetComponent<TextureAltMaster>().itsDefaultTexture = defaultTexture;
        cube.GetComponent<TextureAltMaster>().itsDummyTarget = dummy;
        var launcher = Make("Launcher", Vector3.zero, typeof(LauncherAction), typeof(ScreenManagerGui));
        // Covers the lower half of the screen, from (0, 300) to (800, 600), 0.2 units in front of
        // the camera.
        Cover(launcher, 0, 300, 800, 600, 0.2f);
        launcher.GetComponent<LauncherAction>().itsGameBalls = balls;
        var floor = Make("Floor", Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(PlaneToOctagon), typeof(WallAction));
        var wall = Make("Wall", new Vector3(0, 5, 6), typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(PlaneToSquare), typeof(WallAction));
        wall.transform.rotation = Quaternion.Euler(-90, 0, 0);
        foreach (var sounding in new[] { floor, wall }.Select(o => o.GetComponent<WallAction>()))
        {
            sounding.itsBallSoundClip = new AudioClip { name = "BallSound" };
            sounding.itsFragmentSoundClip = new AudioClip { name = "FragmentSound" };
            sounding.itsBallSoundVolume = sounding.itsFragmentSoundVolume = 0.5f;
        }
        var catcher = Make("BallCatcher", new Vector3(0, 0.5f, 5.5f), typeof(BallCatcherAction));
        Box(catcher, new Vector3(10, 1, 0.5f)).isTrigger = true;
        catcher.GetComponent<BallCatcherAction>().itsBallEffect = Make("BallEffect", Vector3.zero, typeof(TargetBreakAction));
        var cleaner = Make("Cleaner", new Vector3(0, -3, 0), typeof(CleanerAction));
        // The box spans y from -4 to -2, below the floor at y 0, and 200 units across in x and z.
        Box(cleaner, new Vector3(200, 2, 200)).isTrigger = true;
        var version = Make("VersionDisplay", Vector3.zero, typeof(VersionDisplay), typeof(ScreenManagerGui));
        version.GetComponent<VersionDisplay>().itsVersionText = Text("Version.txt");
        var capture = Make("ScreenCapture", Vector3.zero, typeof(ScreenCapture));

        // Only these objects are activated, and only now, so every field above is set before their
        // behaviours awake. The menu, target, balls, dummy, effects and message planes stay
        // inactive as templates held by other components.
        foreach (var o in new[] { mainCameraObject, screenManager, helpCamera, cube, launcher, floor, wall, catcher, cleaner, version, capture }) o.SetActive(true);
    }

    /// <summary>An inactive object with the components; like the engine's loader, no style field is left empty.</summary>
    static GameObject Make(string name, Vector3 position, params Type[] types)
    {
        var o = new GameObject(name);
        // Deactivated before any component is added, so no behaviour awakes before Load has filled
        // in its fields.
        o.SetActive(false);
        o.transform.position = position;
        foreach (var component in types.Select(o.AddComponent))
        {
            // Every public GUIStyle field gets a fresh style, replacing any set by its
            // initializer.
            foreach (var field in component.GetType().GetFields().Where(f => f.FieldType == typeof(GUIStyle))) field.SetValue(component, new GUIStyle());
        }
        return o;
    }

    static BoxCollider Box(GameObject o, Vector3 size)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>The point at a screen pixel from the top left of 800x600, depth units in front of the main camera.</summary>
    static Vector3 At(float x, float y, float depth)
    {
        // Screen y counts up from the bottom, so the pixel y is flipped against a 600-pixel
        // height.
        var ray = mainCamera.ScreenPointToRay(new Vector3(x, 600 - y, 0));
        // Travels along the ray until z has moved by depth, so depth is measured along z, not
        // along the ray. A ray with no z part divides by zero.
        return ray.origin + ray.direction * (depth / ray.direction.z);
    }

    /// <summary>Places the object with a flat box collider over a screen area, depth units in front of the main camera.</summary>
    static void Cover(GameObject o, float left, float top, float right, float bottom, float depth)
    {
        Vector3 a = At(left, top, depth), b = At(right, bottom, depth);
        o.transform.position = (a + b) * 0.5f;
        // a is the top left and b the bottom right, so both sizes are positive. The box has no
        // depth.
        Box(o, new Vector3(b.x - a.x, a.y - b.y, 0));
    }

    /// <summary>An upright 0.6 square facing the camera, as four triangles around its centre.</summary>
    static Mesh Board()
    {
        var board = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(-0.3f, -0.3f, 0), new Vector3(-0.3f, 0.3f, 0), new Vector3(0.3f, 0.3f, 0), new Vector3(0.3f, -0.3f, 0) },
            uv = new[] { new Vector2(0.5f, 0.5f), new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) },
            triangles = new[] { 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 4, 1 },
        };
        // The bounds matter because the mesh collider takes its local bounds from this mesh.
        board.RecalculateBounds();
        board.RecalculateNormals();
        return board;
    }

    static Texture2D Blank(string name) => new Texture2D(16, 16) { name = name };

    static TextAsset Text(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))) { name = file };
}
