/*
 * Builds in code what the editor's asset and scene files would hold. GameAssets creates the
 * ScriptableObject assets and the prefab GameObjects once. Scenes.Register builds it and registers
 * three scenes: MainMenu at index 0, and two expedition scenes that share one builder. A builder
 * runs while the engine's building flag is set, so every GameObject it makes joins the scene. The
 * prefabs are made in Register, before any load, so they stay outside it. Private serialized
 * fields are written through reflection with Set and read with Get.
 */
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// the game's assets and prefabs, as their asset files would hold them; the art and sounds are blank placeholders
public class GameAssets
{
    /// <summary>
    /// Each value asset is a named FloatValue given its start value through SetValue. gameScale and
    /// warpSpeed are each handed to two scene components, which then share the one instance.
    /// </summary>
    public FloatValue gameScale = Value("GameScale", 1);
    public FloatValue warpSpeed = Value("WarpSpeed", 2);
    public GameEvent newDay = Scenes.Asset<GameEvent>("NewDay");
    public PlayerData hero = Character<PlayerData>("Hero", 20, 3, 1, 1);
    public EnemyData slime = Character<EnemyData>("Slime", 6, 2, 0, 2);
    public EnemyData skeleton = Character<EnemyData>("Skeleton", 10, 3, 1, 3);
    public AudioClip tick1 = new AudioClip { name = "tick1" }, tick2 = new AudioClip { name = "tick2" },
        click1 = new AudioClip { name = "click1" }, click2 = new AudioClip { name = "click2" }, newDaySound = new AudioClip { name = "newDay" };
    /// <summary>
    /// These prefabs are created outside any scene build, so Find, Start and Update do not reach
    /// them; only the copies made by Instantiate become live.
    /// </summary>
    public GameObject roadTile, enemy1, enemy2, enemySlot;

    public GameAssets()
    {
        roadTile = new GameObject("RoadTile");
        RoadData road = roadTile.AddComponent<RoadData>();
        road.roadTileSprite = roadTile.AddComponent<SpriteRenderer>();
        for (int i = 1; i <= 3; i++)
            road.enemyPositions.Add(Scenes.Make("EnemyPosition " + i, new Vector3(0.25f * i, 0.5f, 0), roadTile.transform).transform);
        Scenes.Make("Animation", Vector3.zero, roadTile.transform).AddComponent<Animation>();
        roadTile.AddComponent<SetScale>().gameScale = gameScale;

        enemy1 = Enemy("Enemy 1", slime);
        EnemyCombat combat = enemy1.GetComponent<EnemyCombat>();
        // The listener's target is a component of this prefab. When Instantiate copies the prefab,
        // the event's calls are copied with their targets mapped to the clone's components, so
        // each spawned enemy attacks through its own EnemyCombat.
        combat.attackEvent.AddListener(combat.DoEnemyAttack);
        enemy2 = Enemy("Enemy 2", skeleton);
        // Enemy 2 stores a call to its own Attack.EnemyAttack with the fixed argument 3, which
        // every Invoke passes along; a copy maps this target the same way.
        UnityEventTools.AddIntPersistentListener(enemy2.GetComponent<EnemyCombat>().attackEvent, enemy2.AddComponent<Attack>().EnemyAttack, 3);

        enemySlot = new GameObject("EnemySlot");
        EnemySlot slot = enemySlot.AddComponent<EnemySlot>();
        slot.container = Scenes.Make("container", Vector3.zero, enemySlot.transform);
        slot.enemySprite = Scenes.Make("enemySprite", Vector3.zero, slot.container.transform).AddComponent<Image>();
        // Both bars and the sprite hang under container; the health bar starts at maximum 0 and
        // the attack bar at 100.
        slot.healthBar = Scenes.Bar("healthBar", 0, slot.container.transform);
        slot.attackBar = Scenes.Bar("attackBar", 100, slot.container.transform);
    }

    static FloatValue Value(string name, float value)
    {
        FloatValue asset = Scenes.Asset<FloatValue>(name);
        asset.SetValue(value);
        return asset;
    }

