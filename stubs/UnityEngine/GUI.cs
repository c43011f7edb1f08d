// Stand-in for the game engine's immediate-mode GUI (UnityEngine): nothing is drawn; each call of
// the frame is recorded, in screen pixels, so the host can show what a player would see.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name;
    }

    public static class GUI
    {
        public class Call
        {
            public string kind, name, text;
            public Rect rect;
            public Color color;   // GUI.color at the call

            /// <summary>Ends with the colour where it isn't opaque white.</summary>
            public override string ToString()
            {
                string shown = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:0},{3:0},{4:0},{5:0} {6}",
                    kind, name, rect.x, rect.y, rect.width, rect.height, text).TrimEnd();
                return color.Equals(Color.white) ? shown : string.Format(CultureInfo.InvariantCulture,
                    "{0} color {1},{2},{3},{4}", shown, color.r, color.g, color.b, color.a);
            }
        }

        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static readonly List<Call> calls = new List<Call>();
        static bool tapUsed;

        /// <summary>The host calls this when a frame begins.</summary>
        public static void NewFrame()
        {
            calls.Clear();
            tapUsed = false;
        }

        static Rect Record(string kind, string name, Rect position, string text)
        {
            Rect onScreen = matrix.Apply(position);
            calls.Add(new Call { kind = kind, name = name, rect = onScreen, text = text, color = color });
            return onScreen;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("Label", style.name, position, text);
        }

        /// <summary>True in the frame of a tap inside the button; the first such button takes the tap.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = Record("Button", style.name, position, text);
            float px = Input.mousePosition.x;
            float py = Screen.height - Input.mousePosition.y;
            if (!Input.mouseDown || tapUsed || px < r.xMin || px > r.xMax || py < r.yMin || py > r.yMax)
                return false;
            tapUsed = true;
            return true;
        }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            if (Input.inputString != "")
                text = Input.inputString.Length > maxLength ? Input.inputString.Substring(0, maxLength) : Input.inputString;
            Record("TextField", style.name, position, text);
            return text;
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
        {
            Record("Texture", image.name, position, "");
        }
    }
}
