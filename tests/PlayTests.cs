/*
 * Each fact gets a fresh unplayed Level, because xUnit builds a new PlayTests object for every
 * test. A test calls level.Run with a key string and a frame count. It then reads the outcome back
 * through public fields, through Level.Get on private fields, and through the recorded heard sound
 * names and seen effect names. Some tests clear heard between phases so that later checks only see
 * what the next frames produce.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player, the enemy, coins, the chest and the UI, played through the example's level on held keys.
/// </summary>
public class PlayTests
{
    readonly Level level = new Level();

    /// <summary>
    /// Matches by prefix, so any recorded name that starts with the given word counts.
    /// </summary>
    bool Heard(string sound) { return level.heard.Any(h => h.StartsWith(sound)); }
    /// <summary>
    /// Called again after each action rather than kept, so each assertion reads the enemy's stats
    /// as they stand at that moment.
    /// </summary>
    EntityStats EnemyStats() { return Level.Get<EntityStats>(level.enemy, "stats"); }

    [Fact]
    public void WalkSpeedsUpToMaxSpeedAndTheGraphicsFollowOnScreen()
    {
        // Five frames leave x between 0.5 and 1.5, so the speed ramps up instead of jumping to its
        // maximum.
        level.Run("D", 5);
        Assert.InRange(level.player.body.velocity.x, 0.5f, 1.5f);
        // Both axes reach 2 on the diagonal, so the combined speed is about 2.83 and is not scaled
        // back to 2.
        level.Run("D+W", 20);
        Assert.Equal(2, level.player.body.velocity.x, 3);
        Assert.Equal(2, level.player.body.velocity.z, 3);

        // Two renders in one physics step read the held keys once.
        typeof(Player).GetMethod("Update", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(level.player, null);
        // x is still 2 after the extra Update, so reading the keys twice added no speed.
        level.Run("D+W");
        Assert.Equal(2, level.player.body.velocity.x, 3);

        var body = level.player.transform.position;
        Assert.Equal(body.x, level.playerGFX.position.x, 3);
        // Depth on the floor is drawn as screen height, so a body at (1, 0, 2) puts the sprite at
        // y 2.
        Assert.Equal(body.y + body.z, level.playerGFX.position.y, 3);
    }

    [Fact]
    public void GraphicsFaceTheLastWayWalkedUprightAndAnimate()
    {
        var animator = level.playerGFX.GetComponent<Animator>();
        level.Run("A", 3);
        // Walking left turns the graphics 180 degrees about y, yet Forward reads 1 regardless of
        // direction.
        Assert.Equal(new Vector3(0, 180, 0), level.playerGFX.eulerAngles);
        Assert.True(animator.GetBool("IsMoving"));
        Assert.Equal(1, animator.GetFloat("Forward"));

        level.Run("-", 3);
        // With no key held the facing stays at 180, the last direction walked, while the animator
        // drops to idle.
        Assert.Equal(new Vector3(0, 180, 0), level.playerGFX.eulerAngles);
        Assert.False(animator.GetBool("IsMoving"));
        Assert.Equal(0, animator.GetFloat("Forward"));
    }

    [Fact]
    public void JumpOnlyFromTheGroundAndLandAgain()
    {
        level.Run("Space");
        Assert.True(Heard("Jump"));
        Assert.Contains("Dust", level.seen);
        // Cleared so the later Heard checks only see jumps tried from here on.
        level.heard.Clear();

        level.Run("-", 10);
        // Still above 0.3 after ten frames, so the next Space is pressed mid-air.
        Assert.True(level.player.transform.position.y > 0.3f);
        level.Run("Space");
        Assert.False(Heard("Jump"));

        // Sixty more frames bring y back to the ground, where jumping works again.
        level.Run("-", 60);
        Assert.Equal(0, level.player.transform.position.y, 2);
        level.Run("Space");
        Assert.True(Heard("Jump"));
    }

    [Fact]
    public void SwingOpensTheDamageColliderAndHitsOncePerSwing()
    {
        var sword = Level.Get<Equipment>(level.player, "weapon");
        var dmgCol = Level.Get<Collider>(sword, "dmgCol");
        level.Run("D", 2);
        // These frames bring the two characters into reach before the swing.
        level.Run("-", 160);
        var health = EnemyStats().health;

        level.Run("Mouse0");
        Assert.True(Heard("Swing") && dmgCol.enabled);
        level.Run("-", 16);
        // Sixteen frames after the swing the collider is still open, and it closes within the next
        // two.
        Assert.True(dmgCol.enabled);
        level.Run("-", 2);
        Assert.False(dmgCol.enabled);
        // The collider stays open for many frames, yet only one EnemyHit is recorded.
        Assert.Single(level.heard, h => h == "EnemyHit");
        // 1 times 160% for strength 3, less armour 0.5, plus regeneration over the swing.
        Assert.Equal(health - 1.1f + 0.18f, EnemyStats().health, 2);
    }

    [Fact]
    public void EnemySpawnsAtItsMarkerWithItsSwordInHand()
    {
        var enemy = level.enemy;
        // The enemy starts exactly at its marker, (3, 0, 1).
        Assert.Equal(new Vector3(3, 0, 1), enemy.transfPhys.position);
        var hand = Level.Get<Equipment>(enemy, "weapon").transform.parent;
        Assert.Equal("Hand", hand.name);
        // The sword hangs from Hand under the graphics transform, not the physics one.
        Assert.Equal(enemy.transfGFX, hand.parent);
    }

    [Fact]
    public void EnemyNoticesThenChasesAndFacesThePlayer()
    {
        level.Run("-");
        // Detection happens on the very first frame.
        Assert.True(Heard("Detect"));
        Assert.Contains("Notice", level.seen);

        level.Run("-", 48);
        // For 48 more frames x stays at 3, so the enemy waits after noticing before it moves.
        Assert.Equal(3, level.enemy.transfPhys.position.x, 3);
        level.Run("-", 30);
        Assert.True(level.enemy.transfPhys.position.x < 2.8f);
        // 180 is the same left-facing angle the player takes after walking with A.
        Assert.Equal(180, level.enemy.transfGFX.eulerAngles.y);
    }

    [Fact]
    public void EnemyInRangeSlowsDownAndStrikesOnceASecond()
    {
        var hits = new System.Collections.Generic.List<float>();
        // Stepping one frame at a time and clearing heard every frame records each hit at the time
        // it happened, and the loop stops after two hits.
        for (int i = 0; i < 300 && hits.Count < 2; i++)
        {
            level.Run("-");
            if (Heard("PlayerHit")) hits.Add(Time.time);
            level.heard.Clear();
        }
        var body = Level.Get<Rigidbody>(level.enemy, "body");
        Assert.True(body.velocity.sqrMagnitude < 0.01f);
        Assert.Equal(2, hits.Count);
        // Consecutive strikes are one second apart, to two decimals.
        Assert.Equal(1, hits[1] - hits[0], 2);
    }

    [Fact]
    public void EnemyFlashesOnHitAndDiesAfterAFewBlows()
    {
        var enemy = level.enemy;
        var limb = enemy.transfGFX.GetComponentsInChildren<SpriteRenderer>()[0];
        level.Run("D", 2);
        level.Run("-", 160);
        level.Run("Mouse0");
        level.Run("-", 2);
        Assert.True(Heard("EnemyHit"));
        // Red stays at 1 while green drops, so a hit tints the sprite red.
        Assert.True(limb.color.g < 1 && limb.color.r == 1);
        level.Run("-", 20);
        Assert.Equal(Color.white, limb.color);

        // Three more swings, each 20 frames apart, make four blows in all, which is enough to
        // kill.
        level.Run("Mouse0");
        level.Run("-", 20);
        level.Run("Mouse0");
        level.Run("-", 20);
        level.Run("Mouse0");
        level.Run("-", 20);
        Assert.True(EnemyStats().isDead && Heard("EnemyDeath"));
        Assert.Contains("Death", level.seen);
        Assert.True(enemy.transfGFX.GetComponent<Animator>().GetBool("IsDead"));
        Assert.False(Level.Get<Collider>(enemy, "col").enabled);
        Assert.True(Level.Get<Rigidbody>(enemy, "body").isKinematic);
        Assert.True(Level.Get<Equipment>(enemy, "weapon") == null);

        level.heard.Clear();
        // Hitting a dead enemy must play no EnemyHit sound.
        enemy.Hit(5);
        Assert.False(Heard("EnemyHit"));
    }

    [Fact]
    public void PlayerStandingStillIsKilledAndTheGameOverScreenFadesIn()
    {
        level.Run("-", 500);
        Assert.True(level.player.stats.isDead);
        Assert.True(Heard("PlayerHit") && Heard("GameOver"));
        Assert.True(level.playerGFX.GetComponent<Animator>().GetBool("IsDead"));
        // An alpha of 1 means the game-over screen has fully faded in.
        Assert.Equal(1, level.gameOver.alpha);

        var x = level.player.transform.position.x;
        level.Run("A", 20);
        // A dead player does not move when A is held.
        Assert.Equal(x, level.player.transform.position.x);
    }

    [Fact]
    public void CoinCyclesItsSpritesAndIsPickedUp()
    {
        var coin = Object.FindObjectOfType<ItemCoin>();
        var sprite = coin.sr.sprite;
        level.Run("-", 11);
        // Eleven frames are enough to change the coin's sprite.
        Assert.NotEqual(sprite, coin.sr.sprite);

        level.Run("A", 60);
        Assert.True(Heard("Pickup"));
        Assert.Equal(1, level.player.coins);
        Assert.Equal("1", level.coinText.text);
        // Picking the coin up destroys it.
        Assert.Null(Object.FindObjectOfType<ItemCoin>());
    }

    [Fact]
    public void ChestOpensOnlyWithFInsideItsZone()
    {
        level.Run("F");
        level.Run("A", 90);
        // The first F is pressed outside the zone. Walking left for 90 frames then enters the
        // zone, which plays ChestNotice and shows ChestInfo.
        Assert.True(Heard("ChestNotice"));
        Assert.Contains("ChestInfo", level.seen);

        level.Run("D", 60);
        level.Run("F");
        // After walking back out of the zone, F leaves the panel hidden.
        Assert.False(level.chestPanel.activeSelf);

        level.Run("A", 60);
        level.Run("F");
        Assert.True(level.chestPanel.activeSelf);
    }

    [Fact]
    public void LifeBarShowsASlotPerMaxHealthFullPerHealth()
    {
        level.Run("-");
        var shown = level.lifeSlots.Select(s => s.gameObject.activeSelf ? s.sprite.name : "hidden");
        // There are six slots: four are shown full for max health 4, and the other two are hidden.
        Assert.Equal(new[] { "SlotFull", "SlotFull", "SlotFull", "SlotFull", "hidden", "hidden" }, shown);
        level.Run("-", 185);
        // After 185 more idle frames only two slots still show SlotFull.
        Assert.Equal(2, level.lifeSlots.Count(s => s.sprite != null && s.sprite.name == "SlotFull"));
    }
}