    /// <summary>
    /// Builds a named character asset with a Sprite and an off-scene prefab whose SpriteRenderer
    /// shows that same Sprite. For example, Slime gets 6 health, 2 damage, 0 defense and attack
    /// speed 2, plus a prefab named "Slime look".
    /// </summary>
    static T Character<T>(string name, int health, int damage, int defense, float attackSpeed) where T : CharacterData
    {
        T data = Scenes.Asset<T>(name);
        data.name = name;
        data.health = health;
        data.damage = damage;
        data.defense = defense;
        data.attackSpeed = attackSpeed;
        data.sprite = new Sprite { name = name };
        data.prefab = new GameObject(name + " look");
        data.prefab.AddComponent<SpriteRenderer>().sprite = data.sprite;
        return data;
    }

    /// <summary>
    /// Builds the bare enemy prefab. Its behaviours are not woken here, only in the copies that
    /// enter a scene.
    /// </summary>
    static GameObject Enemy(string name, EnemyData data)
    {
        var enemy = new GameObject(name);
        enemy.AddComponent<Enemy>().data = data;
        enemy.AddComponent<EnemyStats>();
        enemy.AddComponent<EnemyCombat>();
        enemy.AddComponent<UpdatePosition>();
        return enemy;
    }
}

// the game's scenes in build order, built in code as unity's scene files would hold them
public static class Scenes
{
    /// <summary>
    /// The builders read this field, so Register has to run before any scene is loaded.
    /// </summary>
    public static GameAssets assets;

    public static void Register()
    {
        // A single GameAssets serves the whole run, so a scene reload reuses the same assets, and
        // any value changed on them carries over.
        assets = new GameAssets();
        // Registration order fixes the build indexes at 0, 1 and 2. Adding an existing name again
        // replaces its builder but keeps its index.
        Engine.AddScene("MainMenu", BuildMainMenu);
        Engine.AddScene("Expedition", BuildExpedition);
        // Hyper mode uses the same builder, so the two scenes differ only in the name and index
        // that scripts see.
        Engine.AddScene("ExpeditionHyperMode", BuildExpedition);
    }

    static void BuildMainMenu()
    {
        Camera("Main Camera");
        // The buttons are separate root objects named Play, HyperMode and Quit, so "press Play"
        // reaches menu.PlayGame.
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        Button("Play", menu.PlayGame);
        Button("HyperMode", menu.PlayHyperMode);
        Button("Quit", menu.QuitGame);
    }

