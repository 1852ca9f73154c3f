using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part and no more: builds the scenes the game loads, runs the frame loop and turns
/// typed commands into taps, ticks and moves. After each command it prints the screen as text.
/// </summary>
public class GameHost
{
    /// <summary>Frames run after each command but tick, so that what it started can settle.</summary>
    public const int SETTLE_FRAMES = 3;

    /// <summary>Whether the city (scene 2) has been built: the car exists only there.</summary>
    private bool _inCity;

    public GameHost()
    {
        Engine.LoadSceneHandler = BuildScene;
    }

    /// <summary>Builds scene 0 (the object holding FirstIn) and runs two seconds of frames, in which it loads the city.</summary>
    public void Start()
    {
        BuildScene(0);
        Tick(60);
    }

    private void BuildScene(int index)
    {
        if (index == 0)
        {
            new GameObject("FirstIn").AddComponent<FirstIn>();
        }
        else if (index == 2)
        {
            // The scene's references are wired as Unity's scene file would, then the scene wakes.
            GameObject city = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scene/City"));
            city.name = "City";
            CityStartIn cityStartIn = city.GetComponent<CityStartIn>();
            cityStartIn.CityConfig = city.transform.Find("CityConfig").GetComponent<CityConfig>();
            cityStartIn.MiniMap = city.transform.Find("MiniMap").GetComponent<MiniMap>();
            _inCity = true;
            city.SetActive(true);
        }
        Debug.Log("scene " + index + " loaded");
    }

