/*
 * Plays the example's two scenes through the same typed commands the program reads, checking one
 * part of play per test. Engine state is static, so the constructor resets time, pause and quit
 * and reloads the title scene before each test. Most tests start with Play, which clicks start and
 * runs the new scene's first frame. Waits are given in frames of 1/60 s.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each part of play, through the example's scenes and typed commands.</summary>
public class JobTests
{
    public JobTests()
    {
        // A test can end paused or quit, and the next test must not inherit that.
        Time.timeScale = 1;
        Time.time = 0;
        Application.hasQuit = false;
        // With the player at the origin, the mouse starts straight above it.
        Input.mousePosition = new Vector3(0, 10, 0);
        // Load removes the previous test's scene roots before building the title.
        Program.Start();
    }

    static void Do(string line) => Program.Do(line);
    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// 1 means full health; 0.2 is one fifth of it.
    /// </summary>
    static float Health => Find("player").transform.GetChild(1).GetChild(0).GetChild(2).localScale.x;
    static GameObject Prefab(string spawner) => Get<EnemySpawner>(spawner).enemy;
    /// <summary>
    /// The copy is in the scene but has not started until the next frame runs.
    /// </summary>
    static GameObject Spawn(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    static void Play()
    {
        // The load happens at the end of this frame; the wait then runs the game scene's first
        // frame, where every Start is called.
        Do("click start");
        Do("wait 1");
    }

    static void Drop(Item item, float x, float y) =>
        Spawn(Prefab("spawn1").GetComponent<EnemyHealth>().ItemPickup, x, y).SendMessage("setItem", item);

    [Fact]
    public void SceneButtonsLoadTheirScenesAndQuitEndsTheProgram()
    {
        Do("click Back");
        Assert.Equal("title", Scene);
        Play();
        Assert.Equal("testScene", Scene);
        // Death shows the died panel, which is what makes Restart clickable.
        Get<PlayerHealth>("player").hurt(100);
        Do("wait 1");
        Do("click Restart");
        Do("wait 1");
        // A full bar again means the scene was rebuilt.
        Assert.Equal(1, Health);
        Aiming aiming = Get<Aiming>("playerSprite");
        Do("press escape");
        Do("click backToTitle");
        Assert.Equal("title", Scene);
        Assert.Equal(1, Time.timeScale);
        // The Aiming from the old scene is read after leaving it paused; the test expects it to be
        // enabled again.
        Assert.True(aiming.enabled);
        Do("click quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void MovementKeepsDiagonalsAtSpeedAndThePotionRunsOut()
    {
        Play();
        Transform player = Find("player").transform;
        // About one second at speed 10 should cover about 10 units even diagonally, and equal x
        // and y show a 45° path.
        Do("keys wd 61");
        Assert.Equal(10, player.position.magnitude, 1);
        Assert.Equal(player.position.x, player.position.y, 3);
        Get<Movement>("player").setSpeedMult(new ItemSpeed());
        // 365 frames, just over 6 s, are expected to outlast the speed boost, so speed is back to
        // 10 afterwards.
        Do("wait 365");
        float x = player.position.x;
        Do("keys d 61");
        Assert.Equal(10, player.position.x - x, 1);
    }

    [Fact]
    public void ControlMovesItsObjectByTheAxes()
    {
        Play();
        // Starting from (0, -5), one second holding a and s should reach (-10, -15), 10 units a
        // second on each axis.
        Do("keys as 60");
        Assert.Equal(-10, Find("CircleGameObject").transform.position.x, 1);
        Assert.Equal(-15, Find("CircleGameObject").transform.position.y, 1);
    }

    [Fact]
    public void AimingFiresReloadsAndColoursTheCounter()
    {
        Play();
        Aiming aiming = Get<Aiming>("playerSprite");
        Text ammo = Get<Text>("ammo");
        AudioSource sound = SoundManagerScript.audioSourceFX;
        Do("mouse 10 0");
        // After 15 frames the sprite's up should point at the mouse, along +x.
        Do("wait 15");
        Assert.Equal(1, aiming.transform.up.x, 3);
        Do("fire 1");
        Assert.Equal("29", ammo.text);
        Assert.Single(Tagged("playerBullet"));
        Assert.Equal("shortGunShotSound", sound.lastOneShot.name);
        Do("fire 60");
        // 60 frames at a 0.2 s fire rate give 4 more shots: 29 - 4 = 25.
        Assert.Equal("25", ammo.text);
        aiming.setFireRate(0);
        // The colour follows the count in the frame after a shot.
        void Shoot(int shots)
        {
            Do("fire " + shots);
            Do("wait 1");
        }
        // 25 - 10 = 15 stays white; 14 turns yellow; 7 is still yellow; 6 turns red.
        Shoot(10);
        Assert.Equal(Color.white, ammo.color);
        Shoot(1);
        Assert.Equal(Color.yellow, ammo.color);
        Shoot(7);
        Assert.Equal((Color.yellow, "7"), (ammo.color, ammo.text));
        Shoot(1);
        Assert.Equal(Color.red, ammo.color);
        Do("fire 7");
        // Six shots empty the gun and the seventh plays the empty sound.
        Assert.Equal(("0", "emptyGunSound"), (ammo.text, sound.lastOneShot.name));
        Do("press r");
        Assert.Equal(("reloadGunSound", "Active"), (sound.lastOneShot.name, aiming.GetComponent<Animator>().lastTrigger));
        // 110 frames, about 1.8 s, cover the reload.
        Do("wait 110");
        Assert.Equal(("30", Color.white), (ammo.text, ammo.color));
        aiming.setMaxAmmo(35);
        Do("press r");
        Do("wait 110");
        // Reloading fills up to the new maximum.
        Assert.Equal("35", ammo.text);
    }

    [Fact]
    public void BulletsHurtAndKillEnemiesAndWallsRemoveBullets()
    {
        Play();
        GameObject enemy = Spawn(Prefab("spawn1"), 8, 0);
        Do("mouse 8 0");
        Do("wait 15");
        Do("fire 1");
        Do("wait 5");
        // One bullet takes 100 down to 80, so four more should kill.
        Assert.Equal(80, enemy.GetComponent<EnemyHealth>().getCurrentHealth());
        Assert.Empty(Tagged("playerBullet"));
        Get<Aiming>("playerSprite").setFireRate(0);
        Do("fire 4");
        Do("wait 5");
        Assert.Empty(Tagged("Enemy"));
        Assert.Equal("1", Get<Text>("kills").text);
        // One kill fills a tenth of the bar.
        Assert.Equal(0.1f, Find("xpBar").transform.localScale.x, 3);
        Do("mouse 0 10");
        Do("fire 1");
        Do("wait 3");
        Assert.Single(Tagged("playerBullet"));
        // An upward bullet lives through 3 frames, then is gone within 12 more, as it reaches the
        // top wall.
        Do("wait 12");
        Assert.Empty(Tagged("playerBullet"));
        // Placed beyond the top wall, whose edge is at y 20, so an enemy shot from the centre
        // should not reach it.
        Find("player").transform.position = new Vector3(0, 30, 0);
        Do("wait 1");
        Spawn(Prefab("spawn2").GetComponent<RangedEnemy>().projectile, 0, 0);
        Do("wait 30");
        Assert.Equal(1, Health);
    }

    [Fact]
    public void DeadEnemiesGoAndSometimesLeaveAPotionWithItsSprite()
    {
        Play();
        GameObject enemy, pickup;
        // Drops are random, so enemies are spawned and killed until one leaves a pickup; the
        // 60-frame wait lets each one start first.
        do
        {
            enemy = Spawn(Prefab("spawn1"), 5, 5);
            Do("wait 60");
            enemy.GetComponent<EnemyHealth>().hurt(100);
            Do("wait 1");
            Assert.DoesNotContain(enemy, Tagged("Enemy"));
            pickup = Tagged("pickup").FirstOrDefault();
        } while (pickup == null);
        Assert.Equal(enemy.transform.position, pickup.transform.position);
        // The sprite follows the item: red for heal, blue otherwise.
        Assert.Equal(Program.Held(pickup).type() == "heal" ? "PotionRed" : "PotionBlue", pickup.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PickupsHealUpToMaxOrSpeedUpAndVanishUntaken()
    {
        Play();
        // 100 - 30 leaves 0.7. Three pickups lie on the path up from the origin, and one at (10,
        // -10) lies off it.
        Get<PlayerHealth>("player").hurt(30);
        Drop(new ItemHeal(), 0, 2);
        Drop(new ItemHeal(), 0, 4);
        Drop(new ItemSpeed(), 0, 6);
        Drop(new ItemHeal(), 10, -10);
        Do("keys w 40");
        // Two heals on top of 0.7 stop at full health rather than going past it.
        Assert.Equal(1, Health);
        Assert.Single(Tagged("pickup"));
        Assert.Equal("pickupHealthSound", SoundManagerScript.audioSourceFX.lastOneShot.name);
        Do("wait 1");
        float y = Find("player").transform.position.y;
        Do("keys s 61");
        // 61 frames while boosted cover 15 units, against 10 unboosted.
        Assert.Equal(15, y - Find("player").transform.position.y, 1);
        Do("wait 540");
        // 540 frames (9 s) are enough for the untaken pickup to disappear.
        Assert.Empty(Tagged("pickup"));
    }

    [Fact]
    public void MeleeEnemiesStopInReachAndHitEveryFireRate()
    {
        Play();
        GameObject enemy = Spawn(Prefab("spawn1"), 4, 0);
        Do("wait 90");
        // Starting 4 units away, the enemy stops about 1 unit from the player and has not hit
        // within 90 frames.
        Assert.InRange(enemy.transform.position.x, 0.95f, 1);
        Assert.Equal(1, Health);
        Do("wait 35");
        // Each hit takes a fifth of the bar.
        Assert.Equal(0.8f, Health, 3);
        Do("wait 125");
        Assert.Equal(0.6f, Health, 3);
    }

    [Fact]
    public void RangedEnemiesCloseToShootingDistanceAndFire()
    {
        Play();
        GameObject enemy = Spawn(Prefab("spawn2"), 8, 0);
        Do("wait 110");
        // The enemy closes from 8 to about 5, then shoots once in 110 frames.
        Assert.InRange(enemy.transform.position.x, 4.95f, 5);
        Assert.Equal(0.8f, Health, 3);
    }

    [Fact]
    public void RangedEnemiesHoldBetweenTheirDistancesAndBackOffInside()
    {
        Play();
        GameObject near = Spawn(Prefab("spawn2"), 0, 2), between = Spawn(Prefab("spawn2"), 0, -4);
        Do("wait 60");
        // One spawned 2 away backs off to 3; one 4 away, between 3 and 5, does not move.
        Assert.InRange(near.transform.position.y, 3, 3.05f);
        Assert.Equal(-4, between.transform.position.y, 3);
    }

    [Fact]
    public void ActiveSpawnersMakeTheirEnemyEverySpawnTime()
    {
        Play();
        // Just over 3 s: only spawn1 (melee) and spawn2 (ranged) are active, so two enemies, in
        // creation order.
        Do("wait 185");
        GameObject[] enemies = Tagged("Enemy");
        Assert.Equal(2, enemies.Length);
        Assert.NotNull(enemies[0].GetComponent<MeleeEnemy>());
        Assert.NotNull(enemies[1].GetComponent<RangedEnemy>());
        Assert.InRange(Vector2.Distance(enemies[1].transform.position, Find("spawn2").transform.position), 0, 0.5f);
        Do("wait 180");
        // Three more seconds add one enemy from each spawner.
        Assert.Equal(4, Tagged("Enemy").Length);
    }

    [Fact]
    public void PlayerDiesAtZeroHealthAndIgnoresLaterDamage()
    {
        Play();
        PlayerHealth health = Get<PlayerHealth>("player");
        health.hurt(30);
        // 30 off 100 leaves 0.7; the next 70 reaches zero.
        Assert.Equal(0.7f, Health, 3);
        health.hurt(70);
        Do("keys d 30");
        Assert.False(Get<Movement>("player").enabled);
        Assert.False(Get<Aiming>("playerSprite").enabled);
        // The components are 255, 0 and 0 as floats, with alpha 1.
        Assert.Equal(new Color(255, 0, 0), Get<SpriteRenderer>("playerSprite").color);
        Assert.Equal(0, Find("player").transform.position.x);
        health.hurt(10);
        // Damage after death leaves the bar at 0.
        Assert.Equal(0, Health);
    }

    [Fact]
    public void ExperienceFillsTheBarAndLevelsUpTwice()
    {
        Play();
        expBar xp = Get<expBar>("xpBar");
        Text level = Get<Text>("level");
        Aiming aiming = Get<Aiming>("playerSprite");
        object Field(string name) => typeof(Aiming).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(aiming);
        xp.getExp(50);
        // 50 points fill half the bar.
        Assert.Equal(0.5f, xp.transform.localScale.x, 3);
        xp.getExp(50);
        Do("wait 1");
        // 100 points reach level 2 on the next frame, raising maxAmmo to 35, cutting firerate to
        // 0.13 and turning on spawn3 but not spawn4.
        Assert.Equal(("2", 35, 0.13f), (level.text, Field("maxAmmo"), Field("firerate")));
        Assert.NotNull(Find("levelUp"));
        Assert.NotNull(Find("spawn3"));
        Assert.Null(Find("spawn4"));
        // The level-up sprite is gone after 43 frames.
        Do("wait 43");
        Assert.Null(Find("levelUp"));
        xp.getExp(100);
        Do("wait 1");
        // Level 3 turns the text red, sets 50 ammo and a 0.08 fire rate, and turns on spawn4 and
        // spawn5.
        Assert.Equal(("3", Color.red, 50, 0.08f), (level.text, level.color, Field("maxAmmo"), Field("firerate")));
        Assert.NotNull(Find("spawn4"));
        Assert.NotNull(Find("spawn5"));
        xp.getExp(10);
        Do("wait 1");
        // Points after level 3 leave the bar at full scale 1.
        Assert.Equal(1, xp.transform.localScale.x);
    }

    [Fact]
    public void EscapePausesUntilDeathThenTheDeathPanelShowsTheScore()
    {
        Play();
        Aiming aiming = Get<Aiming>("playerSprite");
        Do("press escape");
        // Escape pauses: the menu is shown, timeScale is 0 and aiming is off; a second escape
        // undoes all three.
        Assert.Equal((true, 0f, false), (Find("menuPanel") != null, Time.timeScale, aiming.enabled));
        Do("press escape");
        Assert.Equal((false, 1f, true), (Find("menuPanel") != null, Time.timeScale, aiming.enabled));
        Get<Text>("kills").text = "7";
        Get<PlayerHealth>("player").hurt(100);
        Do("wait 1");
        // On death the score copies the kills text.
        Assert.Equal("7", Get<Text>("score").text);
        Do("press escape");
        // After death, escape no longer opens the menu, and time keeps running.
        Assert.Equal((false, true, 1f), (Find("menuPanel") != null, Find("died") != null, Time.timeScale));
    }

    [Fact]
    public void SoundPlaysTitleMusicAndKeepsVolumesInThePrefs()
    {
        AudioSource title = Get<AudioSource>("SoundManager");
        Do("wait 1");
        // The title music plays once the first frame has started the scene.
        Assert.Equal(("titleBackground", true), (title.clip?.name, title.isPlaying));
        Do("click music");
        // The music button toggles both the sprite and playback.
        Assert.Equal(("OffSprite", false), (Get<Image>("music").sprite.name, title.isPlaying));
        Do("click music");
        Assert.Equal(("OnSprite", true), (Get<Image>("music").sprite.name, title.isPlaying));
        PlayerPrefs.SetFloat("backVolume", 0.2f);
        PlayerPrefs.SetFloat("effectVolume", 0.7f);
        Play();
        AudioSource source = Get<AudioSource>("SoundManager");
        // Values stored before the game scene loads set both sliders and the music volume.
        Assert.Equal((0.2f, 0.7f, 0.2f), (Get<Slider>("backVolume").value, Get<Slider>("effectVolume").value, source.volume));
        Assert.Equal(("titleBackground", true), (source.clip.name, source.isPlaying));
        Do("slider effectVolume 0.9");
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("effectVolume", 0));
        // Moving the effect slider updates the stored value and the effect volume, and leaves the
        // music volume alone.
        Assert.Equal((0.9f, 0.2f), (SoundManagerScript.audioSourceFX.volume, source.volume));
    }
}