    static void BuildExpedition()
    {
        Camera("Main Camera").transform.position = new Vector3(0, 0, -10);
        Make("TileManager").AddComponent<TileManager>();
        GenerateRoad road = Make("GenerateRoad").AddComponent<GenerateRoad>();
        road.roadTile = assets.roadTile;
        road.gameScale = assets.gameScale;
        road.width = 14;
        road.height = 8;
        road.gridXOffset = 1;
        road.roadXOffset = 1;
        road.roadYOffset = 1;

        GameObject manager = Make("GameManager");
        LoopManager loop = manager.AddComponent<LoopManager>();
        // LoopManager's day length is a private serialized field, so it is written through Set.
        Set(loop, "secondsUntilNextDay", 10f);
        loop.warpSpeed = assets.warpSpeed;
        manager.AddComponent<CombatManager>();
        EnemySpawnTesting spawner = manager.AddComponent<EnemySpawnTesting>();
        spawner.number1 = assets.enemy1;
        spawner.number2 = assets.enemy2;
        manager.AddComponent<Inventory>();
        ReloadExpedition reload = manager.AddComponent<ReloadExpedition>();
        AudioManager audio = manager.AddComponent<AudioManager>();
        Set(audio, "tick1", assets.tick1);
        Set(audio, "tick2", assets.tick2);
        Set(audio, "click1", assets.click1);
        Set(audio, "click2", assets.click2);
        Set(audio, "newDay", assets.newDaySound);
        Set(audio, "_audioSource", Make("AudioSource 1", Vector3.zero, manager.transform).AddComponent<AudioSource>());
        Set(audio, "_audioSource2", Make("AudioSource 2", Vector3.zero, manager.transform).AddComponent<AudioSource>());
        GameEventListener listener = manager.AddComponent<GameEventListener>();
        Set(listener, "_gameEvent", assets.newDay);
        ((UnityEvent)Get(listener, "_unityEvent")).AddListener(audio.PlayNewDaySound);
        // dayEvents calls its listeners in the order added: loop.Test, then the newDay asset's
        // Invoke, then spawner.Test.
        loop.dayEvents.AddListener(loop.Test);
        loop.dayEvents.AddListener(assets.newDay.Invoke);
        loop.dayEvents.AddListener(spawner.Test);

        GameObject hero = Make("Hero", new Vector3(-8, 4, 0));
        hero.AddComponent<Player>().data = assets.hero;
        // The player's death event reloads through ReloadExpedition, and the player's attack event
        // calls its own DoPlayerAttack.
        hero.AddComponent<PlayerStats>().deathEvent.AddListener(reload.Reload);
        PlayerCombat combat = hero.AddComponent<PlayerCombat>();
        combat.attackEvent.AddListener(combat.DoPlayerAttack);
        PlayerLoopManager walker = hero.AddComponent<PlayerLoopManager>();
        Set(walker, "playerSpeed", 4f);
        walker.warpSpeedMultiplier = assets.warpSpeed;

        GameObject mainUI = Make("MainUI");
        mainUI.AddComponent<Canvas>();
        // The maximum of 10 equals secondsUntilNextDay above; MainUI copies the day progress into
        // current every frame.
        mainUI.AddComponent<MainUI>().dayBar = Bar("dayBar", 10, mainUI.transform);

        GameObject combatCanvas = Make("CombatCanvas");
        combatCanvas.tag = "CombatCanvas";
        combatCanvas.AddComponent<Canvas>();
        CombatUI combatUI = combatCanvas.AddComponent<CombatUI>();
        // A maximum of 20 matches the hero's health of 20 set in GameAssets.
        combatUI.combatPlayerHealthBar = Bar("combatPlayerHealthBar", 20, combatCanvas.transform);
        combatUI.playerAttackBar = Bar("playerAttackBar", 100, combatCanvas.transform);

        GameObject slots = Make("EnemySlots");
        Set(slots.AddComponent<EnemySlotManager>(), "enemySlotObject", assets.enemySlot);
        // This makes three slot positions at local x 2, 4 and 6, with y at -2, under EnemySlots.
        for (int i = 1; i <= 3; i++) Make("EnemySlotPosition " + i, new Vector3(2 * i, -2, 0), slots.transform);

        Make("InventoryUI").AddComponent<InventoryUI>();
        GameObject building = Make("Building", new Vector3(0.3f, 0.6f, 0));
        building.AddComponent<SnapToGrid>();
        building.AddComponent<SpriteRenderer>();
        Button("Test", spawner.Test);
        Button("Test1", spawner.Test1);
    }

    public static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// The parent is set without keeping world position, and then the local position is set, so
    /// position is relative to the parent, or world when the parent is null.
    /// </summary>
    public static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = position;
        return made;
    }

    public static ProgressBar Bar(string name, int maximum, Transform parent)
    {
        ProgressBar bar = Make(name, Vector3.zero, parent).AddComponent<ProgressBar>();
        bar.maximum = maximum;
        return bar;
    }

    /// <summary>
    /// The MainCamera tag is what lets Camera.main find this object.
    /// </summary>
    static GameObject Camera(string name)
    {
        GameObject camera = Make(name);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// Each button is its own root object with a single listener, which the host's press command
    /// can find by name.
    /// </summary>
    static void Button(string name, UnityAction onClick) => Make(name).AddComponent<Button>().onClick.AddListener(onClick);

    // a private [SerializeField] field, set as unity's loader sets it
    static FieldInfo Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>
    /// Field searches the target's runtime type only, so a private field declared in a base class
    /// is not found. A name that is not found gives null, and Set or Get then throws
    /// NullReferenceException.
    /// </summary>
    static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    static object Get(object target, string name) => Field(target, name).GetValue(target);
}
