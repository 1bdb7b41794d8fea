/*
 * Plays the example one job per test, sending the typed commands the program accepts (buttons,
 * keys, drags, clicks and frame runs) and then reading labels, panels, live objects and the
 * manager's state. Each test first calls Menu or Start, which boot the example again. RunUntil
 * bounds every wait, so a behaviour that never happens fails its assertion instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One test a job, through the example's scenes as the program runs them.</summary>
public class JobTests
{
    /// <summary>
    /// Single fails the test if no live Text has that name, or if more than one does.
    /// </summary>
    static Text Label(string name) => Host.Live<Text>().Single(t => t.name == name);

    static List<KnightBehavior> Knights => Host.Live<KnightBehavior>();

    /// <summary>Starts the wave and deals each knight its whole health.</summary>
    static void KillWave()
    {
        Do("button NextWave");
        // Dealing each knight exactly its current health kills it in one hit, so the wave ends
        // without any tower.
        foreach (KnightBehavior knight in Knights) knight.TakeDamage(knight.CurrentHealth);
        // The wave counts as over once the state leaves defense; RunUntil gives up after its
        // default of 1000 frames.
        Assert.True(RunUntil(() => Game.gameState != GameStates.defense));
    }

    [Fact]
    public void MainMenuShowsRulesAndStartsTheGameOnAKey()
    {
        Menu();
        Do("button Play");
        Assert.Equal(new[] { "RulesPanel" }, Panels());
        Do("key Escape");
        Assert.Equal(new[] { "MainPanel" }, Panels());
        // Space on the credits panel does not start the game; the next commands show that only the
        // rules panel does.
        Do("button Credits", "key Space");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "CreditsPanel" }, Panels());
        Do("button Back", "button Play", "key Space");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RoundStartShowsWaveSideManaAndFiveCards()
    {
        Start();
        // The wave label puts its number on a second line.
        Assert.Equal("Wave:\n1", Label("Wave").text);
        Assert.Contains(new[] { "North", "South", "East", "West" }, side => Label("Direction").text.Contains(side));
        Assert.Equal("3", Label("Mana").text);
        Assert.Equal(5, Example.Hand().Count);
        Assert.Equal(GameStates.building, Game.gameState);
    }

    [Fact]
    public void CardDroppedInTheZoneIsPlayedAndOtherwiseReturns()
    {
        Start();
        int wall = Example.Hand().FindIndex(c => c is WallCard);
        // Screen point (960, 800) lies inside the drop zone, and playing the wall spends one of
        // the three mana.
        Do($"drag {wall} 960 800");
        Assert.Equal(2, Game.CurrentMana);
        // The four cards left sit 250 apart, centred on the holder.
        Assert.Equal(new List<float> { -375, -125, 125, 375 }, HandOffsets());
        // The pending pieces are held in a private queue, read here by reflection: one wall is
        // already live and four wait.
        var queue = (Queue<GameObject>)typeof(GamePlayManager).GetField("currentBuilding", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Game);
        Assert.Equal(4, queue.Count);
        Assert.Single(Host.Live<Wall>());

        Start();
        Card card = Example.Hand()[1];
        Vector3 home = card.transform.position;
        // At y 300 the card is outside the zone and snaps back; with no mana, a drop inside the
        // zone also snaps back and nothing is spent.
        Do("drag 1 960 300");
        Assert.Equal(home, card.transform.position);
        Game.CurrentMana = 0;
        Do("drag 1 960 800");
        Assert.Equal(home, card.transform.position);
        Assert.Equal(5, Example.Hand().Count);
        Assert.Equal(0, Game.CurrentMana);
    }

    [Fact]
    public void ClicksPlaceWallPiecesOnFreeCellsOnly()
    {
        Start();
        // The first four pieces go to these cells; the fifth is still waiting to be placed.
        Build(0, new Vector2(-4, 8), new Vector2(-3, 8), new Vector2(-2, 8), new Vector2(-1, 8));
        // Cell (-3, 8) already holds a piece, so the click is refused with a sound message and the
        // piece stays pending.
        Do("click " + At(-3, 8));
        Assert.Contains("sound: cannot build here", Said);
        Do("click " + At(0, 8));
        List<Wall> walls = Host.Live<Wall>();
        Assert.Equal(5, walls.Count);
        Assert.All(walls, w => Assert.False(w.Schematic.enabled));
        // Each placed piece sits in its own grid cell, and the hand comes back once the last one
        // is down.
        Assert.Equal(5, walls.Select(w => FlowFieldManager.Manager.map.GetCellFromWorldPos(w.transform.position).gridIndex).Distinct().Count());
        Assert.True(Game.handHolder.gameObject.activeSelf);
    }

    [Fact]
    public void HealthCardRaisesAndRefillsPlacedBuildings()
    {
        Start();
        Build(1, new Vector2(5, 5));
        testtower tower = Host.Live<testtower>().Single();
        tower.TakeDamage(2);
        Game.CurrentMana = 3;
        // The card-1 tower, taken from 3 down to 1, is raised to a maximum of 4 and refilled to 4
        // by card 5, which costs all three mana.
        Build(5);
        Assert.Equal(4, tower.maxHealth);
        Assert.Equal(4, tower.CurrentHealth);
        Assert.Equal(0, Game.CurrentMana);
        Assert.True(Game.handHolder.gameObject.activeSelf);

        Game.player.TakeDamage(200);
        // Losing all 200 health and restarting undoes the upgrade: a new tower has maximum health
        // 3 again.
        Do("run", "button Restart");
        Build(1, new Vector2(5, 5));
        Assert.Equal(3, Host.Live<testtower>().Single().maxHealth);
    }

    [Fact]
    public void DamageCardRaisesProjectileDamage()
    {
        Start();
        Build(6);
        Assert.Equal(0, Game.CurrentMana);
        Assert.Empty(Host.Errors);
        // The upgrade changes the prefabs themselves, so every later projectile carries it; no
        // error was reported while the card played.
        Assert.Equal(4, Example.PeaPrefab.GetComponent<ProjectileBehavior>().damage);
        Assert.Equal(3, Example.BombPrefab.GetComponent<BombProjectileBehavior>().damage);
        Assert.True(Game.handHolder.gameObject.activeSelf);

        Game.player.TakeDamage(200);
        Do("run", "button Restart");
        Assert.Equal(3, Example.PeaPrefab.GetComponent<ProjectileBehavior>().damage);
    }

    [Fact]
    public void NextWaveSpawnsKnightsInTheNamedStrip()
    {
        Start();
        string side = Label("Direction").text;
        Do("button NextWave");
        List<Vector2> at = Knights.Select(k => (Vector2)k.transform.position).ToList();
        Assert.Equal(5, at.Count);
        // Wave 1 has five knights, which matches the manager's remaining count.
        Assert.Equal(5, WaveManager.Manager.totalEnemiesRemaining);
        float edge = 26.4f;
        // Knights must appear more than 26.4 units out on the side the label names, and more than
        // one unit from each other.
        Assert.All(at, p => Assert.True(side.Contains("North") ? p.y > edge : side.Contains("South") ? p.y < -edge : side.Contains("East") ? p.x > edge : p.x < -edge));
        Assert.All(at, p => Assert.All(at.Where(q => !q.Equals(p)), q => Assert.True((p - q).magnitude > 1)));

        // A side with no room spawns nobody, and the wave still ends.
        Start();
        // A 70 by 70 collider on the collidable layer at the origin blocks every spawn strip, so
        // no knight fits, yet the wave must still finish.
        new GameObject("Crowd") { layer = Example.CollidableLayer }.AddComponent<BoxCollider2D>().size = new Vector2(70, 70);
        Do("button NextWave");
        Assert.Empty(Knights);
        Assert.True(RunUntil(() => Game.gameState != GameStates.defense));
    }

    [Fact]
    public void KnightsBreakAWallInTheirWayAndHitTheHeart()
    {
        Start();
        // A five-piece wall across x -1.5 to 2.5 at y 4.5 blocks the knight's way down from (0.5,
        // 9.5).
        Build(0, new Vector2(-1.5f, 4.5f), new Vector2(-0.5f, 4.5f), new Vector2(0.5f, 4.5f), new Vector2(1.5f, 4.5f), new Vector2(2.5f, 4.5f));
        FlowFieldCell[,] grid = FlowFieldManager.Manager.map.grid;
        KnightBehavior knight = Spawn<KnightBehavior>(Example.KnightPrefab, 0.5f, 9.5f);
        Assert.True(RunUntil(() => Host.Live<Wall>().Count < 5));
        // One wall falls and four stay in instantiatedBuildings; the grid is a new array
        // afterwards, so the map was rebuilt after the loss.
        Assert.Equal(5, Game.instantiatedBuildings.Count + 1);
        Assert.NotSame(grid, FlowFieldManager.Manager.map.grid);
        Assert.True(RunUntil(() => Game.player.CurrentHealth < 200));
        // The knight then gets past the wall line, ending below y 4 after hurting the heart.
        Assert.True(knight.transform.position.y < 4);
    }

    [Fact]
    public void TowersShootSplashSlowAndAddMana()
    {
        Start();
        Build(1, new Vector2(2.5f, 3.5f));
        KnightBehavior target = Spawn<KnightBehavior>(Example.KnightPrefab, 0.5f, 8.5f);
        Assert.True(RunUntil(() => target == null));

        List<KnightBehavior> near = new[] { 10f, 11.5f, 16f }.Select(x => Spawn<KnightBehavior>(Example.KnightPrefab, x, -20)).ToList();
        // For a bomb at (10, -20), the knights 0 and 1.5 units away are hurt and the one 6 units
        // away is not, so the splash reaches somewhere between those distances.
        Object.Instantiate(Example.BombPrefab, new Vector3(10, -20, 0), Quaternion.identity);
        Do("run");
        Assert.True(near[0].CurrentHealth < near[0].maxHealth);
        Assert.True(near[1].CurrentHealth < near[1].maxHealth);
        Assert.Equal(near[2].maxHealth, near[2].CurrentHealth);

        Game.CurrentMana = 8;
        Build(3, new Vector2(-10.5f, 10.5f));
        KnightBehavior slowed = Spawn<KnightBehavior>(Example.KnightPrefab, -10.5f, 12.5f);
        Do("run");
        // The card-3 tower holds a knight two units away at speed 2; later its speed returns to
        // the maximum, and the log shows an enemy was removed.
        Assert.Equal(2, slowed.CurrentSpeed);
        Assert.True(RunUntil(() => slowed.CurrentSpeed == slowed.maxSpeed));
        Assert.Contains("log: Removed Enemy", Said);

        Game.CurrentMana = 3;
        Build(4, new Vector2(-8.5f, -3.5f));
        KillWave();
        // The card-4 building adds mana at wave end: the refill to 3 plus one gives 4.
        Assert.Equal(4, Game.CurrentMana);
    }

    [Fact]
    public void WaveEndRefillsAndOffersThreeCardsToTake()
    {
        Start();
        Build(1, new Vector2(5, 5));
        KillWave();
        Assert.Equal("Wave:\n2", Label("Wave").text);
        // Wave end moves the label to wave 2 and refills mana to 3 after it was spent.
        Assert.Equal("3", Label("Mana").text);
        List<Card> offer = Example.Offer();
        // The offer holds three different cards; Take on index 2 adds one copy of that card's
        // prefab to the five-card deck.
        Assert.Equal(3, offer.Select(c => c.unitPrefab).Distinct().Count());
        GameObject picked = Example.CardPrefabs[offer[2].unitPrefab];
        int copies = Game.currentDeck.Count(c => c == picked);
        Do("pick 2", "button Take");
        Assert.Equal(6, Game.currentDeck.Count);
        Assert.Equal(copies + 1, Game.currentDeck.Count(c => c == picked));
        Assert.Equal(GameStates.building, Game.gameState);

        KillWave();
        KillWave();
        // Two waves later another three-card offer is shown, and Skip leaves the deck at six.
        Assert.Equal(3, Example.Offer().Count);
        Do("button Skip");
        Assert.Equal(6, Game.currentDeck.Count);
    }

    [Fact]
    public void DefeatFreezesAndRestartGivesAGameThatMoves()
    {
        Start();
        Game.player.TakeDamage(200);
        Do("run");
        // Defeat freezes time and shows the death screen; Restart must set timeScale back to 1,
        // which the knight's travel of more than one unit in 50 frames confirms.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("DeathScreen", Panels());
        Do("button Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameStates.building, Game.gameState);
        Do("button NextWave");
        Vector3 from = Knights[0].transform.position;
        Do("run 50");
        Assert.True(Vector3.Distance(from, Knights[0].transform.position) > 1);

        Game.player.TakeDamage(200);
        // Leaving for the main menu from the death screen also restores time.
        Do("run", "button MainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapePausesAndResumeRestores()
    {
        Start();
        // Card 0 with no cells given leaves one wall schematic waiting.
        Build(0);
        Do("key Escape");
        Assert.Contains("PauseMenu", Panels());
        Assert.Equal(0, Time.timeScale);
        Do("click " + At(-4, 8));
        // A click while paused places nothing, so the schematic stays enabled; after Resume the
        // same click places it and the next piece appears, making two.
        Assert.True(Host.Live<Wall>().Single().Schematic.enabled);
        Do("button Resume");
        Assert.DoesNotContain("PauseMenu", Panels());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameStates.building, Game.gameState);
        Do("click " + At(-4, 8));
        Assert.Equal(2, Host.Live<Wall>().Count);
    }

    [Fact]
    public void HeartHitShowsHealthShakesAndFades()
    {
        Start();
        Image overlay = Host.Live<Image>().Single();
        Game.player.TakeDamage(5);
        Do("run");
        Assert.Equal("195 HP", Label("Health").text);
        Assert.NotEqual(Vector2.zero, (Vector2)Camera.main.transform.position);
        // Five damage leaves 195 HP; after one frame the camera is shaken off centre and the
        // overlay's alpha is near 0.5.
        Assert.InRange(overlay.color.a, 0.45f, 0.5f);
        Do("run 300");
        // Within 300 frames the overlay has faded to zero and the camera is back at (0, 0, -10).
        Assert.True(overlay.color.a <= 0);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
    }

    [Fact]
    public void HeldAxesPanTheCameraUpToTheClamp()
    {
        Start();
        Do("axis 1 0 24");
        // Holding the horizontal axis at 1 for 24 frames moves the camera about 2 units right; 400
        // more frames right and down stop it at the clamp (12.15, -20).
        Assert.Equal(2, Camera.main.transform.position.x, 2);
        Do("axis 1 -1 400");
        Assert.Equal(new Vector3(12.15f, -20, -10), Camera.main.transform.position);
    }

    [Fact]
    public void FlowFieldDebugDrawsWhatItsTypeNames()
    {
        Start();
        FlowFieldDebug view = Host.Live<FlowFieldDebug>().Single();
        var drawn = new Dictionary<FlowFieldDisplayType, List<string>>();
        foreach (FlowFieldDisplayType type in System.Enum.GetValues(typeof(FlowFieldDisplayType)))
        {
            view.displayType = type;
            Do("gizmos");
            // Each display type is set in turn, and one gizmo pass is recorded for it.
            drawn[type] = Host.Drawn.ToList();
        }
        Assert.Empty(drawn[FlowFieldDisplayType.None]);
        // AllIcons draws 3600 rays, and the destination icon is a single white unit cube on the
        // destination cell at (0.5, 0.5).
        Assert.Equal(3600, drawn[FlowFieldDisplayType.AllIcons].Count(d => d.StartsWith("ray")));
        Assert.Equal("cube RGBA(1.00, 1.00, 1.00, 1.00) at (0.50, 0.50, 0.00) size (1.00, 1.00, 1.00)", Assert.Single(drawn[FlowFieldDisplayType.DestinationIcon]));
        Assert.Contains("label at (-5.50, 5.50, 0.00): 6", drawn[FlowFieldDisplayType.CostField]);
        Assert.Contains("label at (0.50, 0.50, 0.00): 0", drawn[FlowFieldDisplayType.IntegrationField]);
        // Integration reads 0 at the destination (0.5, 0.5) and 3 three cells east at (3.5, 0.5).
        Assert.Contains("label at (3.50, 0.50, 0.00): 3", drawn[FlowFieldDisplayType.IntegrationField]);
    }

    [Fact]
    public void KeyOneTakesOneHealthFromTheHeart()
    {
        Start();
        // Key 1 is a direct one-point hit to the heart, taking it from 200 to 199.
        Do("key 1");
        Assert.Equal(199, Game.player.CurrentHealth);
    }
}
