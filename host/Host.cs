// Plays the engine's part for the game: makes its assets, builds the four scenes that the scripts
// name, runs frames in game time, turns typed commands into the calls that the scenes' buttons and
// pointer handlers make, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene builder runs while Engine loads that scene, so every GameObject it makes joins that
/// scene. The asset fields below are made once, in MakeAssets, and are wired into each newly built
/// scene through Set. The clicks and buttons maps hold only the current scene's commands, because
/// every builder calls BuildLevelLoader, which empties them.
/// </summary>
public class Host
{
    /// <summary>
    /// Maps each typed command to the call its control makes; the hover and leave commands of the
    /// item scene have an entry only here, with no Button behind them.
    /// </summary>
    private readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
    /// <summary>
    /// Holds the Button for each command that Button() registered, so Command can refuse a disabled
    /// one; a command with no entry here is never refused.
    /// </summary>
    private readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    private Sprite skillBackground;
    private BubbleSheet bubbleSheet;
    private AbilityPrefabDatabase abilityDatabase;
    private EnemyDatabase enemyDatabase;
    private ItemDatabase itemDatabase;
    /// <summary>
    /// MakeAssets creates these GameObjects, the tokens and the yokai while Engine is not building
    /// a scene, so they stay out of Engine.Objects: they are never printed, started or updated.
    /// </summary>
    private GameObject gridItemPrefab;

    /// <summary>
    /// Set by the Application.quitting handler that the constructor adds.
    /// </summary>
    public bool Quit { get; private set; }
    public ItemDatabase ItemDatabase { get { return itemDatabase; } }

