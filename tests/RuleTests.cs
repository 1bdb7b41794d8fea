/*
 * Checks the single rules that the jobs rely on. The first two tests clamp health, speed and
 * damage on bare components after Host.Reset. The rest start the game with Play.Start and then
 * check wave scaling, mana, shuffling, hand spacing, knight attacks and sensing, and a bomb with
 * no damage. EndWave and the bomb test write to the knight and bomb prefabs, and the next Start
 * boots the example again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void BuildingHealthClampsAndDamageHasAFloor()
    {
        Host.Reset();
        Wall wall = new GameObject("wall").AddComponent<Wall>();
        wall.maxHealth = 5;
        // Health set above the maximum is stored as the maximum, so 9 becomes 5; damage of 7 then
        // stops at 0 rather than -2 and marks the wall dead.
        wall.CurrentHealth = 9;
        Assert.Equal(5, wall.CurrentHealth);
        wall.TakeDamage(7);
        Assert.Equal(0, wall.CurrentHealth);
        Assert.True(wall.dead);
        // Damage has a floor of 0 but keeps positive values.
        wall.Damage = -3;
        Assert.Equal(0, wall.Damage);
        wall.Damage = 2;
        Assert.Equal(2, wall.Damage);
    }

    [Fact]
    public void UnitHealthAndSpeedClamp()
    {
        Host.Reset();
        squareUnitTest unit = new GameObject("unit").AddComponent<squareUnitTest>();
        unit.maxHealth = 10;
        unit.maxSpeed = 2;
        // Health clamps to 10, and the unit turns dead only once health reaches 0; speed clamps to
        // the range 0 to maxSpeed, so -1 gives 0 and 5 gives 2.
        unit.CurrentHealth = 12;
        Assert.Equal(10, unit.CurrentHealth);
        Assert.False(unit.dead);
        unit.TakeDamage(10);
        Assert.Equal(0, unit.CurrentHealth);
        Assert.True(unit.dead);
        unit.CurrentSpeed = -1;
        Assert.Equal(0, unit.CurrentSpeed);
        unit.CurrentSpeed = 5;
        Assert.Equal(2, unit.CurrentSpeed);
    }

    [Fact]
    public void EndWaveScalesByTheFirstRuleThatFits()
    {
        Start();
        WaveManager waves = WaveManager.Manager;
        KnightBehavior knight = Example.KnightPrefab.GetComponent<KnightBehavior>();
        waves.EndWave();
        // From wave 1, the first EndWave gives multiplier 2, health scaling 2 and damage scaling 0
        // on the knight prefab; the second raises the first spawn count to 7.
        Assert.Equal((2, 2, 0), (waves.waveMultiplier, knight.scalingHealth, knight.scalingDmg));
        waves.EndWave();
        Assert.Equal(7, waves.spawnCount[0]);
        // Wave number and multiplier are set directly to reach later cases: wave 4 with multiplier
        // 3 gives scaling (2, 1), and wave 14 with multiplier 2 gives (4, 1) with the spawn count
        // still 7.
        waves.waveNumber = 4;
        waves.waveMultiplier = 3;
        waves.EndWave();
        Assert.Equal((2, 1), (knight.scalingHealth, knight.scalingDmg));
        waves.waveNumber = 14;
        waves.waveMultiplier = 2;
        waves.EndWave();
        Assert.Equal((4, 1, 7), (knight.scalingHealth, knight.scalingDmg, waves.spawnCount[0]));
        Assert.Equal(GameStates.start, Game.gameState);
    }

    [Fact]
    public void ManaAllowsACostUpToItAndShuffleKeepsEveryItem()
    {
        Start();
        // With 3 mana, a cost of 3 is allowed and a cost of 4 is not.
        Assert.True(Game.canBuild(3));
        Assert.False(Game.canBuild(4));
        var items = Enumerable.Range(0, 10).ToList();
        // Shuffle returns the very list it was given, and all ten items are still in it.
        Assert.Same(items, Game.Shuffle(items));
        Assert.Equal(Enumerable.Range(0, 10), items.OrderBy(i => i));
    }

    [Fact]
    public void HandSpacesOddAndEvenCounts()
    {
        Start();
        Deal(0, 1, 2);
        // Cards sit 250 apart around the holder's centre: an odd count puts one card at 0, and an
        // even count straddles 0 at ±125.
        Assert.Equal(new List<float> { -250, 0, 250 }, HandOffsets());
        Deal(0, 1);
        Assert.Equal(new List<float> { -125, 125 }, HandOffsets());
        Deal(0, 1, 2, 3);
        GameObject first = Game.handHolder.transform.GetChild(0).gameObject;
        // Removing one of four cards and running a frame re-spaces the other three.
        Game.handHolder.RemoveCardFromHand(first);
        Object.Destroy(first);
        Do("run");
        Assert.Equal(new List<float> { -250, 0, 250 }, HandOffsets());
    }

    [Fact]
    public void KnightAttackDropsADeadTarget()
    {
        Start();
        Wall wall = Spawn<Wall>(Example.BuildingPrefabs[0], 10.5f, 10.5f);
        KnightBehavior knight = Spawn<KnightBehavior>(Example.KnightPrefab, 10.5f, 11.3f);
        // Placed 0.8 above the wall, the knight is attacking after one frame, and one attack
        // leaves the wall at 4.
        Assert.Equal(UnitStates.Attacking, knight.state);
        knight.attack();
        Assert.Equal(4, wall.CurrentHealth);
        wall.dead = true;
        // An attack while the target is marked dead drops that target, so clearing the flag
        // afterwards brings no more damage.
        knight.attack();
        wall.dead = false;
        knight.attack();
        Assert.Equal(4, wall.CurrentHealth);
    }

    [Fact]
    public void KnightDangerRaysSeeObstacles()
    {
        Start();
        KnightBehavior knight = Spawn<KnightBehavior>(Example.KnightPrefab, -6, 7.6f);
        // From (-6, 7.6), ray 9 sees an obstacle and ray 3 does not.
        Assert.Equal(1, knight.danger[9]);
        Assert.Equal(0, knight.danger[3]);
    }

    [Fact]
    public void BombWithoutDamageIgnoresCollisions()
    {
        Start();
        // With damage 0 on the prefab, the bomb lands on a knight without harming it and is not
        // removed by the hit; it is gone within 150 frames.
        Example.BombPrefab.GetComponent<BombProjectileBehavior>().damage = 0;
        KnightBehavior knight = Spawn<KnightBehavior>(Example.KnightPrefab, 10, -20);
        GameObject bomb = Object.Instantiate(Example.BombPrefab, new Vector3(10, -20, 0), Quaternion.identity);
        Do("run 2");
        Assert.Equal(knight.maxHealth, knight.CurrentHealth);
        Assert.True(bomb != null);
        Do("run 150");
        Assert.True(bomb == null);
    }
}
