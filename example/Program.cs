/*
 * Runs the game from a command script. Main starts the AdServer and hands its URL to Scenes, then
 * registers the scene builders and loads scene 0. It then reads standard input line by line and
 * passes each split line to Do, which maps the command onto Host, Unity input state, a UI
 * component, or a handler called through Click; Show prints what is visible. An exception from any
 * command is printed and makes the exit code 1, but reading goes on with the next line. Leaving
 * the using block disposes the server after the last line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The engine's part: starts the exit-banner ad server stand-in, loads scene 0 and plays the game
/// from typed commands, one a line, on standard input. The game's own log lines are printed.
/// </summary>
public static class Program
{
    const string Help = "commands: load N | run SECONDS | key NAME | axis NAME VALUE | tilt X | slide OBJECT VALUE | click OBJECT METHOD [ARG] | down OBJECT | up OBJECT | trigger enter|exit A B | collide enter|exit A B | signin | ad finished|skipped|failed | show | quit";

    public static int Main()
    {
        int exitCode = 0;
        using (AdServer server = new AdServer())
        {
            // Set before anything can run MainMenu, which copies this URL into the Exit_Ads
            // endpoints; a later change reaches no Exit_Ads already made.
            Scenes.adServerUrl = server.Url;
            Scenes.Register();
            Host.LoadScene(0);
            Console.WriteLine(Help);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Runs of spaces collapse, so "axis  Horizontal   1" gives three words. Blank
                // lines and lines starting with # are skipped before the echo, so they leave no
                // trace in the output.
                string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                if (w[0] == "quit") break;
                try
                {
                    Do(w, server);
                }
                catch (Exception e)
                {
                    // Invoke wraps a handler's exception in TargetInvocationException, so the
                    // inner message is shown when there is one. The first failure fixes the exit
                    // code at 1, even if later commands succeed.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                    exitCode = 1;
                }
            }
        }
        return exitCode;
    }

    static GameObject Find(string name)
    {
        GameObject g = Host.Find(name);
        // Throwing instead of returning null turns a misspelt object name into one error line in
        // Main.
        if (g == null) throw new ArgumentException("no object " + name);
        return g;
    }

    static void Do(string[] w, AdServer server)
    {
        // A command with too few words throws IndexOutOfRangeException and a bad number throws
        // FormatException; both reach Main's catch. Numbers parse with the invariant culture, so
        // 0.5 is read with a point in any locale.
        switch (w[0])
        {
            case "load": Host.LoadScene(int.Parse(w[1])); break;
            case "run": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            // The key press is followed by one Host.Step of Host.fixedStep within the same
            // command.
            case "key": Host.Key(w[1]); Host.Step(Host.fixedStep); break;
            case "axis": Host.Axis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            case "tilt": Input.acceleration = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0, 0); break;
            case "slide": Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
            case "click": Click(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
            case "down": Host.PointerDown(Find(w[1])); break;
            case "up": Host.PointerUp(Find(w[1])); break;
            case "trigger":
            // trigger and collide share one call. w[1] equal to enter means entering and any other
            // word means exiting, the last argument tells a trigger from a collision, and w[2] and
            // w[3] name the two objects.
            case "collide": Host.Contact(Find(w[2]), Find(w[3]), w[1] == "enter", w[0] == "trigger"); break;
            case "signin": Social.localUser.authenticated = true; break;
            // The name is matched ignoring case, so "ad Skipped" and "ad skipped" both give
            // ShowResult.Skipped; an unknown name throws.
            case "ad": Advertisement.result = Enum.Parse<ShowResult>(w[1], true); break;
            case "show": Show(server); break;
            default: Console.WriteLine(Help); break;
        }
    }

    /// <summary>As a button's onClick calls its handler: the first component of the object that has it.</summary>
    static void Click(GameObject g, string method, string arg)
    {
        // Children are searched too, but only components on the object itself are kept. The first
        // of them with a public method of that name gets the call, so a same-named method on a
        // child never runs.
        foreach (Component c in g.transform.GetComponentsInChildren<Component>())
        {
            MethodInfo m = c.GetType().GetMethod(method);
            if (m == null || c.gameObject != g) continue;
            ParameterInfo[] p = m.GetParameters();
            object[] args = new object[p.Length];
            // With no parameters the call gets an empty array. With one parameter, a GameObject is
            // resolved by name through Find and any other type is converted from the text, so
            // "click X M 3" passes 3 to an int parameter.
            if (p.Length == 1)
            {
                Type t = p[0].ParameterType;
                args[0] = t == typeof(GameObject) ? Find(arg) : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
            }
            m.Invoke(c, args);
            return;
        }
        throw new ArgumentException(g.name + " has no handler " + method);
    }

    static void Show(AdServer server)
    {
        // Panels are active direct children of an object named Canvas that carry no Text; labels
        // are printed separately below.
        Console.WriteLine("  scene " + Application.loadedLevel + ", time scale " + Time.timeScale + (AudioListener.pause ? ", audio paused" : ""));
        string panels = "";
        foreach (GameObject g in Host.All())
            if (g.activeInHierarchy && g.transform.parent != null && g.transform.parent.name == "Canvas" && g.GetComponent<Text>() == null)
                panels += " " + g.name;
        Console.WriteLine("  on screen:" + panels);
        foreach (GameObject g in Host.All())
        {
            Text t = g.GetComponent<Text>();
            // Only active, enabled labels with non-empty text are printed, trimmed.
            if (t != null && g.activeInHierarchy && t.enabled && t.text != "") Console.WriteLine("  " + g.name + ": " + t.text.Trim());
        }
        foreach (GameObject g in Host.All())
            if (g.activeInHierarchy && g.tag == "Player") Console.WriteLine("  " + g.name + " heading " + (int)g.transform.eulerAngles.y + " degrees");
        // PlayerPrefs.GetInt gives 0 for a key never saved.
        Console.WriteLine("  coins: Tcoins " + PlayerPrefs.GetInt("Tcoins") + ", PL_Money " + PlayerPrefs.GetInt("PL_Money"));
        Sprite_Saver saver = Sprite_Saver._Instance;
        // The current banner prints none without a sprite, its link when there is one, and default
        // when the link is null; the click total adds the counts of all creative ids.
        if (saver != null)
            Console.WriteLine("  exit banners: " + saver.spriteCount + " listed, current " + (saver.currentSprite == null ? "none" : saver.currentLink ?? "default") + "; clicks on the ad server " + server.clicks.Values.Sum());
    }
}
