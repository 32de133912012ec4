/*
 * Lets game code register int, float or bool members so they can be watched and changed live from
 * the debug menu. AddDebugValue wraps a member expression in a DebugPointer through
 * CreateDebugPointerDisplayer and appends it to the list held by DebugMenu.Instance.ValuesWatcher.
 * On each GUI pass, OnDisplay drops pointers that are no longer alive and hands each remaining one
 * to a draw function picked by its value type. Both entry points do nothing outside debug builds.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using Object = System.Object;

public class DebugValuesWatcher : ADebugWatcher
{
    public class DebugPointerDisplayer
    {
        public DebugPointer Pointer;
        public string Name = string.Empty;
        public float Step = 1f;
    };

    private delegate void DisplayFunc(DebugPointerDisplayer displayer);
    /// <summary>
    /// Keyed by exact Type, so only int, bool and float values get a row; any other type is skipped
    /// without notice.
    /// </summary>
    private static readonly Dictionary<Type, DisplayFunc> PairTypeDisplayFunc = 
        new Dictionary<Type, DisplayFunc> { { typeof(int), DisplayInt }, { typeof(bool), DisplayBool }, { typeof(float), DisplayFloat }, };
    private const float ValueNameWidth = 60f;
    private const float ButtonWidth = 30f;
    private const float ButtonHeight = 30f;

    private List<DebugPointerDisplayer> DebugPointers = new List<DebugPointerDisplayer>();
    private Vector2 scrollPos = Vector2.zero;

    /// <summary>
    /// Returns null in non-debug builds, so callers must check the result. Name is left at its
    /// empty default here.
    /// </summary>
    public static DebugPointerDisplayer CreateDebugPointerDisplayer<TParent, TType>(object parentInstance, Expression<Func<TParent, TType>> propertyExpression, float step) where TType : struct
    {
        if (!Debug.isDebugBuild)
        {
            return null;
        }

        var newDebugValue = new DebugPointerDisplayer();

        var pointer = new DebugPointer();
        pointer.InitValue(parentInstance, propertyExpression);

        newDebugValue.Pointer = pointer;
        newDebugValue.Step = step;

        return newDebugValue;
    }

    public static void AddDebugValue<TParent, TType>(object parentInstance, Expression<Func<TParent, TType>> propertyExpression, float step) where TType : struct
    {
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // Registration does nothing until the menu has a ValuesWatcher, so values added before
        // then are dropped rather than kept for later.
        var valuesWatcher = DebugMenu.Instance.ValuesWatcher;
        if (valuesWatcher == null)
            return;

        var displayerToAdd = CreateDebugPointerDisplayer(parentInstance, propertyExpression, step);

        if (displayerToAdd != null)
        {
            valuesWatcher.DebugPointers.Add(displayerToAdd);
        }
    }

    public override void OnDisplay()
    {
        GUILayout.BeginVertical("Box");
        GUILayout.Label("Debug values Watcher", DebugMenu.Instance.TitleStyle);

        scrollPos = GUILayout.BeginScrollView(scrollPos);

        // Pruning before the loop keeps pointers that report IsAlive as false out of the draw
        // pass, and it avoids changing the list while the foreach enumerates it.
        DebugPointers.RemoveAll(x => !x.Pointer.IsAlive);
        foreach (var currPointer in DebugPointers)
        {
            DisplayPointer(currPointer);
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();
    }

    public override void Update()
    {
    }

    private static void DisplayInt(DebugPointerDisplayer pointerDisplayer)
    {
        GUILayout.BeginHorizontal();

        GUILayout.Label(pointerDisplayer.Pointer.ValueName + " : ");
        GUILayout.Label(((int)pointerDisplayer.Pointer.Value).ToString());

        bool btnPressed = GUILayout.Button("-", GUILayout.MinWidth(ButtonWidth), GUILayout.MaxWidth(ButtonWidth),
                                           GUILayout.MinHeight(ButtonHeight), GUILayout.MaxHeight(ButtonHeight));
        if (btnPressed)
        {
            // Step is truncated to int, so a step of 2.7 moves the value by 2, and a step below 1,
            // such as 0.5, leaves it unchanged.
            pointerDisplayer.Pointer.Value = ((int)pointerDisplayer.Pointer.Value - (int)pointerDisplayer.Step);
        }

        btnPressed = GUILayout.Button("+", GUILayout.MinWidth(ButtonWidth), GUILayout.MaxWidth(ButtonWidth),
                                      GUILayout.MinHeight(ButtonHeight), GUILayout.MaxHeight(ButtonHeight));

        if (btnPressed)
        {
            pointerDisplayer.Pointer.Value = ((int)pointerDisplayer.Pointer.Value + (int)pointerDisplayer.Step);
        }

        GUILayout.EndHorizontal();
    }

    private static void DisplayFloat(DebugPointerDisplayer pointerDisplayer)
    {
        GUILayout.BeginHorizontal();

        GUILayout.Label(pointerDisplayer.Pointer.ValueName + " : ");
        // N1 shows one decimal with group separators, so 1234.56 appears as 1,234.6 under an
        // English culture. Steps smaller than 0.05 may therefore leave the label looking the same.
        GUILayout.Label(((float)pointerDisplayer.Pointer.Value).ToString("N1"));

        bool btnPressed = GUILayout.Button("-", GUILayout.MinWidth(ButtonWidth), GUILayout.MaxWidth(ButtonWidth),
                                           GUILayout.MinHeight(ButtonHeight), GUILayout.MaxHeight(ButtonHeight));
        if (btnPressed)
        {
            pointerDisplayer.Pointer.Value = ((float)pointerDisplayer.Pointer.Value - pointerDisplayer.Step);
        }

        btnPressed = GUILayout.Button("+", GUILayout.MinWidth(ButtonWidth), GUILayout.MaxWidth(ButtonWidth),
                                      GUILayout.MinHeight(ButtonHeight), GUILayout.MaxHeight(ButtonHeight));

        if (btnPressed)
        {
            pointerDisplayer.Pointer.Value = ((float)pointerDisplayer.Pointer.Value + pointerDisplayer.Step);
        }

        GUILayout.EndHorizontal();
    }

    private static void DisplayBool(DebugPointerDisplayer pointerDisplayer)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(pointerDisplayer.Pointer.ValueName + " : ");

        // The toggle result is written back on every pass, not only on a click, so the pointer's
        // setter runs each frame.
        pointerDisplayer.Pointer.Value = GUILayout.Toggle((bool)pointerDisplayer.Pointer.Value, pointerDisplayer.Pointer.Value.ToString());
        GUILayout.EndHorizontal();
    }

    private static void DisplayPointer(DebugPointerDisplayer pointerDisplayer)
    {
        Type valueType = pointerDisplayer.Pointer.ValueType; 
        // The lookup uses the pointer's runtime ValueType, so a registered type with no entry
        // draws nothing.
        if (PairTypeDisplayFunc.ContainsKey(valueType))
        {
            PairTypeDisplayFunc[valueType](pointerDisplayer);
        }
    }
}
