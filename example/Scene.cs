/*
 * Builds in code the objects and components that the dialogs, the garage car and its light ray
 * read, wires their fields, and keeps each root object by name. build must run first. It clears
 * the engine and the message listeners, creates everything, activates XGlobal so that its Awake
 * subscribes, and then adds one printing listener for each message type. run parses each typed
 * line and looks dialogs up by class name. It then calls their show, hide or commonClick, sets
 * PlayerPrefs, or plays fixed frames so that Update-driven scripts and tweens move on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using XUtils;

// Builds the scene as Unity would load it, then plays Unity's part for typed commands: it shows
// dialogs, delivers typing and taps, and plays frames.
public class Scene
{
    /// <summary>
    /// One frame lasts 0.02 s, so wait turns seconds into frames: 1 s plays 50 frames.
    /// </summary>
    const float frameTime = 0.02f;

    /// <summary>
    /// Roots by name; a dialog's root is named after its class, so commands name it that way, as in
    /// "show FreeCoinDlg".
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public static Scene build()
    {
        // The old objects and handlers go first, so a rebuilt scene neither updates old objects
        // nor fires old listeners.
        Engine.NewScene();
        MsgFacade.removeAllListeners();
        Scene scene = new Scene();
        // XGlobal starts inactive, so its Awake waits until its dialog fields are set further
        // down.
        XGlobal xGlobal = scene.root("XGlobal", false).AddComponent<XGlobal>();

        CDKeyDlg cdKey = scene.dialog<CDKeyDlg>("FaceBook", "Confirm", "Btn-Close");
        cdKey.inputTxt = node<InputField>(cdKey.trans, "InputField");
        ChangeNameDlg changeName = scene.dialog<ChangeNameDlg>("Submit");
        changeName.inputTxt = node<InputField>(changeName.trans, "InputField");

        DriverInfo driverInfo = scene.dialog<DriverInfo>("Btn-ChangeName", "Btn-Rank");
        Transform d = driverInfo.trans;
        d.gameObject.AddComponent<Animator>();
        driverInfo.inputTxt = node<InputField>(d, "InputField");
        driverInfo.careerTxt = node<Text>(d, "Career");
        driverInfo.starTxt = node<Text>(d, "Stars");
        driverInfo.carTxt = node<Text>(d, "Cars");
        driverInfo.achieveTxt = node<Text>(d, "Achievements");
        driverInfo.driverTxt = node<Text>(d, "Driver");

        FreeCoinDlg freeCoin = scene.dialog<FreeCoinDlg>("Watch", "Like", "Btn-Close");
        // Find looks only at direct children, which works here because dialog puts each button
        // straight under the dialog.
        freeCoin.freeCoinBtn = freeCoin.trans.Find("Watch").GetComponent<Button>();
        node<Text>(freeCoin.freeCoinBtn.transform, "Time");
        node<Text>(freeCoin.freeCoinBtn.transform, "Text").text = "Free Coins";
        node(freeCoin.trans.Find("Like"), "Image");

        CarSaleDlg carSale = scene.dialog<CarSaleDlg>("Btn-NotBuy");
        // Each panel holds its buy button and its price texts; the test-drive and level-car panels
        // also get a before price.
        carSale.onlyCarPanel = panel(carSale.trans, "OnlyCarPanel", "OnlyCar", "PriceAfter");
        carSale.testDrivePanel = panel(carSale.trans, "TestDrivePanel", "TestCar", "PriceBefore", "PriceAfter");
        carSale.levelCarPanel = panel(carSale.trans, "LevelCarPanel", "LevelCar", "PriceBefore", "PriceAfter");
        foreach (Transform p in new[] { carSale.onlyCarPanel, carSale.testDrivePanel })
        {
            node(p, "IconDiamond");
            node(p, "IconGold");
        }

        Transform car = node(scene.root("Garage", true).transform, "Car");
        CarInGarage inGarage = car.gameObject.AddComponent<CarInGarage>();
        inGarage.centerAxis = node(car, "CenterAxis");
        inGarage.centerAxis.localPosition = new Vector3(0.2f, 0f, 0.5f);

        // The ray's up axis runs along the beam, ahead of the car.
        Transform ray = node(car, "LightRay");
        ray.localPosition = new Vector3(0f, 0.5f, 2f);
        ray.localRotation = Quaternion.FromToRotation(Vector3.up, Vector3.forward);
        CarLightRay lightRay = ray.gameObject.AddComponent<CarLightRay>();
        lightRay.meshRenderer = ray.gameObject.AddComponent<MeshRenderer>();
        lightRay.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));

        // The camera must exist and be active before moveCamera, which reaches it through
        // Camera.main.
        scene.root("Main Camera", true).AddComponent<Camera>();
        scene.moveCamera(new Vector3(0f, 1.5f, -6f));

        // The fields are set first and the object is activated afterwards, so Awake runs once and
        // its hide listeners use these dialogs; they are added after the clear at the top of build
        // and so survive.
        xGlobal.cdKeyDlg = cdKey;
        xGlobal.freeCoinDlg = freeCoin;
        xGlobal.gameObject.SetActive(true);

        // In place of the screens outside this part: the shop, the garage, the rank board and the
        // coin counters.
        foreach (MsgFacade.MsgType type in Enum.GetValues<MsgFacade.MsgType>())
        {
            // Each loop pass captures its own type, and the listener joins any that XGlobal added.
            // TrimEnd drops the space left by a null param, giving "msg UpdateNums".
            MsgFacade.addListener(type, param => Console.WriteLine(("msg " + type + " " + param).TrimEnd()));
        }
        return scene;
    }

    /// <summary>
    /// A repeated name replaces the stored root, but the old object stays in the engine.
    /// </summary>
    GameObject root(string name, bool active)
    {
        GameObject go = objects[name] = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    // A dialog prefab is loaded inactive.
    T dialog<T>(params string[] buttons) where T : BaseUI, new()
    {
        // Every listed name becomes a Button child, active itself but hidden while the dialog is
        // inactive.
        T dlg = root(typeof(T).Name, false).AddComponent<T>();
        Array.ForEach(buttons, button => node<Button>(dlg.trans, button));
        return dlg;
    }

    static Transform node(Transform parent, string name)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        return t;
    }

    static T node<T>(Transform parent, string name) where T : Component, new() => node(parent, name).gameObject.AddComponent<T>();

    static Transform panel(Transform dialog, string name, string button, params string[] prices)
    {
        Transform p = node(dialog, name);
        node<Button>(p, button);
        Array.ForEach(prices, price => node<Text>(p, price));
        return p;
    }

    // The garage camera keeps looking at the car stand.
    void moveCamera(Vector3 position)
    {
        // Camera.main is null when no camera is active, and the exception reaches the catch in
        // run.
        Transform cam = Camera.main.transform;
        cam.localPosition = position;
        // Turns the forward axis toward the garage root; from (0, 1.5, -6), with the garage at the
        // origin, it points along (0, -1.5, 6).
        cam.rotation = Quaternion.FromToRotation(Vector3.forward, objects["Garage"].transform.position - position);
    }

    // Runs one typed command; a line that can't be run prints why, and the scene goes on.
    public void run(string line)
    {
        try
        {
            command(line);
        }
        catch (Exception e)
        {
            // e.Message is the thrown text, such as "no dialog X" from the dialog lookup.
            Console.WriteLine("Can't run \"" + line + "\": " + e.Message);
        }
    }

    void command(string line)
    {
        // Empty entries are dropped, so extra spaces between words don't shift their positions.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The text of type and pref is the rest of the line, spaces kept.
        string[] parts = line.TrimStart().Split(' ', 3);
        // A trailing space after the key, as in "pref gold ", still gives three parts and so
        // stores an empty text.
        string text = parts.Length > 2 ? parts[2] : "";
        // The lookup runs only when called. A command without a second word throws
        // IndexOutOfRange, and an unknown root or one without a BaseUI throws "no dialog".
        BaseUI dialog() => objects.GetValueOrDefault(words[1])?.GetComponent<BaseUI>() ?? throw new ArgumentException("no dialog " + words[1]);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "show":
                // Only a CarSaleDlg takes these words: the third names a CarSaleFrom member, and
                // the optional fourth is an int, 0 when absent. The content is filled before show,
                // so it is in place when the dialog turns active.
                if (words.Length > 2)
                {
                    ((CarSaleDlg)dialog()).updateContent(Enum.Parse<CarSaleDlg.CarSaleFrom>(words[2]), words.Length > 3 ? int.Parse(words[3]) : 0);
                }
                dialog().show();
                break;
            case "hide":
                dialog().hide();
                break;
            case "type":
                // find searches the whole dialog tree and takes the first InputField node; the
                // text is set directly, and no change event follows.
                find(dialog().trans, "InputField").GetComponent<InputField>().text = text;
                break;
            case "click":
                click(dialog(), words[2]);
                break;
            case "wait":
                // The seconds are rounded to whole frames: 1.0 gives 50, and a negative time plays
                // none.
                for (int i = (int)Math.Round(number(words[1]) / frameTime); i > 0; --i)
                {
                    Engine.PlayFrame(frameTime);
                }
                break;
            case "pref":
                if (parts.Length > 2)
                {
                    PlayerPrefs.SetString(words[1], text);
                }
                Console.WriteLine(words[1] + " = " + PlayerPrefs.GetString(words[1]));
                break;
            case "match":
                // curBigLv is set before the lookup, so a bad match index leaves it changed while
                // curCfgMatch keeps its old value.
                XGlobal.curBigLv = int.Parse(words[1]);
                XGlobal.instance.curCfgMatch = XGameConfigs.instance.matchLevels[XGlobal.curBigLv].matches[int.Parse(words[2])];
                break;
            case "camera":
                moveCamera(new Vector3(number(words[1]), number(words[2]), number(words[3])));
                break;
            case "dump":
                // The word must name a root; a root with a BaseUI is dumped as UI.
                dump(objects[words[1]].transform, "", objects[words[1]].GetComponent<BaseUI>() != null);
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Depth first, children in order. The parent itself is never matched, and null means that no
    /// node has that name.
    /// </summary>
    static Transform find(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            Transform found = child.gameObject.name == name ? child : find(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // A tap reaches commonClick only through a shown, interactable button.
    static void click(BaseUI dialog, string name)
    {
        // The ?. turns a missing node into null, and a node without a Button also gives null.
        Button button = find(dialog.trans, name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("No button " + name + " in " + dialog.gameObject.name);
        }
        else if (!button.gameObject.activeInHierarchy || !button.interactable)
        {
            // activeInHierarchy is false for a button under a hidden dialog or an inactive panel.
            Console.WriteLine(name + " can't be clicked now");
        }
        else
        {
            // commonClick is looked up as a public method on the dialog's own type and given the
            // button's GameObject. DoNotWrapExceptions lets its exception reach run with its own
            // message instead of a TargetInvocationException.
            dialog.GetType().GetMethod("commonClick").Invoke(dialog, BindingFlags.DoNotWrapExceptions, null, new object[] { button.gameObject }, null);
        }
    }

    // One line a node; a dialog's nodes leave out their position and forward.
    static void dump(Transform t, string indent, bool ui)
    {
        // A Text wins over an InputField on the same node.
        string text = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text;
        Button button = t.GetComponent<Button>();
        MeshRenderer meshRenderer = t.GetComponent<MeshRenderer>();
        string state = t.GetComponent<Animator>()?.state;
        Console.WriteLine(indent + t.gameObject.name + (t.gameObject.activeSelf ? " [active]" : " [inactive]")
            + (text == null ? "" : " text=\"" + text + "\"")
            + (button == null ? "" : " interactable=" + button.interactable)
            + (ui ? "" : " pos=" + t.position + " fwd=" + t.forward)
            + (meshRenderer == null ? "" : " alpha=" + meshRenderer.material.color.a.ToString("0.00", CultureInfo.InvariantCulture))
            + (state == null ? "" : " state=" + state));
        foreach (Transform child in t)
        {
            dump(child, indent + "  ", ui);
        }
    }
}
