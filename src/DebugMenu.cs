/*
 * Runs a persistent, single-instance debug overlay that cycles through a fixed list of watcher
 * panels. A press that starts inside an invisible screen region and is held for more than 0.5 s,
 * without drifting more than 25 pixels, toggles the overlay. While it is shown, Update forwards to
 * the current viewer, and OnGUI scales IMGUI to a virtual canvas and draws PREV/NEXT buttons
 * followed by that viewer. Each change of the visible viewer, whether from toggling or from
 * navigation, calls OnEndDisplay on the old one and OnBeginDisplay on the new one. Outside debug
 * builds the object destroys itself in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// These are virtual GUI units: OnGUI divides the real screen size by them, so a 1420x800
    /// landscape screen gives a scale of 2 on both axes.
    /// </summary>
    public const float NativeScreenWidth = 710.0f;  // only for data sake, not the screen size!, look at the matrix computation below for definition
    public const float NativeScreenHeight = 400.0f;

    public const float NativeScreenPortraitWidth = 400.0f;  // only for data sake, not the screen size!, look at the matrix computation below for definition
    public const float NativeScreenPortraitHeight = 710.0f;

    /// <summary>
    /// The menu area is 710 * 0.4 = 284 units wide and 400 high; OnGUI uses the landscape sizes for
    /// it even in portrait.
    /// </summary>
    public const float GUIWidthRatio = 0.4f;

    public const float TimeBeforeDisplay = 0.5f;
    /// <summary>
    /// Measured in screen pixels and compared squared, so the press is cancelled once it moves past
    /// 25 px.
    /// </summary>
    public const float LongClickMaxDist = 25.0f;

    public const float MinNavButtonHeight = 50.0f;


    private static DebugMenu _instance = null;


    public bool IsDisplayed { get; private set; }

    /// <summary>
    /// Awake multiplies these ratios by the screen size once, so from then on the rect holds pixels
    /// and is tested against Input.mousePosition; a later resolution change does not rescale it.
    /// </summary>
    public Rect InvisibleButtonPos = new Rect(0, 0.75f, 0.25f, 0.25f);  // Ratio of width and height, from top-left of the screen

    /// <summary>
    /// Index into Viewers, wrapped at both ends by the navigation methods.
    /// </summary>
    private int currentViewer = 0;
    [HideInInspector]
    public GUIStyle TitleStyle = new GUIStyle();

    /// <summary>
    /// The same instance is added to Viewers in Start and returned by ValuesWatcher, so values set
    /// through the property appear in that panel.
    /// </summary>
    private DebugValuesWatcher valuesWatcher = new DebugValuesWatcher();
    private List<ADebugWatcher> Viewers = new List<ADebugWatcher>();

    private float switchTimer = 0;
    private bool trySwitchDisplay = false;
    private Vector3 initMousePosition = Vector3.zero;


    public DebugValuesWatcher ValuesWatcher { get { return valuesWatcher; } }

    void Awake()
    {
        if (Debug.isDebugBuild == false) {
            Destroy(gameObject);
            return;
        }

        // The first instance claims the slot and survives scene loads; any later duplicate
        // destroys itself and returns before touching styles or the button rect.
        if (_instance == null || _instance == this) {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            Destroy(gameObject);
            return;
        }

        TitleStyle.fontStyle = FontStyle.Bold;
        TitleStyle.normal.textColor = Color.white;

        // Example: on a 1280x720 screen the default ratios become x 0, y 540, width 320, height
        // 180.
        InvisibleButtonPos.width *= Screen.width;
        InvisibleButtonPos.x *= Screen.width;
        InvisibleButtonPos.height *= Screen.height;
        InvisibleButtonPos.y *= Screen.height;
    }

	void Start()
	{
        // Insertion order is the PREV/NEXT cycling order, and index 0 is shown first.
        Viewers.Add(new GeneralInfosWatcher());
        Viewers.Add(new TextureInfosWatcher());
        Viewers.Add(new AssetBundleWatcher());
        Viewers.Add(valuesWatcher);
        Viewers.Add(new ConsoleWatcher());
        Viewers.Add(new ApiNetworkWatcher());
        Viewers.Add(new AdminToolWatcher());
	}

    /// <summary>
    /// Events Call
    /// </summary>

    private void goToNextMenu()
    {
        Viewers[currentViewer].OnEndDisplay();
        currentViewer += 1;
        // Wraps forward: with seven viewers, index 6 + 1 = 7 becomes 0.
        if (currentViewer >= Viewers.Count)
            currentViewer = 0;
        Viewers[currentViewer].OnBeginDisplay();
    }

    private void goToPreviousMenu()
    {
        Viewers[currentViewer].OnEndDisplay();
        currentViewer -= 1;
        if (currentViewer < 0)
            currentViewer = Viewers.Count - 1;
        Viewers[currentViewer].OnBeginDisplay();
    }

    private void updateSwitchDisplayed()
    {
        // A press arms the toggle only if it begins inside the rect; holding a press that started
        // elsewhere does nothing.
        if (Input.GetMouseButtonDown(0) && InvisibleButtonPos.Contains(Input.mousePosition)) {
            trySwitchDisplay = true;
            initMousePosition = Input.mousePosition;
        }

        if (trySwitchDisplay && Input.GetMouseButton(0)) {
            // Drifting too far disarms, but the timer still advances this frame; the next frame
            // takes the else branch and resets it.
            if ((initMousePosition - Input.mousePosition).sqrMagnitude > LongClickMaxDist * LongClickMaxDist)
                trySwitchDisplay = false;

            switchTimer += Time.deltaTime;
            // At 60 fps this fires after roughly 30 held frames; clearing the flag means the user
            // must press again to toggle back.
            if (switchTimer > TimeBeforeDisplay) {
                switchTimer = 0;
                trySwitchDisplay = false;

                IsDisplayed = !IsDisplayed;

                if (IsDisplayed) {
                    Viewers[currentViewer].OnBeginDisplay();
                } else {
                    Viewers[currentViewer].OnEndDisplay();
                }
            }
        } else {
            // Releasing the button or not being armed resets the timer, so the hold must be
            // continuous.
            switchTimer = 0;
        }
    }


    void Update()
    {
        updateSwitchDisplayed();
        if (IsDisplayed)
            Viewers[currentViewer].Update();
    }

    void OnGUI()
    {
        if (IsDisplayed) {
            // A square screen counts as landscape.
            bool isPortrait = Screen.width < Screen.height;
            float inverseW = (float)Screen.width / (isPortrait ? NativeScreenPortraitWidth : NativeScreenWidth);
            float inverseH = (float)Screen.height / (isPortrait ? NativeScreenPortraitHeight : NativeScreenHeight);
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(inverseW, inverseH, 1));

            GUILayout.BeginArea(new Rect(0, 0, NativeScreenWidth * GUIWidthRatio, NativeScreenHeight));

            GUILayout.BeginHorizontal();

            if (GUILayout.Button("PREV", GUILayout.MinHeight(MinNavButtonHeight)))    goToPreviousMenu();
            if (GUILayout.Button("NEXT", GUILayout.MinHeight(MinNavButtonHeight)))    goToNextMenu();

            GUILayout.EndHorizontal();

            Viewers[currentViewer].OnDisplay();
            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// STATIC HELPERS
    /// </summary>
    static public string GetStringForMemorySize(UInt32 memorySize)
    {
        // Units are decimal and the division truncates: 1,500,000 gives "1 Mbytes", and the UInt32
        // maximum gives "4 Gbytes".
        if (memorySize < 1000)
            return (memorySize / 1).ToString() + " bytes";
        if (memorySize < 1000000)
            return (memorySize / 1000).ToString() + " Kbytes";
        if (memorySize < 1000000000)
            return (memorySize / 1000000).ToString() + " Mbytes";
        return (memorySize / 1000000000).ToString() + " Gbytes";
    }

    public static DebugMenu Instance
    {
        get
        {
            // Looks for an existing component in the scene first and creates a new GameObject only
            // if none is found.
            if (_instance == null) {
                _instance = FindObjectOfType<DebugMenu>();
                if (_instance == null) {
                    GameObject gameObj = new GameObject("Generated DebugMenu");
                    _instance = gameObj.AddComponent<DebugMenu>();
                }
            }

            return _instance;
        }
    }
}
