/*
 * Builds each scene in code so that Engine.Load can create it by name. Register maps the three
 * names to builder methods. Each builder makes GameObjects through Make and the small helpers,
 * then adds components and fills their fields by reflection through Add and Set, using pairs of
 * field name and value. Battle wires one PlayerStats into the player's scripts and every HUD
 * script. It also gives the player, the enemies, the wall and the projectile prefabs their layers,
 * and gives the projectile scripts masks built from the same layer numbers.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that each scene holds, with their serialized fields set as the
/// scene's inspector would set them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layer numbers are set on objects by Make, and the masks below are single bits built
    /// from them.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int EnemyLayer = 9;
    public const int EnvironmentLayer = 10;

    /// <summary>
    /// 1 &lt;&lt; 8 is 256, so PlayerMask has only the player layer's bit set; the int converts to
    /// LayerMask implicitly.
    /// </summary>
    private static readonly LayerMask PlayerMask = 1 << PlayerLayer;
    private static readonly LayerMask EnemyMask = 1 << EnemyLayer;
    private static readonly LayerMask EnvironmentMask = 1 << EnvironmentLayer;

    public static void Register()
    {
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["Battle"] = Battle;
        Engine.Scenes["DropdownSample"] = DropdownSample;
    }

    /// <summary>
    /// The script is added before its buttons so that its methods can be bound as their listeners.
    /// </summary>
    private static void MainMenu()
    {
        GameObject menu = Make("MainMenu");
        MainMenuUI ui = menu.AddComponent<MainMenuUI>();
        Button("Play", menu, ui.Play);
        Button("Quit", menu, ui.Quit);
    }

    private static void Battle()
    {
        // The player stands at the origin on the player layer.
        GameObject player = Make("Player", null, 0f, 0f, PlayerLayer);
        PlayerStats stats = player.AddComponent<PlayerStats>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Player2DController>();
        player.AddComponent<PlayerAnimatorController>();
        // The four slime objects are made as children of the player and handed over together with
        // the stats component.
        Add<ClassAndElementSelection>(player, "playerStats", stats,
            "slimeClassic", Make("SlimeClassic", player), "slimeFire", Make("SlimeFire", player),
            "slimeWater", Make("SlimeWater", player), "slimeDeath", Make("SlimeDeath", player));
        // Projectile makes its object with Engine.Prefab, which keeps it out of the scene's object
        // list. It therefore gets no frames, isn't printed, and serves only as a source for
        // Instantiate.
        GameObject splash = Projectile("PlayerProjectile");
        // The field receives the ProjectileSplash component that Add returns, not its GameObject.
        Add<PlayerAttack>(player, "projectilePrefab", Add<ProjectileSplash>(splash, "enemyLayer", EnemyMask, "environmentLayer", EnvironmentMask));
        Add<DebugDisplay>(Make("DebugDisplay"), "player", player);

        // The melee enemy waits behind the wall on the right, the ranged one on the left and the
        // boss below, each out of its chase range.
        Add<EnemyAI>(Enemy("MeleeEnemy", 8f, 0f), "environmentLayer", EnvironmentMask);
        GameObject bullet = Projectile("EnemyProjectile");
        EnemyProjectile enemyProjectile = Add<EnemyProjectile>(bullet, "playerLayer", PlayerMask, "environmentLayer", EnvironmentMask);
        // The ranged enemy's field takes the EnemyProjectile component, while the boss below gets
        // the same prefab as a GameObject.
        Add<EnemyRangedAI>(Enemy("RangedEnemy", -10f, 0f), "projectilePrefab", enemyProjectile, "environmentLayer", EnvironmentMask);
        GameObject boss = Enemy("Boss", 0f, -14f);
        // Set works on the EnemyStats already added by Enemy, turning its field named Boss to
        // true.
        Set(boss.GetComponent<EnemyStats>(), "Boss", true);
        Add<BossAI2D>(boss, "projectilePrefab", bullet);
        GameObject wall = Make("Wall", null, 4f, 0f, EnvironmentLayer);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 4f);

        GameObject hud = Make("HUD");
        GameObject healthBar = Make("HealthBar", hud);
        // The fill image has no colour argument, so it gets no sprite, and Describe shows it as
        // "no sprite".
        Add<HealthBarManager>(healthBar, "playerStats", stats, "fillImage", Image("HealthFill", healthBar), "hpText", Text("HealthText", healthBar));
        GameObject expBar = Make("ExpBar", hud);
        Add<ExpBarManager>(expBar, "playerStats", stats, "fillImage", Image("ExpFill", expBar), "expText", Text("ExpText", expBar));

        GameObject icons = Make("MaskIcons", hud);
        GameObject sources = Make("IconSources", icons);
        // Only the source icons get a colour and a sprite named after them. The two target slots
        // start empty.
        Add<CurrentMaskIconsUI>(icons, "playerStats", stats,
            "meleeSource", Image("MeleeIcon", sources, Color.white), "rangedSource", Image("RangedIcon", sources, Color.cyan),
            "fireSource", Image("FireIcon", sources, Color.red), "waterSource", Image("WaterIcon", sources, Color.blue),
            "deathSource", Image("DeathIcon", sources, Color.black),
            "classTarget", Image("ClassSlot", icons), "elementTarget", Image("ElementSlot", icons));
        // Switched off after it is built, while Engine.building is still set, so no OnDisable is
        // sent. The icons still exist for CurrentMaskIconsUI to read, but Find and the printed
        // tree skip them.
        sources.SetActive(false);

        GameObject levels = Make("Levels", hud);
        Add<ClassAndElementLevelsUI>(levels, "playerStats", stats,
            "meleeLevelText", Text("MeleeLevel", levels), "rangedLevelText", Text("RangedLevel", levels),
            "fireLevelText", Text("FireLevel", levels), "waterLevelText", Text("WaterLevel", levels),
            "deathLevelText", Text("DeathLevel", levels));

        GameObject classes = Make("ClassMasks", hud);
        // The script is added first so that its Select methods can serve as listeners. The images
        // of the buttons it makes are then set back into the same script.
        ClassMaskSelectionUI classUI = Add<ClassMaskSelectionUI>(classes, "playerStats", stats);
        Set(classUI, "meleeImage", Button("Melee", classes, classUI.SelectMelee).GetComponent<Image>(),
            "rangedImage", Button("Ranged", classes, classUI.SelectRangedMage).GetComponent<Image>());

        GameObject status = Make("StatusWindow", hud);
        GameObject panel = Make("StatusPanel", status);
        // These plus buttons get no listeners from the builder.
        Add<StatusWindowUI>(status, "playerStats", stats, "windowRoot", panel,
            "hpText", Text("HP", panel), "defenceText", Text("Defence", panel), "attackText", Text("Attack", panel),
            "attackSpeedText", Text("AttackSpeed", panel), "expText", Text("EXP", panel), "pointsText", Text("Points", panel),
            "plusHpButton", Button("PlusHP", panel), "plusDefenceButton", Button("PlusDefence", panel),
            "plusAttackButton", Button("PlusAttack", panel), "plusAttackSpeedButton", Button("PlusAttackSpeed", panel));

        GameObject window = Make("MaskWindow", hud);
        MaskSelectionUI selection = Add<MaskSelectionUI>(window, "playerStats", stats);
        // Both scripts sit on the window. Each of Fire, Water and Death calls the MaskSelectionUI
        // method first and then the MaskButtonActions one, in that order.
        MaskButtonActions actions = Add<MaskButtonActions>(window, "playerStats", stats, "maskWindow", window);
        Set(selection, "fireImage", Button("Fire", window, selection.SelectFire, actions.SelectFireMask).GetComponent<Image>(),
            "waterImage", Button("Water", window, selection.SelectWater, actions.SelectWaterMask).GetComponent<Image>(),
            "deathImage", Button("Death", window, selection.SelectDeath, actions.SelectDeathMask).GetComponent<Image>());
        // The toggle lives on the HUD, not on the window it is given, because the frame loop sends
        // no Update to behaviours on an inactive object.
        Add<MaskWindowToggle>(hud, "maskWindow", window);

        GameObject manager = Make("GameManager");
        // The texture carries only a name, and Describe prints that name once the cursor has been
        // set to it.
        Add<CustomCursor>(manager, "cursorTexture", new Texture2D { name = "CursorTexture" });
        manager.AddComponent<EscapeToMainMenu>();
    }

    private static void DropdownSample()
    {
        GameObject sample = Make("DropdownSample");
        // The two dropdowns start at 0 and -1, values set before the script that receives them
        // exists.
        DropdownSample script = Add<DropdownSample>(sample, "text", Text("Text", sample),
            "dropdownWithoutPlaceholder", Dropdown("WithoutPlaceholder", sample, 0),
            "dropdownWithPlaceholder", Dropdown("WithPlaceholder", sample, -1));
        Button("Submit", sample, script.OnButtonClick);
    }

    /// <summary>
    /// The position is set before parenting, and parenting doesn't move the object, so a child sits
    /// where x and y put it and not relative to its parent. With no parent, the object is a root.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, int layer = 0)
    {
        GameObject go = new GameObject(name) { layer = layer };
        go.transform.position = new Vector3(x, y, 0f);
        go.transform.parent = parent?.transform;
        return go;
    }

    private static GameObject Enemy(string name, float x, float y)
    {
        GameObject enemy = Make(name, null, x, y, EnemyLayer);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<CircleCollider2D>();
        enemy.AddComponent<EnemyStats>();
        return enemy;
    }

    private static GameObject Projectile(string name)
    {
        GameObject projectile = Engine.Prefab(name);
        projectile.AddComponent<Rigidbody2D>();
        CircleCollider2D collider = projectile.AddComponent<CircleCollider2D>();
        // A small trigger collider with a radius of 0.25.
        collider.radius = 0.25f;
        collider.isTrigger = true;
        return projectile;
    }

    /// <summary>
    /// A sprite is made only when a colour is given; without one, the sprite stays null and the
    /// colour is left as it was.
    /// </summary>
    private static Image Image(string name, GameObject parent, Color? color = null)
    {
        Image image = Make(name, parent).AddComponent<Image>();
        if (color != null)
        {
            image.sprite = new Sprite { name = name };
            image.color = color.Value;
        }
        return image;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent) => Make(name, parent).AddComponent<TextMeshProUGUI>();

    private static TMP_Dropdown Dropdown(string name, GameObject parent, int value)
    {
        TMP_Dropdown dropdown = Make(name, parent).AddComponent<TMP_Dropdown>();
        dropdown.value = value;
        return dropdown;
    }

    /// <summary>
    /// The Image is added before the Button, so GetComponent&lt;Image&gt; on the returned button
    /// finds this image. Listeners are added, and run, in the order they are given.
    /// </summary>
    private static Button Button(string name, GameObject parent, params UnityAction[] calls)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        foreach (UnityAction call in calls)
        {
            button.onClick.AddListener(call);
        }
        return button;
    }

    /// <summary>
    /// The new() constraint is there because GameObject.AddComponent requires it.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    /// <summary>
    /// Sets fields by name, in pairs of name and value, as the inspector does.
    /// </summary>
    private static T Set<T>(T component, params object[] fields)
    {
        // Fields come in pairs of name and value, so the array must have even length. GetField
        // looks on the static type T, which finds public and protected fields of base types but
        // not their private ones. A name that isn't found gives null, and the SetValue call then
        // throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
