/*
 * Drives single game classes of a loaded expedition scene and checks their results, mostly through
 * values they return and lines they print to the console. All tests but the last begin with
 * Play.Load, which swaps in a fresh console capture, fresh assets and seed 1 and runs a first
 * frame, so the counts taken from Play.Printed cover only that test. Parallel test runs are
 * switched off for the assembly, and every test shares that static capture and the engine's scene
 * state.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Oblavia.Utils;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// what game code calls, on the expedition scene
public class GameCodeTests
{
    [Fact]
    public void StatsComeFromTheDataAndModifiersCount()
    {
        Play.Load("Expedition");
        PlayerStats hero = Object.FindObjectOfType<PlayerStats>();
        Assert.Equal((20, 20, 3, 1, 0, 1f), (hero.maxHealth, hero.currentHealth, hero.damage.GetValue(),
            hero.defense.GetValue(), hero.evasion.GetValue(), hero.attackSpeed));
        Play.Press("Test1");
        Engine.Frame();
        EnemyStats enemy = Object.FindObjectOfType<EnemyStats>();
        Assert.Equal(enemy.GetComponent<Enemy>().data.health, enemy.currentHealth);
        hero.damage.AddModifier(2);
        hero.damage.AddModifier(-1);
        // Modifiers add to the base value: 3 + 2 − 1 = 4.
        Assert.Equal(4, hero.damage.GetValue());
        hero.damage.RemoveModifier(2);
        // Removing the +2 by its value leaves 3 − 1 = 2.
        Assert.Equal(2, hero.damage.GetValue());
    }

    [Fact]
    public void InventoryHoldsTwelveItemsAndPassesOverDefaultOnes()
    {
        Play.Load("Expedition");
        Inventory inventory = Inventory.instance;
        for (int i = 0; i < 12; i++) Assert.True(inventory.Add(ScriptableObject.CreateInstance<Item>()));
        // The thirteenth ordinary item is refused, and the space message is printed.
        Assert.False(inventory.Add(ScriptableObject.CreateInstance<Item>()));
        Assert.Contains("Not enough inventory space", Play.Printed);
        Item defaultItem = ScriptableObject.CreateInstance<Item>();
        defaultItem.isDefaultItem = true;
        // A default item is reported as added but never stored in the list.
        Assert.True(inventory.Add(defaultItem));
        Assert.DoesNotContain(defaultItem, inventory.items);
        inventory.Remove(inventory.items[0]);
        Assert.Equal(11, inventory.items.Count);
        // Twelve stored adds plus one removal give 13 UI updates; the refused add and the default
        // item print none.
        Assert.Equal(13, Play.Count("Updating UI..."));
    }

    [Fact]
    public void GameEventRaisesOnlyLiveListeners()
    {
        Play.Load("Expedition");
        Scenes.assets.newDay.Invoke();
        Assert.Equal(1, Play.Count("AudioSource 2 plays newDay"));
        Object.Destroy(Object.FindObjectOfType<GameEventListener>());
        // Unity carries out Destroy at the end of the frame, so a frame runs before the event is
        // raised again; the count staying at 1 shows the destroyed listener is no longer called.
        Engine.Frame();
        Scenes.assets.newDay.Invoke();
        Assert.Equal(1, Play.Count("AudioSource 2 plays newDay"));
    }

    [Fact]
    public void FloatValuesChangeAndSetScaleKeepsZ()
    {
        Play.Load("Expedition");
        FloatValue scale = Scenes.assets.gameScale;
        scale.SetValue(Scenes.assets.warpSpeed);
        scale.ApplyChange(Scenes.assets.warpSpeed);
        scale.ApplyChange(-3.5f);
        // For 0.5 to come out, warpSpeed must be 2: set to 2, plus 2 gives 4, minus 3.5 gives 0.5.
        Assert.Equal(0.5f, scale.Value);
        scale.SetValue(1.25f);
        // F5 reloads the scene, and the next frame builds the road tiles at the new scale: x and y
        // take 1.25 while z stays 1.
        Engine.Frame(KeyCode.F5);
        Engine.Frame();
        Assert.Equal(new Vector3(1.25f, 1.25f, 1), Object.FindObjectOfType<TileManager>()._roadTiles[0].transform.localScale);
    }

    [Fact]
    public void AudioManagerPlaysEachClipOnItsSource()
    {
        Play.Load("Expedition");
        AudioManager audio = Object.FindObjectOfType<AudioManager>();
        for (int i = 0; i < 20; i++) audio.PlayTick();
        audio.PlayClickDown();
        audio.PlayClickUp();
        audio.PlayNewDaySound();
        // Each play line carries the source number, the clip name and the pitch; the pitch is
        // parsed with the invariant culture so a dot decimal reads the same under any locale.
        MatchCollection plays = Regex.Matches(Play.Printed, @"AudioSource (\d) plays (\w+) at pitch ([\d.]+)");
        // 20 ticks and 2 clicks all go to source 1, each pitched within 0.5 to 1.5, and the new
        // day clip plays last, on source 2.
        Assert.Equal(22, plays.Count(m => m.Groups[1].Value == "1"));
        Assert.Equal(new[] { "click1", "click2", "newDay", "tick1", "tick2" }, plays.Select(m => m.Groups[2].Value).Distinct().OrderBy(n => n));
        Assert.All(plays.Take(22), m => Assert.InRange(float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), 0.5f, 1.5f));
        Assert.Equal("2", plays.Last().Groups[1].Value);
    }

    [Fact]
    public void GridReadsAndWritesByCellAndWorldPosition()
    {
        Play.Load("Expedition");
        Grid<bool> grid = Object.FindObjectOfType<GenerateRoad>().grid;
        // A 14 by 8 grid whose cell (0,0) has its corner at x = 1 − 80/9, y = −5; == on Vector3 is
        // approximate, which absorbs float error in these sums.
        Assert.Equal(14 * 8, grid.allPositions.Count);
        Vector3 origin = grid.GetWorldPosition(0, 0);
        Assert.True(origin == new Vector3(1 - 80 / 9f, -5, 0));
        Assert.True(grid.GetWorldPosition(3, 2) == origin + new Vector3(3, 2));
        // A world point is floored into a cell relative to the origin, so offsets (3.5, 2.5) and
        // (3.9, 2.1) both land in cell (3,2).
        grid.SetValue(origin + new Vector3(3.5f, 2.5f), true);
        Assert.True(grid.GetValue(3, 2));
        Assert.True(grid.GetValue(origin + new Vector3(3.9f, 2.1f)));
        // Writes outside 0..13 by 0..7 are dropped: (14,0) reads false, and only the one cell set
        // above reads true at its centre.
        grid.SetValue(14, 0, true);
        grid.SetValue(-1, 7, true);
        Assert.False(grid.GetValue(14, 0));
        Assert.Single(grid.allPositions, position => grid.GetValue(position + new Vector3(0.5f, 0.5f)));
    }

    [Fact]
    public void RandomChanceIsNeverAtZeroAndAlwaysAtHundred()
    {
        // Range(0, 100) gives 0 to 99, so the roll is never below 0 and always below 100.
        for (int i = 0; i < 1000; i++)
        {
            Assert.False(UtilsClass.RandomChance(0));
            Assert.True(UtilsClass.RandomChance(100));
        }
    }
}
