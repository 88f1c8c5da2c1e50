// Engine stand-in (not Unity): the player's stdin commands (click, tap, swipe, drag, type, wait, screen, quit) and the text screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Player
{
    internal static class Commands
    {
        /// <summary>Runs one command line; returns seconds to wait before the next command.</summary>
        internal static double Run(string line, out bool quit)
        {
            quit = false;
            line = line.Trim();
            if (line.Length == 0) return 0;
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            try
            {
                switch (verb)
                {
                    case "click": Click(rest); return 0;
                    case "tap": return Touch(rest, false);
                    case "swipe": return Touch(rest, true);
                    case "type": Type(rest); return 0;
                    case "drag": Drag(rest); return 0;
                    case "screen": Screen(); return 0;
                    case "quit": quit = true; return 0;
                    case "wait":
                        if (double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out double s) && s >= 0) return s;
                        Console.WriteLine("error: wait needs a number of seconds");
                        return 0;
                    default:
                        Console.WriteLine("error: unknown command " + verb);
                        return 0;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + verb + " failed: " + e.Message);
                Console.Error.WriteLine(e);
                return 0;
            }
        }

        /// <summary>`click TEXTPATH/LINK`: a text shown at TEXTPATH (of those there, the one) whose &lt;link&gt; shows LINK (its tags left out), else null.</summary>
        private static TMPro.TMP_Text LinkedText(string path, out int link)
        {
            link = -1;
            int slash = path.LastIndexOf('/');
            if (slash <= 0 || PlayerLoopStandIn.FindActiveByPath(path) != null) return null;
            string at = path.Substring(0, slash).Trim('/'), shown = path.Substring(slash + 1);
            foreach (GameObject go in PlayerLoopStandIn.AllGameObjects())
            {
                TMPro.TMP_Text text = go.activeInHierarchy ? go.GetComponent<TMPro.TMP_Text>() : null;
                if (text == null || PathOf(go) != at) continue;
                link = System.Array.FindIndex(text.textInfo.linkInfo, l => System.Text.RegularExpressions.Regex.Replace(l.GetLinkText(), "<[^<>]*>", "") == shown);
                if (link >= 0) return text;
            }
            return null;
        }

        private static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        private static GameObject Find(string path)
        {
            GameObject go = path.Length == 0 ? null : PlayerLoopStandIn.FindActiveByPath(path);
            if (go == null) Console.WriteLine("error: no active object at " + path);
            return go;
        }

        /// <summary>A tap: pointer down, up and click on the object's handlers (the first object up the hierarchy that has one).</summary>
        private static void Click(string path)
        {
            TMPro.TMP_Text linked = LinkedText(path, out int link);
            GameObject go = linked != null ? linked.gameObject : Find(path);
            if (go == null) return;
            PointerEventData data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1, eligibleForClick = true };
            Vector2 pos = linked != null ? TMPro.TMP_TextUtilities.LinkPoint(linked, link, null) : RectTransformUtility.WorldToScreenPoint(null, go.transform.position);
            data.position = pos;
            data.pressPosition = pos;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = pos };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            GameObject down = Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            data.pointerPress = down;
            data.rawPointerPress = go;
            GameObject up = Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            GameObject clicked = Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            if (down != null || up != null || clicked != null) return;
            Camera camera = Camera.main;
            if (go.transform is RectTransform || camera == null) Console.WriteLine("error: nothing to click at " + path);
            else
            {
                Vector2 at = camera.WorldToScreenPoint(go.transform.position);
                Tap(at, at, 0f);
            }
        }

        /// <summary>
        /// A finger on the screen (pixels from the bottom left): `tap X Y` touches and lifts; `swipe X1 Y1 X2 Y2 [SECONDS]`
        /// touches at the first point, moves to the second, holds there (default 1 s) and lifts. Returns the seconds it takes.
        /// </summary>
        private static double Touch(string rest, bool drag)
        {
            string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float[] v = new float[a.Length];
            for (int i = 0; i < a.Length; i++)
                if (!float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) a = new string[0];
            if (a.Length != (drag ? 4 : 2) && !(drag && a.Length == 5))
            {
                Console.WriteLine(drag ? "error: swipe needs X1 Y1 X2 Y2 [SECONDS]" : "error: tap needs X Y");
                return 0;
            }
            float hold = drag ? (a.Length == 5 ? v[4] : 1f) : 0f;
            Vector2 from = new Vector2(v[0], v[1]);
            Tap(from, drag ? new Vector2(v[2], v[3]) : from, hold);
            return hold;
        }

        /// <summary>Feeds the touch: down at from, moved to to (held for hold seconds when it moves), up at to.</summary>
        private static void Tap(Vector2 from, Vector2 to, float hold)
        {
            Input.Feed(new Touch { position = from, phase = TouchPhase.Began });
            if (to != from) Input.Feed(new Touch { position = to, phase = TouchPhase.Moved }, hold);
            Input.Feed(new Touch { position = to, phase = TouchPhase.Ended });
        }

        /// <summary>
        /// `drag PATH DX DY`: a drag of the object by DX DY: begin, one move and end on the object's drag handlers (the first object up the
        /// hierarchy that has them); before the end the pointer enters the object it is dropped on, which the end's raycast gives.
        /// </summary>
        private static void Drag(string rest)
        {
            string[] args = rest.Split(' ');
            GameObject go = Find(args[0]);
            if (go == null) return;
            float dx = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 0;
            float dy = args.Length > 2 ? float.Parse(args[2], CultureInfo.InvariantCulture) : 0;
            PointerEventData data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, delta = new Vector2(dx, dy) };
            data.position = RectTransformUtility.WorldToScreenPoint(null, go.transform.position) + data.delta;
            GameObject begin = Execute<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            GameObject drag = Execute<IDragHandler>(go, h => h.OnDrag(data));
            GameObject over = DropTarget(data.position, go.transform);
            if (over != null)
            {
                data.pointerCurrentRaycast = new RaycastResult { gameObject = over, screenPosition = data.position };
                Execute<IPointerEnterHandler>(over, h => h.OnPointerEnter(data));
            }
            GameObject end = Execute<IEndDragHandler>(go, h => h.OnEndDrag(data));
            if (begin == null && drag == null && end == null) Console.WriteLine("error: nothing to drag at " + args[0]);
        }

        /// <summary>The object under the point that takes pointer events (the last made of them), outside the dragged one; null when none.</summary>
        private static GameObject DropTarget(Vector2 point, Transform dragged)
        {
            GameObject over = null;
            foreach (GameObject o in PlayerLoopStandIn.AllGameObjects())
            {
                Transform t = o.transform;
                while (t != null && t != dragged) t = t.parent;
                if (t == null && o.activeInHierarchy && o.transform is RectTransform rect && RectTransformUtility.RectangleContainsScreenPoint(rect, point)
                    && Array.Exists(o.GetComponents<Component>(), c => c is IEventSystemHandler)) over = o;
            }
            return over;
        }

        /// <summary>Calls the handlers of the first object from go upwards that has an active one; returns that object.</summary>
        private static GameObject Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<T> handlers = new List<T>();
                foreach (Component c in t.gameObject.GetComponents<Component>())
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
                if (handlers.Count == 0) continue;
                foreach (T h in handlers) call(h);
                return t.gameObject;
            }
            return null;
        }

        /// <summary>Types into the object's input field: sets its text (firing onValueChanged) then ends the edit (onEndEdit); on a slider, drags it to the number typed.</summary>
        private static void Type(string rest)
        {
            int sp = rest.IndexOf(' ');
            string path = sp < 0 ? rest : rest.Substring(0, sp);
            string text = sp < 0 ? "" : rest.Substring(sp + 1);
            GameObject go = Find(path);
            if (go == null) return;
            Component target = null;
            foreach (Component c in go.GetComponents<Component>())
                if (TextProperty(c) != null && (target == null || Member(c, "onEndEdit") != null && Member(target, "onEndEdit") == null)) target = c;
            if (target == null)
            {
                foreach (Component c in go.GetComponents<Component>())
                    if (IsA(c, "Slider")) { c.GetType().GetProperty("value").SetValue(c, float.Parse(text, CultureInfo.InvariantCulture)); return; }
                Console.WriteLine("error: no text field at " + path);
                return;
            }
            TextProperty(target).SetValue(target, text);
            if (Member(target, "onEndEdit") is UnityEvent<string> endEdit) endEdit.Invoke(text);
        }

        private static PropertyInfo TextProperty(Component c)
        {
            PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public, null, typeof(string), System.Type.EmptyTypes, null);
            return p != null && p.CanWrite ? p : null;
        }

        private static object Member(object o, string name)
        {
            System.Type t = o.GetType();
            PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(o);
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            return f != null ? f.GetValue(o) : null;
        }

        /// <summary>Every active object with a UI component: "path | value" (text, slider value or toggle state), or just the path.</summary>
        private static void Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("== screen ==");
            foreach (GameObject root in PlayerLoopStandIn.Roots())
                if (root.activeInHierarchy) Walk(root.transform, root.name, sb);
            sb.AppendLine("== end ==");
            Console.Write(sb.ToString());
        }

        private static void Walk(Transform t, string path, StringBuilder sb)
        {
            bool ui = false;
            string text = null, value = null, state = null;
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (!(c is UIBehaviour)) continue;
                ui = true;
                string n = c.GetType().Name;
                if (IsA(c, "InputField") || IsA(c, "TMP_InputField")) text = (string)Member(c, "text");
                else if (text == null && (IsA(c, "Text") || IsA(c, "TMP_Text"))) text = (string)Member(c, "text");
                else if (IsA(c, "Slider")) value = Convert.ToSingle(Member(c, "value")).ToString(CultureInfo.InvariantCulture);
                else if (IsA(c, "Toggle")) state = (bool)Member(c, "isOn") ? "on" : "off";
            }
            if (ui)
            {
                string v = text ?? value ?? state;
                sb.AppendLine(v == null ? path : path + " | " + v.Replace("\r", "").Replace("\n", "\\n"));
            }
            foreach (Transform ch in t)
                if (ch.gameObject.activeSelf) Walk(ch, path + "/" + ch.name, sb);
        }

        private static bool IsA(object o, string typeName)
        {
            for (System.Type t = o.GetType(); t != null; t = t.BaseType) if (t.Name == typeName) return true;
            return false;
        }
    }
}
