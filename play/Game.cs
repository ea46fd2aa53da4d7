// The start, as an API the program and the tests share: boot, load a scene, do a player's action, read the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    public const float Settle = 1f;
    static Dictionary<FieldInfo, object> statics;

    // A fresh engine and game state, PlayerPrefs kept in prefsPath, the prefabs registered and the scenes built on
    // load; Random seeded so the same actions give the same game.
    public static void Boot(string prefsPath, int seed = 1)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        // A new process: the game's static fields back to their first values (a type initializer does not run twice).
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(Commondata).Assembly.GetTypes().Where(x => !x.ContainsGenericParameters))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) statics[f] = Copy(f.GetValue(null));
        }
        foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, Copy(s.Value));
        PlayerPrefs.path = prefsPath;
        Prefabs.Register();
        Scenes.Subscribe();
    }

    static object Copy(object v)
    {
        return v is Array a ? a.Clone() : v is System.Collections.IList && v.GetType().IsGenericType ? Activator.CreateInstance(v.GetType(), v) : v;
    }

    // Points the game's two servers (G.save_server_url, G.ads_server_url) at the server stand-in: a port or a base URL.
    public static void UseServer(string urlOrPort)
    {
        string b = int.TryParse(urlOrPort, out int port) ? "http://127.0.0.1:" + port + "/" : urlOrPort.TrimEnd('/') + "/";
        G.save_server_url = b + "gdata/";
        G.ads_server_url = b + "ads/";
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(Settle);
    }

    // One action line: click <object name or path> | pick <dropdown> <item> | touch x y | drag x1 y1 x2 y2 | key <KeyCode> | wait <seconds>.
    // Returns null when done, else what went wrong.
    public static string Do(string line)
    {
        string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return null;
        float[] n = a.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        switch (a[0])
        {
            case "click":
                string path = line.Trim().Substring(5).Trim();
                GameObject go = Find(path);
                if (go == null) return "nothing named " + path + " on screen";
                Click(go);
                break;
            case "pick":
                string item = string.Join(" ", a.Skip(2));
                GameObject list = item.Length > 0 ? Find(a[1]) : null;
                Dropdown d = list != null ? list.GetComponent<Dropdown>() : null;
                if (d == null) return "pick <dropdown> <item>";
                int index = d.options.FindIndex(o => o.text == item);
                if (index < 0) return "no item " + item + " in " + a[1];
                d.value = index;
                break;
            case "touch":
                if (n.Length != 2 || n.Any(float.IsNaN)) return "touch x y";
                Tap(n[0], n[1]);
                break;
            case "drag":
                if (n.Length != 4 || n.Any(float.IsNaN)) return "drag x1 y1 x2 y2";
                Drag(n[0], n[1], n[2], n[3]);
                break;
            case "key":
                if (a.Length != 2 || !Enum.TryParse(a[1], true, out KeyCode key)) return "key <KeyCode>";
                Input.PressKey(key);
                Engine.Frame();
                break;
            case "wait":
                if (n.Length != 1 || float.IsNaN(n[0])) return "wait <seconds>";
                Engine.Step(n[0]);
                return null;
            default:
                return "unknown action " + a[0];
        }
        Engine.Step(Settle);
        return null;
    }

    // What a tap on the object does: a Button's OnClick, a Toggle or Slider flip, else NGUI's OnClick message.
    public static void Click(GameObject go)
    {
        Button b = go.GetComponent<Button>();
        Toggle t = go.GetComponent<Toggle>();
        Slider s = go.GetComponent<Slider>();
        if (b != null) b.Click();
        else if (t != null) t.isOn = !t.isOn;
        else if (s != null) s.value = s.value > 0 ? 0 : 1;
        else UIEventListener.Get(go).Click();
    }

    static void Touch(Vector2 p, TouchPhase phase)
    {
        Input.SetTouches(new Touch { position = p, phase = phase });
        Input.SetMouse(p);
        Engine.Frame();
    }

    static void Release(Vector2 p)
    {
        Input.SetTouches();
        Input.SetMouse(p);
        Engine.Frame();
    }

    public static void Tap(float x, float y)
    {
        Vector2 p = new Vector2(x, y);
        Touch(p, TouchPhase.Began);
        for (int i = 0; i < 3; i++) Touch(p, TouchPhase.Stationary);
        Touch(p, TouchPhase.Ended);
        Release(p);
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
        Touch(a, TouchPhase.Began);
        for (int i = 1; i <= 10; i++) Touch(Vector2.Lerp(a, b, i / 10f), TouchPhase.Moved);
        Touch(b, TouchPhase.Ended);
        Release(b);
    }

    static string Clean(string name)
    {
        return name.Replace("(Clone)", "").Trim();
    }

    // An active object by name or path ("Popup/Button"); names match without "(Clone)"; the newest wins.
    public static GameObject Find(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found != null) return found;
        string[] parts = path.Split('/');
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            Transform x = t;
            int i = parts.Length - 1;
            while (i >= 0 && x != null && Clean(x.name) == parts[i]) { x = x.parent; i--; }
            if (i < 0) found = t.gameObject;
        }
        return found;
    }

    public static T Owner<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    static string P(Vector3 v)
    {
        return "(" + Mathf.RoundToInt(v.x) + "," + Mathf.RoundToInt(v.y) + ")";
    }

    // An image's picture: its sprite, and its tint where not white (#RRGGBB, then alpha when not opaque).
    static string Pic(Image i)
    {
        Color c = i.color;
        return i.sprite.name + (c == Color.white ? "" : "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Take(c.a == 1 ? 3 : 4).Select(v => Mathf.RoundToInt(v * 255).ToString("X2"))));
    }

    // Whether a point is within the camera's view (about it, as the screen's portrait frame).
    static bool InView(Vector3 p)
    {
        Camera cam = Camera.main;
        return cam == null || Mathf.Abs(p.x - cam.transform.position.x) <= 300 && Mathf.Abs(p.y - cam.transform.position.y) <= 450;
    }

    // What a player would see: the scene, the popups, texts, buttons, images, the board and the other sprites in view.
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("=== " + SceneManager.GetActiveScene().name + "  t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s");
        Happened(sb);
        Dictionary<Ricimi.Popup, List<KeyValuePair<string, string>>> popups = new Dictionary<Ricimi.Popup, List<KeyValuePair<string, string>>>();
        foreach (Ricimi.Popup p in Object.FindObjectsOfType<Ricimi.Popup>())
            if (p.transform.parent != null && p.transform.parent.GetComponent<Canvas>() != null) popups[p] = new List<KeyValuePair<string, string>>();
        List<string> texts = new List<string>(), buttons = new List<string>(), images = new List<string>();
        foreach (Text t in Object.FindObjectsOfType<Text>())
            if (t.enabled && !string.IsNullOrEmpty(t.text)) Place(popups, t.transform, texts, t.name + "=" + t.text.Replace("\n", " "));
        foreach (UILabel l in Object.FindObjectsOfType<UILabel>())
            if (!string.IsNullOrEmpty(l.text)) Place(popups, l.transform, texts, l.name + "=" + l.text);
        // Images off the Canvas (house ads, the map) are placed by scripts: their position follows.
        foreach (Image i in Object.FindObjectsOfType<Image>())
            if (i.enabled && i.sprite != null && i.GetComponent<Button>() == null && Owner<Button>(i.transform) == null)
                Place(popups, i.transform, InView(i.transform.position) ? images : null, i.name + ":" + Pic(i) + (Owner<Canvas>(i.transform) == null ? P(i.transform.position) : ""));
        Button[] all = Object.FindObjectsOfType<Button>();
        foreach (Button b in all)
            if (b.interactable)
            {
                // The images on a button (a level button's stars or lock) follow its name, led by its own where not named after it.
                string marks = string.Join("+", b.GetComponentsInChildren<Image>().Where(i => i.enabled && i.sprite != null && (i.gameObject != b.gameObject || i.sprite.name != b.name)).Select(Pic));
                string name = (all.Count(o => o.name == b.name) > 1 && b.transform.parent != null ? Clean(b.transform.parent.name) + "/" : "") + b.name;
                Place(popups, b.transform, buttons, "[" + name + (marks.Length > 0 ? ":" + marks : "") + "]");
            }
        foreach (Toggle t in Object.FindObjectsOfType<Toggle>()) Place(popups, t.transform, buttons, "[" + t.name + ":" + (t.isOn ? "on" : "off") + "]");
        foreach (Slider s in Object.FindObjectsOfType<Slider>()) Place(popups, s.transform, buttons, "[" + s.name + ":" + s.value + "]");
        // A popup on one line, then one line per part of it that holds several items (e.g. a quest row).
        foreach (KeyValuePair<Ricimi.Popup, List<KeyValuePair<string, string>>> p in popups)
        {
            sb.AppendLine("popup " + Clean(p.Key.name) + ": " + string.Join("  ", p.Value.Where(e => e.Key == null).Select(e => e.Value)));
            foreach (IGrouping<string, KeyValuePair<string, string>> g in p.Value.Where(e => e.Key != null).GroupBy(e => e.Key))
                sb.AppendLine("    " + g.Key + ": " + string.Join("  ", g.Select(e => e.Value)));
        }
        if (texts.Count > 0) sb.AppendLine("texts: " + string.Join("  ", texts));
        if (buttons.Count > 0) sb.AppendLine("buttons: " + string.Join(" ", buttons));
        // The same picture on more than two images counted (a timer's segments).
        if (images.Count > 0)
            sb.AppendLine("images: " + string.Join("  ", images.GroupBy(s => s.Substring(s.IndexOf(':') + 1)).Select(g => g.Count() > 2 ? g.Key + " x" + g.Count() : string.Join("  ", g))));
        Board(sb);
        Sprites(sb);
        return sb.ToString();
    }

    static void Place(Dictionary<Ricimi.Popup, List<KeyValuePair<string, string>>> popups, Transform t, List<string> rest, string item)
    {
        Ricimi.Popup p = Owner<Ricimi.Popup>(t);
        if (p == null || !popups.ContainsKey(p))
        {
            if (rest != null) rest.Add(item);
            return;
        }
        Transform part = t;
        while (part.parent != p.transform) part = part.parent;
        popups[p].Add(new KeyValuePair<string, string>(part != t && part.childCount > 1 ? Clean(part.name) : null, item));
    }

    // The board by grid rows (bubble codes, '.' empty; odd rows sit half a bubble to the right), then shooter and next.
    static void Board(StringBuilder sb)
    {
        BubbleManager bm = Object.FindObjectOfType<BubbleManager>();
        if (bm == null || bm._grid == null) return;
        HashSet<Bubble> seen = new HashSet<Bubble>();
        sb.AppendLine("board (row, world y of the row: bubbles):" + (bm._grid.MaxRow < 0 ? " empty" : ""));
        for (int r = 0; r <= bm._grid.MaxRow; r++)
        {
            StringBuilder row = new StringBuilder(r % 2 == 1 ? "  " : "");
            float y = float.NaN;
            for (int c = 0; c < G.cols; c++)
            {
                Bubble b = bm._grid.Get(r, c);
                if (b != null) { seen.Add(b); y = b.transform.position.y; }
                row.Append((b != null ? ((int)b.type).ToString() : ".").PadLeft(3)).Append(' ');
            }
            sb.AppendLine("  " + r.ToString().PadLeft(2) + (float.IsNaN(y) ? "      " : " y=" + Mathf.RoundToInt(y).ToString().PadLeft(4)) + " |" + row.ToString().TrimEnd());
        }
        string Shot(Bubble b) => b == null ? "-" : (int)b.type + " at " + P(b.transform.position);
        sb.AppendLine((bm._fired ? "shot in flight: " : "shooter: ") + Shot(bm._shooter) + "   next: " + Shot(bm._next));
        if (bm._shooter != null) seen.Add(bm._shooter);
        if (bm._next != null) seen.Add(bm._next);
        List<string> loose = Object.FindObjectsOfType<Bubble>().Where(b => !seen.Contains(b)).Select(b => (int)b.type + P(b.transform.position)).ToList();
        if (loose.Count > 0) sb.AppendLine("other bubbles (clusters, monsters, falling): " + string.Join(" ", loose.Take(12)) + (loose.Count > 12 ? " ... (" + loose.Count + ")" : ""));
    }

    // Other sprites in the camera's view, by object and sprite name (and angle when turned), the same ones counted.
    static void Sprites(StringBuilder sb)
    {
        List<string> items = new List<string>();
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>())
        {
            if (!r.enabled || r.sprite == null || Owner<Bubble>(r.transform) != null) continue;
            Vector3 p = r.transform.position;
            if (!InView(p)) continue;
            int z = (Mathf.RoundToInt(r.transform.eulerAngles.z) + 180) % 360 - 180;
            items.Add(Clean(r.name) + (Clean(r.name) == r.sprite.name ? "" : ":" + r.sprite.name) + P(p) + (z != 0 ? "@" + z : ""));
        }
        if (items.Count > 0)
            sb.AppendLine("sprites: " + string.Join("  ", items.GroupBy(s => s.Substring(0, s.IndexOf('('))).Select(g => g.Count() > 2 ? g.Key + " x" + g.Count() : string.Join("  ", g))));
    }

    // What the music, links and services did since the last screen, from what the stand-ins record: a line per kind, when any.
    static readonly Dictionary<string, string> last = new Dictionary<string, string>();
    static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
    static readonly List<AN_PlusButton> plusButtons = new List<AN_PlusButton>();
    static HashSet<int> reminders = new HashSet<int>();

    static void Happened(StringBuilder sb)
    {
        Changed(sb, "music", string.Join(" ", Object.FindObjectsOfType<AudioSource>().Where(a => a.loop && a.isPlaying).Select(a => "playing " + a.clip.name)), "stopped");
        Line(sb, "URLs opened", Added("url", Application.openedURLs));
        Line(sb, "share intents", Added("intent", AndroidSocialGate.shares).Concat(Added("share", UM_ShareUtility.shares)).Select(i => i[0] + ": " + i[1]));
        List<LocalNotificationTemplate> sch = AndroidNotificationManager.Instance.scheduled;
        Line(sb, "reminders scheduled", sch.Where(n => !reminders.Contains(n.id)).Select(n => n.title + " in " + n.delaySeconds + "s"));
        Line(sb, "reminders cancelled", reminders.Where(id => !sch.Any(n => n.id == id)).Select(id => "#" + id));
        reminders = new HashSet<int>(sch.Select(n => n.id));
        Changed(sb, "app", Application.quitCalled ? "quit" : "", "");
        GoogleMobileAdBanner banner = GoogleMobileAd.banners.LastOrDefault(b => b.IsOnScreen);
        Changed(sb, "banner", banner == null ? "hidden" : "shown at " + banner.anchor, "hidden");
        Count(sb, "interstitials shown", GoogleMobileAd.interstitialsShown);
        Line(sb, "rewarded videos shown", Added("video", Advertisement.shown));
        Changed(sb, "facebook", FB.IsLoggedIn && AccessToken.CurrentAccessToken != null ? "logged in as " + AccessToken.CurrentAccessToken.UserId : "logged out", "logged out");
        Line(sb, "facebook shares", Added("fbshare", FB.shares).Select(i => i[0]));
        Line(sb, "facebook invites", Added("invite", FB.invites).Select(u => u.ToString()));
        GooglePlayManager gp = GooglePlayManager.Instance;
        Changed(sb, "google", GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED && gp.player != null ? "signed in as " + gp.player.playerId : "signed out", "signed out");
        Count(sb, "google leaderboards shown", gp.leaderBoardsUIShown);
        Count(sb, "google achievements shown", gp.achievementsUIShown);
        Line(sb, "scores submitted", gp.scores.Where(kv => Differs("score " + kv.Key, kv.Value.ToString(), "")).Select(kv => kv.Key + "=" + kv.Value));
        Line(sb, "achievement steps", gp.serviceAchievements.Values.Select(a => a.Name + " " + a.CurrentSteps + "/" + a.TotalSteps + (a.State == GPAchievementState.STATE_UNLOCKED ? " unlocked" : ""))
            .Where(a => Differs("achievement " + a.Split(' ')[0], a, null)));
        FieldInfo plus = typeof(GoogleAddBtn).GetField("PlusButton", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (GoogleAddBtn g in Object.FindObjectsOfType<GoogleAddBtn>())
            if (plus.GetValue(g) is AN_PlusButton b && !plusButtons.Contains(b)) plusButtons.Add(b);
        AN_PlusButton on = plusButtons.LastOrDefault(b => b.IsShowed);
        plusButtons.RemoveAll(b => !b.IsShowed);
        Changed(sb, "+1 button", on == null ? "hidden" : "shown at screen (" + on.x + "," + on.y + ")", "hidden");
        Analytics.Flurry flurry = Object.FindObjectOfType<Analytics.Flurry>();
        if (flurry != null)
            Line(sb, "analytics events", Added("flurry", flurry.loggedEvents).Select(e => e.name + "(" + string.Join(",", e.parameters.Select(p => p.Key + "=" + p.Value)) + ")"));
    }

    // The entries added to a stand-in's record since the last screen (all of them once it was cleared).
    static List<T> Added<T>(string kind, List<T> record)
    {
        return record.Skip(record.Count - More(kind, record.Count)).ToList();
    }

    // How much a stand-in's count grew since the last screen (all of it once it was reset).
    static int More(string kind, int now)
    {
        counts.TryGetValue(kind, out int n);
        counts[kind] = now;
        return now >= n ? now - n : now;
    }

    static void Count(StringBuilder sb, string kind, int now)
    {
        int n = More(kind, now);
        if (n > 0) sb.AppendLine(kind + ": " + n);
    }

    // Whether a state differs from the last screen's (or, first seen, from `first`; null: first seen is no change).
    static bool Differs(string key, string state, string first)
    {
        if (!last.TryGetValue(key, out string was)) was = first ?? state;
        last[key] = state;
        return state != was;
    }

    static void Changed(StringBuilder sb, string kind, string state, string first)
    {
        if (state.Length == 0) state = first;
        if (Differs(kind, state, first)) sb.AppendLine(kind + ": " + state);
    }

    static void Line(StringBuilder sb, string kind, IEnumerable<string> items)
    {
        string s = string.Join(", ", items);
        if (s.Length > 0) sb.AppendLine(kind + ": " + s);
    }
}
