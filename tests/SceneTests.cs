/*
 * Plays whole scenes through engine frames, key presses, button clicks and console commands, then
 * checks the state that results: scene loads, the road loop, the hero's walk, the day bar, enemy
 * spawning, combat and reloads. The static helpers look up the current scene's singletons on each
 * use, so they follow a reload. StartFight sets up combat by spawning enemies on the tile ahead of
 * the hero, starting the walk with Space and running frames until the loop manager reports
 * Fighting. The frame counts in the checks match a step of 0.02 seconds per frame, as the walking
 * and day-bar figures show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// what a scene, a key or a click starts
public class SceneTests
{
    static TileManager Tiles => Object.FindObjectOfType<TileManager>();
    static LoopManager Loop => LoopManager.instance;
    static Transform Hero => PlayerLoopManager.instance.transform;

    // puts the spawner's enemies (1 or 2) on the tile ahead of the hero and walks there, until the combat starts
    static RoadData StartFight(params int[] enemies)
    {
        Play.Load("Expedition");
        RoadData next = PlayerLoopManager.instance.nextRoadTransform.GetComponent<RoadData>();
        EnemySpawnTesting spawner = Object.FindObjectOfType<EnemySpawnTesting>();
        // Code 1 picks the spawner's number1; any other code picks number2.
        foreach (int enemy in enemies) spawner.SpawnEnemy(next, enemy == 1 ? spawner.number1 : spawner.number2);
        Engine.Frame(KeyCode.Space);
        // At most 30 frames are run, and the assert after them fails the test if combat has not
        // begun by then.
        for (int i = 0; i < 30 && Loop.gameState != LoopManager.GameState.Fighting; i++) Engine.Frame();
        Assert.Equal(LoopManager.GameState.Fighting, Loop.gameState);
        return next;
    }

    [Fact]
    public void MainMenuButtonsLoadTheExpeditionsAndQuit()
    {
        Play.Load("MainMenu");
        Play.Press("Play");
        // Play loads build index 1, the Expedition scene; each later press needs its own
        // Play.Load, since the previous press left the menu.
        Assert.Equal((1, "Expedition"), (SceneManager.GetActiveScene().buildIndex, SceneManager.GetActiveScene().name));
        Play.Load("MainMenu");
        Play.Press("HyperMode");
        Assert.Equal("ExpeditionHyperMode", SceneManager.GetActiveScene().name);
        Play.Load("MainMenu");
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the press, so it does not stay on the static quitting
        // event into later tests.
        Application.quitting += onQuit;
        Play.Press("Quit");
        Application.quitting -= onQuit;
        Assert.True(quit);
        Assert.Contains("Quit", Play.Printed);
    }

    [Fact]
    public void StartPlaysTheCommandsOnStandardInput()
    {
        Play.Load("MainMenu");
        // Each line is one command: press a named button, a key name, wait a number of frames,
        // inspect an object by name; an unknown word is reported as such.
        Console.SetIn(new StringReader("press Play\nSpace\nwait 20\ninspect Hero\nbogus\n"));
        Program.Main(new string[0]);
        Assert.Equal("Expedition", SceneManager.GetActiveScene().name);
        Assert.Equal(LoopManager.GameState.Looping, Loop.gameState);
        Assert.Contains("Hero at (", Play.Printed);
        Assert.Contains("    maxHealth = 20", Play.Printed);
        Assert.Contains("unknown command or name: bogus", Play.Printed);
    }

    [Fact]
    public void RoadIsAClosedLoopInsideTheGrid()
    {
        foreach (float scale in new[] { 1, 0.5f })
        {
            Play.Load("Expedition");
            // The scaled run reloads through Engine.Load, not Play.Load, which would register
            // fresh assets and lose the changed gameScale.
            if (scale != 1)
            {
                Scenes.assets.gameScale.SetValue(scale);
                Engine.Load("Expedition");
                Engine.Frame();
            }
            List<GameObject> tiles = Tiles._roadTiles;
            Assert.True(tiles.Count > 20);
            for (int i = 0; i < tiles.Count; i++)
            {
                Vector3 here = tiles[i].transform.position, step = tiles[(i + 1) % tiles.Count].transform.position - here;
                // Neighbouring tiles, the last back to the first included, lie one scaled step
                // apart along x or y only, which makes the road a closed loop.
                Assert.Equal(scale, Math.Abs(step.x) + Math.Abs(step.y), 3);
                // Tiles stay inside the 14 by 8 grid, at most 13 and 7 scaled steps from the
                // origin corner.
                Assert.InRange(here.x, 1 - 80 / 9f, 1 - 80 / 9f + 13 * scale);
                Assert.InRange(here.y, -5, -5 + 7 * scale);
                Assert.Single(tiles, t => t.transform.position == here);
                Assert.Same(tiles[i].GetComponent<RoadData>(), Tiles._roadDatas[i]);
            }
            // Each build is expected to print the duplicate-position message at least once.
            Assert.Contains("Position already exists!", Play.Printed);
        }
    }

    [Fact]
    public void HeroStartsOnAGreenCampWithTheNextTileChosen()
    {
        Play.Load("Expedition");
        int camp = Tiles._roadDatas.IndexOf(Tiles.camp);
        // The camp is never the last tile, so camp + 1 needs no wrap.
        Assert.InRange(camp, 0, Tiles._roadDatas.Count - 2);
        Assert.True(Hero.position == Tiles.camp.transform.position);
        Assert.Equal(Color.green, Tiles.camp.roadTileSprite.color);
        Assert.Equal(Color.white, Tiles._roadDatas[camp + 1].roadTileSprite.color);
        Assert.Same(Tiles._roadTiles[camp + 1].transform, PlayerLoopManager.instance.nextRoadTransform);
    }

    [Fact]
    public void SpaceSwitchesPlanningAndLooping()
    {
        Play.Load("Expedition");
        Assert.Equal(LoopManager.GameState.Planning, Loop.gameState);
        Engine.Frame(KeyCode.Space);
        Assert.Equal(LoopManager.GameState.Looping, Loop.gameState);
        Engine.Frame(KeyCode.Space);
        Assert.Equal(LoopManager.GameState.Planning, Loop.gameState);
    }

    [Fact]
    public void HeroWalksTileByTileBackToCamp()
    {
        Play.Load("Expedition");
        Vector3 camp = Hero.position;
        Play.Frames(10);
        Assert.True(Hero.position == camp);
        Engine.Frame(KeyCode.Space);
        // One walking frame moves the hero 0.08 units, 4 × 0.02.
        Assert.Equal(4 * 0.02f, Math.Sqrt((Hero.position - camp).sqrMagnitude), 4);
        var visited = new List<int> { Tiles._roadDatas.IndexOf(Tiles.camp) };
        for (int i = 0; i < 3000 && Loop.loopCount == 0; i++)
        {
            Vector3 before = Hero.position;
            Engine.Frame();
            Vector3 moved = Hero.position - before;
            if (moved.sqrMagnitude > 0)
                Assert.Equal(moved.x < 0 || moved.y > 0, Hero.GetComponentInChildren<SpriteRenderer>().flipX);
            int at = Tiles._roadTiles.FindIndex(t => t.transform.position == Hero.position);
            // Only arrivals at a different tile are recorded, so a tile the hero stays on for
            // several frames counts once.
            if (at >= 0 && at != visited[^1]) visited.Add(at);
        }
        Assert.Equal(1, Loop.loopCount);
        Assert.True(Hero.position == camp);
        // The walk visits every tile once in index order and ends on the camp again, hence count +
        // 1.
        Assert.Equal(Tiles._roadTiles.Count + 1, visited.Count);
        for (int i = 1; i < visited.Count; i++) Assert.Equal((visited[i - 1] + 1) % Tiles._roadTiles.Count, visited[i]);
        Loop.timewarp = true;
        Engine.Frame();
        // Timewarp doubles the step to 0.16.
        Assert.Equal(4 * 2 * 0.02f, Math.Sqrt((Hero.position - camp).sqrMagnitude), 4);
    }

    [Fact]
    public void DayBarFillsThenFiresTheDayEventsAndStartsAgain()
    {
        Play.Load("Expedition");
        Engine.Frame(KeyCode.Space);
        Play.Frames(249);
        // The Space frame plus 249 make 250 looping frames: 250 × 0.02 = 5.
        Assert.Equal(5, Loop.dayProgress, 2);
        Assert.Equal(Loop.currentDayProgress, MainUI.instance.dayBar.current);
        Assert.Equal(0, Play.Count("new day"));
        Play.Frames(260);
        Assert.Equal(1, Play.Count("Oi cunt its a new day"));
        Assert.Equal(1, Play.Count("AudioSource 2 plays newDay"));
        // The new day spawns exactly one enemy across the roads.
        Assert.Single(Tiles._roadDatas.SelectMany(road => road.enemies));
        // After the day event the progress starts again near zero.
        Assert.InRange(Loop.dayProgress, 0, 1);
    }

    [Fact]
    public void SpawnerPutsEnemiesOnFreePositionsUntilTheRoadsAreFull()
    {
        Play.Load("Expedition");
        for (int i = 0; i < 4; i++) Play.Press("Test1");
        // Test1 fills the three positions of the last road tile; the fourth press finds none free
        // and prints the failure once.
        Assert.Equal(3, Tiles._roadDatas[^1].enemies.Count);
        Assert.Equal(1, Play.Count("couldnt spawn"));

        Play.Press("Test");
        GameObject enemy = Tiles._roadDatas.SkipLast(1).SelectMany(road => road.enemies).Single();
        RoadData tile = enemy.transform.parent.GetComponent<RoadData>();
        CharacterData data = enemy.GetComponent<Enemy>().data;
        Assert.Equal(data.name, enemy.name);
        Assert.Same(data.sprite, enemy.GetComponentInChildren<SpriteRenderer>().sprite);
        // The tile's animation plays at spawn, and five frames later the enemy stands at the
        // tile's first position.
        Assert.True(tile.GetComponentInChildren<Animation>().isPlaying);
        Play.Frames(5);
        Assert.True(enemy.transform.position == tile.enemyPositions[0].position);

        // test passes over a full road for one with room
        int free = Tiles._roadDatas.Sum(road => road.enemyPositions.Count - road.enemies.Count);
        EnemySpawnTesting spawner = Object.FindObjectOfType<EnemySpawnTesting>();
        // Spawning once per free place fills every road to three without another failure; one more
        // call then reports the roads as full.
        for (int i = 0; i < free; i++) spawner.Test();
        Assert.All(Tiles._roadDatas, road => Assert.Equal(3, road.enemies.Count));
        Assert.Equal(1, Play.Count("couldnt spawn"));
        Assert.Equal(new[] { "Skeleton", "Slime" }, Tiles._roadDatas.SelectMany(road => road.enemies).Select(e => e.name).Distinct().OrderBy(n => n));
        Assert.Equal(0, Play.Count("roads full"));
        spawner.Test();
        Assert.Equal(1, Play.Count("roads full"));
    }

    [Fact]
    public void ReachingEnemiesStartsCombatAndStopsWalkAndDay()
    {
        Play.Load("Expedition");
        // An empty enemy list is refused with a message and leaves the state in Planning.
        CombatManager.instance.InitializeCombat(new List<GameObject>());
        Assert.Contains("Couldnt initialize combat!", Play.Printed);
        Assert.Equal(LoopManager.GameState.Planning, Loop.gameState);

        StartFight(1, 2);
        Play.Frames(1);
        List<EnemySlot> slots = EnemySlotManager.instance._enemySlots;
        Assert.Equal(2, slots.Count);
        // Enemy code 1 is the spawner's number1, and its slot shows the slime's sprite.
        Assert.Same(Scenes.assets.slime.sprite, slots[0].enemySprite.sprite);
        Assert.True(slots[1].enemySprite.enabled);
        Assert.True(CombatManager.instance.combatCanvas.enabled && CombatManager.instance.combatCanvas.gameObject.activeSelf);
        Vector3 at = Hero.position;
        float day = Loop.dayProgress;
        // During combat the hero and the day progress stay still for 20 frames.
        Play.Frames(20);
        Assert.True(Hero.position == at);
        Assert.Equal(day, Loop.dayProgress);
    }

    [Fact]
    public void AttackBarsFillAndHitLessDefense()
    {
        RoadData tile = StartFight(2, 1);
        PlayerStats hero = Hero.GetComponent<PlayerStats>();
        EnemyStats skeleton = tile.enemies[0].GetComponent<EnemyStats>();
        // 120 frames are 2.4 seconds; each hero hit takes 2 off the skeleton, damage 3 less its
        // defense of 1, and 6 now with 4 after the third hit means it started at 10.
        Play.Frames(120);
        // the hero hits the skeleton at 1 and 2 seconds, the slime hits the hero at 2
        Assert.Equal(6, skeleton.currentHealth);
        Assert.Equal(19, hero.currentHealth);
        Play.Frames(50);
        // the skeleton's set attack of 3, at 3 seconds
        Assert.Equal(17, hero.currentHealth);
        Assert.Equal(17, CombatUI.instance.combatPlayerHealthBar.current);
        Assert.Equal(4, EnemySlotManager.instance._enemySlots.Single(s => s.enemy == skeleton.gameObject).healthBar.current);
        // Damage of 0 against defense 1 leaves health at 17 rather than raising it.
        hero.TakeDamage(0);
        Assert.Equal(17, hero.currentHealth);
    }

    [Fact]
    public void KillingTheLastEnemyEndsCombatAndTheWalkGoesOn()
    {
        RoadData tile = StartFight(1);
        GameObject slime = tile.enemies[0];
        Play.Frames(101);
        // == null is Unity's check for a destroyed object, here the slime killed within about 2
        // seconds of fighting.
        Assert.True(slime == null);
        Assert.Empty(tile.enemies);
        Assert.Empty(EnemySlotManager.instance._enemySlots);
        Assert.Equal(1, Loop.killCount);
        Assert.Equal(LoopManager.GameState.Looping, Loop.gameState);
        Assert.False(CombatManager.instance.combatCanvas.enabled);
        Vector3 at = Hero.position;
        Engine.Frame();
        // The hero moves again on the very next frame.
        Assert.False(Hero.position == at);
    }

    [Fact]
    public void RemoveEnemySlotRemovesThatEnemysSlot()
    {
        RoadData tile = StartFight(1, 2);
        List<EnemySlot> slots = EnemySlotManager.instance._enemySlots;
        EnemySlot removed = slots[0], kept = slots[1];
        EnemySlotManager.instance.RemoveEnemySlot(tile.enemies[0]);
        // The slot's object is destroyed by the end of this frame and the slot is dropped from the
        // list.
        Engine.Frame();
        Assert.Equal(new[] { kept }, slots);
        Assert.True(removed.gameObject == null);
    }

    [Fact]
    public void HeroDeathReloadsTheExpedition()
    {
        Play.Load("ExpeditionHyperMode");
        LoopManager old = Loop;
        // 25 damage exceeds the 20 health; the next frame reloads the scene and destroys the old
        // loop manager, and one more frame gives a new hero at full health.
        Hero.GetComponent<PlayerStats>().TakeDamage(25);
        Engine.Frame();
        Assert.Contains("Hero died", Play.Printed);
        Assert.True(old == null);
        Assert.Equal("ExpeditionHyperMode", SceneManager.GetActiveScene().name);
        Engine.Frame();
        Assert.Equal(20, Hero.GetComponent<PlayerStats>().currentHealth);
    }

    [Fact]
    public void FunctionKeysLoadFreshScenes()
    {
        Play.Load("Expedition");
        // F7 loads the hyper mode scene, F5 reloads whichever scene is active and F6 loads the
        // plain expedition.
        Engine.Frame(KeyCode.F7);
        Assert.Equal("ExpeditionHyperMode", SceneManager.GetActiveScene().name);
        LoopManager old = Loop;
        Engine.Frame(KeyCode.F5);
        Assert.Equal("ExpeditionHyperMode", SceneManager.GetActiveScene().name);
        Assert.True(old == null);
        // After a reload each singleton points at the new scene's object, and no
        // duplicate-instance warning is printed.
        Assert.Same(Object.FindObjectOfType<LoopManager>(), Loop);
        Assert.Same(Object.FindObjectOfType<CombatManager>(), CombatManager.instance);
        Assert.Same(Object.FindObjectOfType<Inventory>(), Inventory.instance);
        Assert.DoesNotContain("More than one instance", Play.Printed);
        Engine.Frame(KeyCode.F6);
        Assert.Equal("Expedition", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ClickSnapsTheBuildingToItsCell()
    {
        Play.Load("Expedition");
        Transform building = GameObject.Find("Building").transform;
        Engine.Frame();
        Assert.True(building.position == new Vector3(0.3f, 0.6f, 0));
        Engine.Frame(clicked: true);
        // A click snaps the building to its cell's corner: from the origin x of 1 − 80/9, x = 0.3
        // lies 8 cells in, whose corner is at 1/9, and y = 0.6 lies 5 cells above −5, whose corner
        // is at 0.
        Assert.True(building.position == new Vector3(1 / 9f, 0, 0));
    }
}