    /// <summary>
    /// Prints the first screen, then reads one command per line until Quit is set or input ends,
    /// when ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            // Trimmed so that stray spaces still match; past that the lookup is exact and
            // case-sensitive, so "Start" finds nothing where "start" works.
            Console.Write(host.Command(line.Trim()));
        }
    }

    /// <summary>Makes the assets, then loads MainMenu as the engine loads the first scene.</summary>
    public Host()
    {
        // Must run first. Reset clears the scene builders, the objects, the quitting handlers and
        // the reference-typed static fields of behaviours such as PlayerManager.Instance, so
        // anything registered before it would be lost.
        Engine.Reset();
        Application.quitting += () => Quit = true;
        // The builders read these fields, so the assets must exist before the first frame builds a
        // scene.
        MakeAssets();
        Engine.RegisterScene(GameManager.MAIN_MENU, BuildMainMenu);
        Engine.RegisterScene(GameManager.BATTLE_SCENE, BuildBattleScene);
        Engine.RegisterScene(GameManager.ITEM_SELECTION_SCENE, BuildItemSelectionScene);
        // C# evaluates arguments left to right, so BuildLevelLoader clears the last scene's
        // commands before Button registers "menu", the death scene's only command.
        Engine.RegisterScene(GameManager.DEATH_SCENE, () => Button(null, "MenuButton", "menu", BuildLevelLoader().ReturnToMainMenu));
        // This only requests the load. The first frame of RunUntilIdle builds MainMenu and calls
        // the Awakes, and the next frame runs the Starts.
        SceneManager.LoadScene(GameManager.MAIN_MENU);
        Engine.RunUntilIdle();
    }

    /// <summary>Makes the call that the command's button would make, runs frames until nothing waits, and returns the screen.</summary>
    public string Command(string command)
    {
        // An unknown command returns at once, so no frame runs and game time stands still.
        if (!clicks.ContainsKey(command))
        {
            return "There is no button for '" + command + "' here.\n";
        }
        if (buttons.ContainsKey(command) && !buttons[command].interactable)
        {
            return "The button for '" + command + "' is disabled.\n";
        }
        // The call runs outside any frame, as a click would; a coroutine, load or destroy that it
        // starts takes effect in the frames below.
        clicks[command]();
        // Once a call has raised Application.quitting, no more frames run and nothing is printed,
        // and Main's loop stops.
        if (Quit)
        {
            return string.Empty;
        }
        // Always runs at least one frame, then more while a coroutine, a destroy, a scene load or
        // an unstarted active component remains. A one-second WaitForSeconds at 0.02 seconds a
        // frame keeps it going for about 50 frames.
        Engine.RunUntilIdle();
        return Screen();
    }

    /// <summary>The scene's name and each active UI element by its object's name with its value.</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        // Objects come in creation order, which here puts each child after its parent. Inactive
        // objects and their children, such as the hidden Tooltip and its TooltipText, are skipped.
        foreach (GameObject shown in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string value = null;
            Button button = shown.GetComponent<Button>();
            Image image = shown.GetComponent<Image>();
            // The first matching kind wins: Button, Slider, text, RectTransform, then a bare
            // Image. Objects like Shadow or ItemHolder, which have only a Transform, print
            // nothing. A button as Button() makes it prints as "Skill1Button: (Skill1Button)
            // enabled".
            if (button != null)
            {
                value = SpriteName(image) + (button.interactable ? " enabled" : " disabled");
            }
            else if (shown.GetComponent<Slider>() != null)
            {
                // Shows at most two decimals, so 0.5 prints as 0.5 and 100 prints as 100.
                value = shown.GetComponent<Slider>().value.ToString("0.##");
            }
            else if (shown.GetComponent<TMP_Text>() != null)
            {
                value = shown.GetComponent<TMP_Text>().text;
            }
            else if (shown.GetComponent<RectTransform>() != null)
            {
                // Of the objects built here, only the Tooltip has a RectTransform, and it shows
                // only while active.
                Vector2 size = shown.GetComponent<RectTransform>().sizeDelta;
                value = size.x + "x" + size.y;
            }
            else if (image != null)
            {
                value = SpriteName(image);
            }
            if (value != null)
            {
                screen.Append(shown.name).Append(": ").Append(value).Append('\n');
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// A null sprite prints as (no sprite). Button() gives every button it makes an Image.
    /// </summary>
    private static string SpriteName(Image image)
    {
        return "(" + (image.sprite == null ? "no sprite" : image.sprite.name) + ")";
    }

    #region Assets
    private void MakeAssets()
    {
        skillBackground = new Sprite { name = "SkillBackground" };

        bubbleSheet = ScriptableObject.CreateInstance<BubbleSheet>();
        Set(bubbleSheet, "baseAttack", 10, "skill1Id", 0, "skill2Id", 1, "skill3Id", 2);

        abilityDatabase = ScriptableObject.CreateInstance<AbilityPrefabDatabase>();
        // The tokens stay in list order, and only the shield token is stationary.
        Set(abilityDatabase, "abilityPrefabs", new List<GameObject> { Token("BubbleShotToken", false), Token("BubbleShieldToken", true), Token("TripleShotToken", false) });

        GameObject yokai = new GameObject("GreenYokai");
        Set(yokai.AddComponent<GreenYokai>(), "animator", yokai.AddComponent<Animator>(), "shadow", Child("Shadow", yokai),
            "baseAttack", 8, "baseMaxHealth", 50, "healthFlatMod", 20, "attackScalingPerStage", 0.25f);
        // The enemy is held as object so that, if StringEnemy is a value type, Set's writes land
        // in the one boxed copy that is then unboxed; for a class the cast changes nothing.
        object enemy = new StringEnemy();
        Set(enemy, "name", "Green Yokai", "prefab", yokai);
        enemyDatabase = ScriptableObject.CreateInstance<EnemyDatabase>();
        Set(enemyDatabase, "enemyList", new List<StringEnemy> { (StringEnemy)enemy });

        itemDatabase = ScriptableObject.CreateInstance<ItemDatabase>();
        Set(itemDatabase, "itemList", new List<BubblyItem>
        {
            Item("Soap Sword", string.Empty, (StatType.FlatAttack, 3f)),
            Item("Bubble Charm", string.Empty, (StatType.MultAttack, 0.25f)),
            Item("Sponge Heart", string.Empty, (StatType.Health, 20f)),
            Item("Foam Guard", "Each battle starts behind a wall of foam.", (StatType.Shield, 15f)),
        });

        gridItemPrefab = new GameObject("GridItem");
        // The BattleGridItem's image field points at the Image on the same prefab.
        Set(gridItemPrefab.AddComponent<BattleGridItem>(), "image", gridItemPrefab.AddComponent<Image>());
    }

    private static GameObject Token(string name, bool isStationary)
    {
        GameObject token = new GameObject(name);
        Set(token.AddComponent<AttackBehaviour>(), "rb", token.AddComponent<Rigidbody2D>(), "isStationary", isStationary);
        return token;
    }

    /// <summary>An item asset; an empty description lets the item describe its modifiers.</summary>
    public static BubblyItem Item(string name, string description, params (StatType type, float value)[] modifiers)
    {
        // Each tuple becomes a StatModifier, boxed for the same reason as the enemy in MakeAssets.
        // The icon's name is the item name without spaces, so "Soap Sword" gets "SoapSwordIcon".
        BubblyItem item = ScriptableObject.CreateInstance<BubblyItem>();
        List<StatModifier> modifierList = new List<StatModifier>();
        foreach ((StatType type, float value) in modifiers)
        {
            object modifier = new StatModifier();
            Set(modifier, "statType", type, "value", value);
            modifierList.Add((StatModifier)modifier);
        }
        Set(item, "itemName", name, "description", description, "modifierList", modifierList, "itemIcon", new Sprite { name = name.Replace(" ", string.Empty) + "Icon" });
        return item;
    }
    #endregion

    #region Scenes
    private void BuildMainMenu()
    {
        // Built first because BuildLevelLoader clears the commands, so the Start and Exit buttons
        // must register after it.
        LevelLoader levelLoader = BuildLevelLoader();
        // PlayerManager's Awake keeps this whole object across loads, and GameManager and
        // BattleManager are kept with it. Returning to MainMenu builds a second Managers object,
        // whose PlayerManager destroys only itself as a duplicate.
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<GameManager>();
        Set(managers.AddComponent<BattleManager>(), "enemyDatabase", enemyDatabase);
        managers.AddComponent<PlayerManager>();
        Button(null, "StartButton", "start", levelLoader.StartButtonCall);
        Button(null, "ExitButton", "exit", levelLoader.ExitButtonCall);
    }

    private void BuildBattleScene()
    {
        // Called for its clearing and its LevelLoader object; the returned loader is not used.
        BuildLevelLoader();
        GameObject enemyPoint = new GameObject("EnemyTokenPoint");
        // Tagged so that FindGameObjectWithTag can find it, at world x 6.
        enemyPoint.tag = "EnemyTokenPoint";
        enemyPoint.transform.position = new Vector3(6f, 0f, 0f);

        GameObject playerObject = new GameObject("Player");
        BubbleSkills bubbleSkills = playerObject.AddComponent<BubbleSkills>();
        Set(bubbleSkills, "abilityPrefabDatabase", abilityDatabase, "skillBackgrounds", new List<Sprite> { skillBackground });
        PlayerController player = playerObject.AddComponent<PlayerController>();
        Set(player, "animator", playerObject.AddComponent<Animator>(), "shadow", Child("Shadow", playerObject),
            "swordAnimator", Child("Sword", playerObject).AddComponent<Animator>(), "baseAttack", 10, "baseMaxHealth", 100,
            "bubbleSheetData", bubbleSheet, "bubbleSkills", bubbleSkills, "maxSoap", 9);

        GameObject ui = new GameObject("BattleUI");
        BattleUI battleUI = ui.AddComponent<BattleUI>();
        Set(battleUI, "playerHealthSlider", Slider("PlayerHealthSlider", ui), "healthText", Text("HealthText", ui),
            "playerShieldSlider", Slider("PlayerShieldSlider", ui), "shieldOverlay", Image("ShieldOverlay", ui),
            "playerSoapSlider", Slider("PlayerSoapSlider", ui), "soapText", Text("SoapText", ui),
            "enemyHealthSlider", Slider("EnemyHealthSlider", ui), "enemyHealthText", Text("EnemyHealthText", ui));
        // Index i - 1 pairs the command "skill 1" with CallSkill1, and so on up to 3.
        Action[] calls = { player.CallSkill1, player.CallSkill2, player.CallSkill3 };
        for (int i = 1; i <= 3; i++)
        {
            Button button = Button(ui, "Skill" + i + "Button", "skill " + i, calls[i - 1]);
            // The field names come from the index, so i = 2 fills skill2Button, skill2Text and
            // skill2CostText. Both texts are children of the button and print after it.
            Set(battleUI, "skill" + i + "Button", button, "skill" + i + "Text", Text("Skill" + i + "Text", button.gameObject),
                "skill" + i + "CostText", Text("Skill" + i + "CostText", button.gameObject));
        }
        Image itemBubble = Image("ItemBubble", ui);
        Set(battleUI, "itemBubble", itemBubble.transform, "itemHolder", Child("ItemHolder", itemBubble.gameObject).transform, "gridItemPrefab", gridItemPrefab);
    }

    private void BuildItemSelectionScene()
    {
        BuildLevelLoader();
        ItemSelectionMenu menu = new GameObject("ItemSelectionMenu").AddComponent<ItemSelectionMenu>();
        Set(menu, "itemDatabase", itemDatabase);
        // The tooltip and its text start inactive, so Screen leaves them out until code activates
        // the tooltip.
        GameObject tooltip = new GameObject("Tooltip");
        RectTransform tooltipRect = tooltip.AddComponent<RectTransform>();
        TMP_Text tooltipText = Text("TooltipText", tooltip);
        tooltip.SetActive(false);
        for (int slot = 0; slot < 3; slot++)
        {
            // Commands count from 1 and slots from 0, so "pick 2" calls ItemButtonClick(1).
            int n = slot + 1;
            // Each pass keeps its own copy; a lambda that captured the shared loop variable slot
            // would see 3 on every click.
            int picked = slot;
            Button button = Button(menu.gameObject, "Item" + n + "Button", "pick " + n, () => menu.ItemButtonClick(picked));
            Set(menu, "Item" + n + "Button", button);
            ButtonHoverChecker checker = button.gameObject.AddComponent<ButtonHoverChecker>();
            Set(checker, "menu", menu, "tooltip", tooltipRect, "tooltipText", tooltipText, "associetedItemId", slot);
            // Each call gets fresh event data. These commands have no Button, so the disabled
            // check never stops them.
            clicks["hover " + n] = () => checker.OnPointerEnter(new PointerEventData());
            clicks["leave " + n] = () => checker.OnPointerExit(new PointerEventData());
        }
    }

    /// <summary>Every scene has a LevelLoader; building one also drops the last scene's buttons.</summary>
    private LevelLoader BuildLevelLoader()
    {
        // Every builder calls this before making its buttons; calling it afterwards would drop
        // those buttons' commands.
        clicks.Clear();
        buttons.Clear();
        GameObject loaderObject = new GameObject("LevelLoader");
        LevelLoader levelLoader = loaderObject.AddComponent<LevelLoader>();
        levelLoader.transition = loaderObject.AddComponent<Animator>();
        return levelLoader;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// With a null parent the child is a root object; made during a build, it joins the scene
    /// either way.
    /// </summary>
    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        if (parent != null)
        {
            child.transform.SetParent(parent.transform);
        }
        return child;
    }

    private static Slider Slider(string name, GameObject parent)
    {
        return Child(name, parent).AddComponent<Slider>();
    }

    private static TMP_Text Text(string name, GameObject parent)
    {
        return Child(name, parent).AddComponent<TMP_Text>();
    }

    /// <summary>A blank placeholder sprite named after its object stands in for the art.</summary>
    private static Image Image(string name, GameObject parent)
    {
        Image image = Child(name, parent).AddComponent<Image>();
        image.sprite = new Sprite { name = name };
        return image;
    }

    private Button Button(GameObject parent, string name, string command, Action click)
    {
        Button button = Image(name, parent).gameObject.AddComponent<Button>();
        // A command already registered in this scene is replaced by the new button and call.
        buttons[command] = button;
        clicks[command] = click;
        return button;
    }

    /// <summary>Sets serialized fields, private ones too, as the engine does from a scene or asset: name, value, name, value...</summary>
    private static void Set(object target, params object[] fields)
    {
        // Reads name and value in pairs; an odd-length array throws IndexOutOfRangeException on
        // the missing value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Type type = target.GetType();
            FieldInfo field = null;
            // GetField does not return private fields declared on a base class, so the search
            // climbs the type chain. A name found nowhere leaves type null, and the next GetField
            // throws NullReferenceException.
            while (field == null)
            {
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                type = type.BaseType;
            }
            // SetValue throws if the value does not fit the field's type.
            field.SetValue(target, fields[i + 1]);
        }
    }
    #endregion
}