    public void Tick(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Runs one typed command and returns the screen after it, or null for quit.</summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return Screen();
        }
        string result = null;
        switch (words[0])
        {
            case "quit":
                return null;
            case "tick":
                Tick(int.Parse(words[1]));
                break;
            case "place":
                if (!_inCity) { result = "no car yet"; break; }
                Place(Parse(words[1]), Parse(words[2]));
                break;
            case "tilt":
                // The phone tilted sideways, -1 (left) to 1 (right): what gravity steering reads.
                Input.acceleration = new Vector3(Parse(words[1]), Input.acceleration.y, Input.acceleration.z);
                break;
            case "click":
            case "down":
            case "up":
            case "type":
            case "toggle":
            case "slide":
                GameObject go = FindPath(words[1]);
                if (go == null)
                {
                    result = "no such object: " + words[1];
                    break;
                }
                bool reached = Act(words[0], go, words.Length > 2 ? words[2] : "");
                if (!reached)
                {
                    result = "not reached: " + words[1];
                }
                break;
            default:
                result = "unknown command: " + words[0];
                break;
        }
        if (words[0] != "tick")
        {
            Tick(SETTLE_FRAMES);
        }
        return (result != null ? result + "\n" : "") + Screen();
    }

    private static float Parse(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static bool Act(string verb, GameObject go, string arg)
    {
        switch (verb)
        {
            case "down":
                return Engine.PointerDown(go);
            case "up":
                return Engine.PointerUp(go);
            case "type":
                InputField input = go.GetComponent<InputField>();
                if (input == null || !go.activeInHierarchy || Engine.Covered(go)) return false;
                input.text = arg;
                return true;
            case "slide":
                Slider slider = go.GetComponent<Slider>();
                if (slider == null || !go.activeInHierarchy || Engine.Covered(go)) return false;
                slider.value = Parse(arg);
                return true;
            default:
                // A toggle flips on a tap, as on the device.
                return Engine.Click(go);
        }
    }

    /// <summary>Puts the car at a point of the city, standing still: it stands in for driving there.</summary>
    private static void Place(float x, float z)
    {
        EVP.VehicleController car = CitySimulation.VehicleManager.Instance.CurVehicleController;
        car.StopVehicle();
        car.transform.position = new Vector3(x, car.transform.position.y, z);
    }

    /// <summary>The panels on the canvas, top first: a panel on its own sorting canvas is drawn above the rest.</summary>
    private static List<Transform> Panels()
    {
        List<Transform> panels = new List<Transform>();
        foreach (GameObject root in Engine.Roots)
        {
            Canvas canvas = root.GetComponent<Canvas>();
            if (canvas != null)
            {
                for (int i = canvas.transform.childCount - 1; i >= 0; i--)
                {
                    Transform panel = canvas.transform.GetChild(i);
                    // A hidden dialog stays active with its canvas group faded out.
                    CanvasGroup group = panel.GetComponent<CanvasGroup>();
                    if (panel.gameObject.activeInHierarchy && (group == null || group.alpha > 0f))
                    {
                        panels.Add(panel);
                    }
                }
            }
        }
        return panels.OrderByDescending(panel => Engine.SortingOrder(panel.gameObject)).ToList();
    }

    /// <summary>
    /// A path as the commands take it: the panel's own name first. Where siblings share a name,
    /// "Name#2" is the second of them.
    /// </summary>
    public static GameObject FindPath(string path)
    {
        string[] names = path.Split('/');
        foreach (Transform panel in Panels())
        {
            Transform found = panel.name == names[0] ? panel : null;
            for (int i = 1; i < names.Length && found != null; i++)
            {
                found = Child(found, names[i]);
            }
            if (found != null) return found.gameObject;
        }
        return null;
    }

    private static Transform Child(Transform parent, string name)
    {
        int cut = name.LastIndexOf('#');
        int nth = cut < 0 ? 1 : int.Parse(name.Substring(cut + 1));
        string plain = cut < 0 ? name : name.Substring(0, cut);
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == plain && --nth == 0) return parent.GetChild(i);
        }
        return null;
    }

    private static string PathOf(Transform t, Transform panel)
    {
        string path = "";
        for (; t != panel; t = t.parent)
        {
            int same = 0, nth = 0;
            for (int i = 0; i < t.parent.childCount; i++)
            {
                Transform sibling = t.parent.GetChild(i);
                if (sibling.name != t.name) continue;
                same++;
                if (sibling == t) nth = same;
            }
            path = "/" + t.name + (same > 1 ? "#" + nth : "") + path;
        }
        return panel.name + path;
    }

    /// <summary>Every visible panel, top first, with its visible texts and its clickable controls; then the car.</summary>
    public string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Transform panel in Panels())
        {
            sb.Append("[").Append(panel.name).Append("]\n");
            foreach (Text text in panel.GetComponentsInChildren<Text>(false))
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    sb.Append("  ").Append(text.text.Replace("\n", " ")).Append("\n");
                }
            }
            // The treatment dial is drawn, not written: its pointer and coloured spots are told in degrees.
            MedicalGameSpot[] spots = panel.GetComponentsInChildren<MedicalGameSpot>(false);
            if (spots.Length > 0)
            {
                MedicalMiniGame dial = panel.GetComponentInChildren<MedicalMiniGame>(false);
                sb.Append(string.Format(CultureInfo.InvariantCulture, "  pointer {0:F0}..{1:F0}", dial.PointerLeftAngle, dial.PointerRightAngle));
                foreach (MedicalGameSpot spot in spots)
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "  {0} {1:F0}..{2:F0}", spot.CurSpotType, spot.MinAngle, spot.MaxAngle));
                }
                sb.Append("\n");
            }
            List<string> controls = new List<string>();
            // Buttons, toggles and sliders while interactable, and the press-and-hold controls (pedals).
            foreach (UnityEngine.EventSystems.IPointerDownHandler handler in panel.GetComponentsInChildren<UnityEngine.EventSystems.IPointerDownHandler>(false))
            {
                Transform control = ((Component)handler).transform;
                Selectable selectable = control.GetComponent<Selectable>();
                if ((selectable == null || selectable.interactable) && !controls.Contains(PathOf(control, panel)))
                {
                    controls.Add(PathOf(control, panel));
                }
            }
            if (controls.Count > 0)
            {
                sb.Append("  > ").Append(string.Join("  ", controls)).Append("\n");
            }
        }
        EVP.VehicleController car = _inCity ? CitySimulation.VehicleManager.Instance.CurrentCar : null;
        if (car != null)
        {
            Vector3 p = car.transform.position;
            GearBox gearBox = CitySimulation.VehicleManager.Instance.CurGearBox;
            sb.Append(string.Format(CultureInfo.InvariantCulture, "car ({0:F1}, {1:F1}) speed {2:F1} km/h gear {3}\n",
                p.x, p.z, car.speed * 3.6f, gearBox != null ? gearBox.TransmissionGearSelector.ToString() : "-"));
            // The map's markers and the pickups on the street are drawn, not written: told by where they are.
            List<string> marks = new List<string>();
            foreach (MapIcon icon in UnityEngine.Object.FindObjectsOfType<MapIcon>())
            {
                if (icon.IconType != MapIconType.Player) marks.Add(string.Format(CultureInfo.InvariantCulture, "{0} ({1:F0}, {2:F0})", icon.IconType, icon.transform.position.x, icon.transform.position.z));
            }
            foreach (CollectProp prop in UnityEngine.Object.FindObjectsOfType<CollectProp>())
            {
                marks.Add(string.Format(CultureInfo.InvariantCulture, "pickup {0} ({1:F0}, {2:F0})", prop.Type, prop.transform.position.x, prop.transform.position.z));
            }
            sb.Append("map: ").Append(string.Join("  ", marks)).Append("\n");
        }
        return sb.ToString();
    }
}

public static class Program
{
    public static void Main()
    {
        GameHost host = new GameHost();
        host.Start();
        Console.WriteLine(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string screen = host.Run(line);
            if (screen == null)
            {
                break;
            }
            Console.WriteLine("> " + line);
            Console.WriteLine(screen);
        }
    }
}
