/*
 * On-screen console drawn with IMGUI. Awake subscribes HandleLog to Unity's log callback, and
 * every message is stored in a list. OnGUI draws a window over the top quarter of the screen that
 * lists messages colored by type, with stack traces for exceptions. The window has Clear, Close
 * and Collapse controls. Closing hides it until the next error or exception opens it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LogToScreen : MonoBehaviour
{
    /// <summary>
    /// Awake sets this again from the screen size at that time.
    /// </summary>
    private static Rect windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);

    private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    private static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");

    /// <summary>
    /// Every LogType needs an entry here, because DrawLogsList indexes the dictionary directly and
    /// a missing key would throw.
    /// </summary>
    private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
    {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow },
    };

    struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }

    private List<Log> logs = new List<Log>();
    private Vector2 scrollPosition;
    private bool collapse;
    public bool m_DrawWindow = true;

    private void Awake()
    {
        Application.logMessageReceived += HandleLog;
        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    }

    private void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void OnGUI()
    {
        // These sizes go into the shared skin each frame, so they apply to every IMGUI control
        // drawn with it afterwards.
        GUI.skin.label.fontSize = 30;
        GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;       
        GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = 50;
        GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;
        GUI.skin.toggle.fixedWidth = 200;
        if (m_DrawWindow)
        {
            // The rect returned after layout is stored back, so the window keeps its position and
            // size from frame to frame.
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }
    }

    void DrawConsoleWindow(int windowID)
    {
        DrawLogsList();
        DrawToolbar();
    }

    void DrawLogsList()
    {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        for (int i = 0; i < logs.Count; i++)
        {
            Log log = logs[i];

            // Combine identical messages if collapse option is chosen.
            if (collapse && i > 0)
            {
                // Collapse hides only a message equal to the one just before it. For example, A,
                // A, B, A shows as A, B, A.
                string previousMessage = logs[i - 1].message;

                if (log.message == previousMessage)
                {
                    continue;
                }
            }

            // The label color is shared skin state, so it is set again for each entry.
            GUI.skin.label.normal.textColor = logTypeColors[log.type];

            if (log.type == LogType.Exception)
            {
                GUILayout.Label(log.message + "\n" + log.stackTrace);
            }
            else
            {
                GUILayout.Label(log.message);
            }
        }

        GUILayout.EndScrollView();
    }

    void DrawToolbar()
    {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button(clearLabel))
        {
            logs.Clear();
        }

        if (GUILayout.Button(closeLabel))
        {
            m_DrawWindow = false;
        }

        collapse = GUILayout.Toggle(collapse, collapseLabel);

        GUILayout.EndHorizontal();
    }

    void HandleLog(string message, string stackTrace, LogType type)
    {
        if (!m_DrawWindow)
        {
            // Only errors and exceptions reopen a closed console; other messages are still
            // recorded while it is hidden.
            m_DrawWindow = type == LogType.Exception || type == LogType.Error;
        }
        logs.Add(new Log()
        {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });
    }
}
