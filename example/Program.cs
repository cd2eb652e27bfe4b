// The Unity player's part: builds the scene that the scripts expect, then runs the commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Every object from Make, in creation order: the state line lists the active ones in this order,
// and click takes the first active match.
var objects = new List<GameObject>();
// Scripts keyed by class name, which is the first word of a command such as
// AdvertisementManager.CloseAd.
var scripts = new Dictionary<string, MonoBehaviour>();

GameObject Make(string name, bool active, GameObject parent = null)
{
    var made = new GameObject(name);
    made.SetActive(active);
    made.transform.parent = parent?.transform;
    objects.Add(made);
    return made;
}

T Add<T>() where T : MonoBehaviour, new()
{
    // Each script gets its own object named after its type, so Awake runs now and Start on the
    // first frame; these objects are not in objects and never print.
    return (T)(scripts[typeof(T).Name] = new GameObject(typeof(T).Name).AddComponent<T>());
}

// Active only if the object and every ancestor are active, so MiniIcon stays hidden while
// IconHolder is off.
bool Active(GameObject o) => o.activeSelf && (o.transform.parent == null || Active(o.transform.parent.gameObject));

string Show(GameObject o)
{
    Text text = o.GetComponent<Text>();
    Rect rect = o.GetComponent<RectTransform>().rect;
    return text != null ? o.name + "=\"" + text.text + "\"" : o.GetComponent<Image>() != null ? $"{o.name}({rect.width}x{rect.height})" : o.name;
}

var ads = Add<AdvertisementManager>();
// A first argument replaces the promo server address; the tests pass their local server.
if (args.Length > 0)
{
    ads.promoServer = args[0];
}
ads.parent = Make("AdPanel", false);
GameObject adImage = Make("AdImage", true, ads.parent);
ads.image = adImage.AddComponent<Image>();
adImage.AddComponent<Button>();
adImage.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
GameObject miniIcon = Make("MiniIcon", false, Make("IconHolder", false));
ads.miniIcon = miniIcon.AddComponent<RawImage>();
miniIcon.AddComponent<Button>();
ads.iconText = Make("IconText", false).AddComponent<Text>();

var controller = Add<adController>();
controller.getFreeGoldPanel = Make("GetFreeGoldPanel", false);
controller.wantMoreVideoPanel = Make("WantMoreVideoPanel", false);
controller.watchVideoPanel = Make("WatchVideoPanel", false);
controller.videoButton = Make("VideoButton", true);
Add<ShowRewardedVideoScript>();
var boosts = Add<BoostControl>();
var game = Add<GameManager>();
game.classicModeBoostTimer = Make("BoostTimer", true);

// Run(0) still runs one frame, so every Start has run before the first command.
PlayerLoop.Run(0);

string line;
while ((line = Console.ReadLine()) != null)
{
    // Splitting on dots too turns AdvertisementManager.CloseAd into script and method; wait reads
    // its number from the text after the five characters "wait ", so a dot there does no harm.
    string[] words = line.Split(' ', '.');
    if (words[0] == "wait")
    {
        PlayerLoop.Run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
    }
    else if (words[0] == "click")
    {
        objects.Find(o => o.name == words[1] && Active(o))?.GetComponent<Button>().onClick.Invoke();
    }
    else
    {
        // Any other command calls a public parameterless method by name through reflection.
        scripts[words[0]].GetType().GetMethod(words[1], Type.EmptyTypes).Invoke(scripts[words[0]], null);
    }
    Console.WriteLine($"active: {string.Join(" ", objects.Where(Active).Select(Show))}; gold {Items.coinCountPlayerHas};"
        + $" boosts:{(boosts.doubleMass ? " mass" : "")}{(boosts.doubleExperience ? " experience" : "")}; started {game.gameStarted}");
}
