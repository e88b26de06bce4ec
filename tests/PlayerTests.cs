/*
 * Checks the player script and its gun in a scene rebuilt for every test, driven by held input
 * actions, GUI clicks and methods sent by name in place of animation events, with Frames advancing
 * time. PlayerPrefs, the played-sound list and Host are static and shared, so tests run one at a
 * time and sound checks compare against counts taken beforehand.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The player script's work, run through the example's scene.
public class PlayerTests
{
    /// <summary>
    /// P and G reread this on each access, so after a mid-test Load they give the new scene's
    /// player and gun.
    /// </summary>
    Scene s;
    Daifu P => s.Player;
    Gun G => s.Player.HandGun;

    public PlayerTests() => Load();

    /// <summary>
    /// PlayerPrefs is cleared first so earlier saves cannot leak in, and the pairs are written
    /// before building because the scene reads the save as it starts.
    /// </summary>
    void Load(bool infinite = false, bool debug = false, params (string key, int value)[] save)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in save) PlayerPrefs.SetInt(key, value);
        s = Scene.Build(infinite, debug);
    }

    /// <summary>
    /// x defaults to 1, so Press(action) holds a button and Press(action, 0) releases it; the flag
    /// returned is asserted false after death.
    /// </summary>
    static bool Press(string action, float x = 1, float y = 0) => InputAction.Set(action, new Vector2(x, y));
    /// <summary>
    /// Arguments are passed as strings such as "12", and the result is returned for getters like
    /// Get_input_horizontal.
    /// </summary>
    object Send(string method, object value = null) => P.gameObject.SendMessage(method, value);
    void Frames(int count) => s.Frames(count);
    /// <summary>
    /// Gives null for a layer where nothing has played, which the reload test expects on layer 1.
    /// </summary>
    string State(int layer = 0) => P.Myanimator.States.GetValueOrDefault(layer);
    static int Played(string sound) => MasterAudio.Played.Count(p => p == sound);

    static void Click(float x, float y)
    {
        Host.Click = new Vector2(x, y);
        Host.Step();
    }

    [Fact]
    public void StartLoadsTheSaveAndShowsSunAndBrains()
    {
        Load(save: new[] { ("WeaponID", 2), ("GunDamage", -50), ("BulletCount", 5), ("AllSun", 7) });
        Assert.Equal((BulletType.RPG, -50f, 5), (G.GetAmmoType(), G.Damage, G.BulletCount));
        Assert.False(G.AllGunSprite[0].spirte[0].activeSelf);
        Assert.True(G.AllGunSprite[1].spirte[0].activeSelf);
        Assert.Equal((7, "7", "100"), (P.AllSun, s.Center.SunText.text, s.Center.BrainsText.text));
    }

    [Fact]
    public void InfiniteModeSetsPenaltiesAndDebugModeKeepsTheScene()
    {
        Load(infinite: true, save: ("BulletCount", 9));
        // Infinite mode replaces the saved BulletCount of 9 with 2, while with debug also set the
        // count comes out as 3.
        Assert.Equal((-20f, 2, 0, -30f), (G.Damage, G.BulletCount, G.BulletThrough, G.AdditiveMeleeDamage));
        Load(infinite: true, debug: true, save: ("BulletCount", 9));
        Assert.Equal(3, G.BulletCount);
    }

    [Fact]
    public void CheatMenuChangesTheValuesAndLabels()
    {
        // Row y 60 holds the attack cooldown: eleven decrements reach 0, x 300 gives 0.1 and x 500
        // gives the 1e10 checked at the end; row 100 sets ammo the same way, to 0 and then 1.
        for (int i = 0; i < 11; i++) Click(170, 60);
        Assert.Equal(0, P.AttackCD);
        Click(300, 60);
        Assert.Equal(0.1f, P.AttackCD);
        Click(500, 60);
        for (int i = 0; i < 9; i++) Click(170, 100);
        Assert.Equal(0, G.GetAmmoCount());
        Click(500, 100);
        Assert.Equal(1, G.GetAmmoCount());
        Click(300, 100);
        // These clicks on rows 140 to 220 switch on infinite ammo and god mode, pick WeaponID 2
        // and change the bullet type, as the final checks show.
        Click(200, 140);
        Click(400, 140);
        Click(300, 180);
        Assert.True(G.AllGunSprite[1].spirte[0].activeSelf);
        Click(300, 220);
        Assert.Equal(new[] { "射速:1E+10", "射子弹数:8", "无限子弹[开]", "上帝模式[开]", "武器类型:RPG", "发射子弹类型:散弹" },
            GUI.Labels.Where((_, i) => i is 2 or 6 or 8 or 9 or 10 or 11));
        Assert.Equal((1e10f, true, true, 2, BulletType.散弹), (P.AttackCD, G.GetIsInfinityAmmo(), P.myhealth.God, P.WeaponID, G.GetAmmoType()));
    }

    [Fact]
    public void WalkBuildsTheRunBonusStopsAtTheWallBackpedalsAndClampsToTheFloor()
    {
        // Walking right builds the run bonus with the camera rig at x + 3; walking left then
        // backpedals at exactly -4/60 per frame with the bonus reset.
        Press("Horizontal");
        Frames(30);
        Assert.True(P.transform.position.x > 2 && P.RunSpeedAdd > 0);
        Assert.Equal(P.transform.position.x + 3, s.Center.CameraRig.position.x, 3);
        Press("Horizontal", -1);
        Frames(30);
        float x = P.transform.position.x;
        Frames(1);
        Assert.Equal(-4 / 60f, P.transform.position.x - x, 3);
        Assert.Equal((true, 0f), ((bool)P.Myanimator.Parameters["Back"], P.RunSpeedAdd));
        Frames(120);
        // The wall stops the player near x -4.5; dropped to y -3, one frame lifts it to the floor
        // at y -1.
        Assert.Equal(-4.5f, P.transform.position.x, 1);
        P.transform.position = new Vector3(0, -3, 0);
        Frames(1);
        Assert.Equal(-1, P.transform.position.y, 1);
    }

    [Fact]
    public void SwipesRightOfX1200TurnAndRaiseTheAim()
    {
        // A swipe starting at x 1000 keeps both directions at 1; one starting at 1300, past 1200,
        // flips them to -1 and moves the camera rig to x - 3.
        Press("StartPos_0", 1000, 500);
        Press("Swap_0", -100);
        Frames(2);
        Assert.Equal((1, 1), (P.MouseDirection, P.FaceDirection));
        Press("StartPos_0", 1300, 500);
        Frames(2);
        Assert.Equal((-1, -1), (P.MouseDirection, P.FaceDirection));
        Assert.Equal(P.transform.position.x - 3, s.Center.CameraRig.position.x, 3);
        Press("Swap_0", 0, 100);
        Frames(2);
        Assert.True(P.AimMousePos.y > 100);
    }

    [Fact]
    public void JumpOnceReleaseCutsTheRiseAndLandingResets()
    {
        // The ten frames let the player settle. Releasing Jump zeroes the rise at once, a second
        // press in the air leaves isjump at 1, and landing resets it.
        Frames(10);
        Press("Jump");
        Frames(5);
        Assert.Equal((1, "Jump"), (P.isjump, State()));
        Press("Jump", 0);
        Assert.Equal((0f, "Jump_fall"), (P.Myrigidbody2d.velocity.y, State()));
        Press("Jump");
        Assert.Equal(1, P.isjump);
        Frames(60);
        Assert.Equal((0, true, "Jump_fall_down"), (P.isjump, P.IsGround, State()));
    }

    [Fact]
    public void DashOncePerCooldown()
    {
        // A second press before RushCDOVER plays no sound; the layer is 8 during the dash and 9
        // after, and RushMove shifts x by 0.2 only while Horizontal is held.
        int dashes = Played("瞬移");
        Press("Rush");
        Assert.Equal(("Rush_2", 8, dashes + 1), (State(), P.gameObject.layer, Played("瞬移")));
        Press("Rush", 0);
        Press("Rush");
        Assert.Equal(dashes + 1, Played("瞬移"));
        Press("Rush", 0);
        Send("RushOver");
        Send("RushCDOVER");
        Assert.Equal(9, P.gameObject.layer);
        Press("Horizontal", -1);
        Frames(1);
        Press("Rush");
        Assert.Equal("RushBack_2", State());
        float x = P.transform.position.x;
        Send("RushMove", "12");
        Assert.Equal(x + 0.2f, P.transform.position.x, 3);
        Press("Horizontal", 0);
        Frames(1);
        Send("RushMove", "12");
        Assert.Equal(x + 0.2f, P.transform.position.x, 3);
    }

    [Fact]
    public void HoldingRushRunsAndReleaseStops()
    {
        Press("Horizontal");
        Press("Rush");
        Send("RushOver");
        Frames(10);
        Assert.True((bool)P.Myanimator.Parameters["Run"] && P.RunSpeedAdd > 0);
        Press("Rush", 0);
        Assert.Equal((false, 0f), ((bool)P.Myanimator.Parameters["Run"], P.RunSpeedAdd));
    }

    [Fact]
    public void FireShootsThePelletsAndPushesInTheAir()
    {
        // One volley spends one of 8 rounds and takes the enemy from 100 to 40 while the crate
        // keeps 50; a shot in the air counts one sky push, back and up.
        Press("Fire");
        Frames(1);
        Assert.Equal(("ShotGun_Shoot", 1f), (State(1), P.Myanimator.Parameters["AttackCD"]));
        Send("ShootBullet");
        Assert.Equal((7, 40f, 50f), (G.GetAmmoCount(), s.Enemy.CurrentHealth, s.Crate.CurrentHealth));
        Press("Jump");
        Frames(3);
        Send("ShootBullet");
        Press("Jump", 0);
        Assert.Equal(1, P.SkyShootForceTimes);
        Assert.True(P.Myrigidbody2d.velocity.x < 0 && P.Myrigidbody2d.velocity.y > 0);
    }

    [Fact]
    public void EmptyMagazineFiresNothingAndInfiniteAmmoSpendsNone()
    {
        // An empty magazine hits nothing; infinite ammo keeps the single round through two volleys
        // that take the enemy to 0.
        G.SetAmmoCount(0);
        Send("ShootBullet");
        Assert.Equal(100, s.Enemy.CurrentHealth);
        G.SetAmmoCount(1);
        G.SetIsInfinityAmmo(true);
        Send("ShootBullet");
        Send("ShootBullet");
        Assert.Equal((1, 0f), (G.GetAmmoCount(), s.Enemy.CurrentHealth));
    }

    [Fact]
    public void PelletsPassThroughBulletThroughTargetsAndTheRocketBlastsAround()
    {
        // BulletThrough 1 lets the pellets reach the crate too, 50 to 0; in a fresh scene the RPG
        // takes 20 from both, 100 to 80 and 50 to 30.
        G.BulletThrough = 1;
        Send("ShootBullet");
        Assert.Equal((40f, 0f), (s.Enemy.CurrentHealth, s.Crate.CurrentHealth));
        Load();
        G.SetAmmoType(BulletType.RPG);
        Send("ShootBullet");
        Assert.Equal((80f, 30f), (s.Enemy.CurrentHealth, s.Crate.CurrentHealth));
    }

    [Fact]
    public void ReloadRefillsAfterItsTimeAndBlocksFire()
    {
        // Fire during the reload plays nothing on layer 1.
        G.SetAmmoCount(0);
        Press("Reload");
        Press("Fire");
        Frames(1);
        Assert.Equal(("Reload", "Reload", true, null), (State(), G.GunAnimator.States[0], G.Reloading, State(1)));
        Frames(59);
        Assert.Equal((8, false), (G.GetAmmoCount(), G.Reloading));
    }

    [Fact]
    public void ChargedSwingHurtsMoreThanAWeakOneAndOnceASwing()
    {
        // Thirty AddMeleePower calls charge the swing to take 36 (100 to 64), once though
        // PhysicsAttack runs twice; the uncharged WaveGun2 swing later takes 30 (64 to 34).
        Press("Melee");
        Assert.Equal("WaveGunPre", State(1));
        Send("MeleePrepare");
        for (int i = 0; i < 30; i++) Send("AddMeleePower");
        Press("Melee", 0);
        Send("MeleeBeginAttack");
        Send("PhysicsAttack");
        Send("PhysicsAttack");
        Assert.Equal(("WaveGun", true, true), (State(1), G.PrepareLight.activeSelf, G.TrailFx.gameObject.activeSelf));
        Assert.Equal(64, s.Enemy.CurrentHealth, 2);
        Send("WaveGunOver");
        Send("SetMeleeZero");
        Assert.Equal((false, false, 0f), (G.PrepareLight.activeSelf, G.TrailFx.gameObject.activeSelf, G.MeleeValue));
        Press("Melee");
        Press("Melee", 0);
        Send("MeleeBeginAttack");
        Send("PhysicsAttack");
        Assert.Equal("WaveGun2", State(1));
        Assert.Equal(34, s.Enemy.CurrentHealth, 2);
    }

    [Fact]
    public void BodyStrikeHurtsOnceAndShowsPooledFxAndShake()
    {
        // Two BodyAttack calls take 30 from the enemy once and leave the crate at 50; 120 frames
        // later the pooled effect is off and the shake back at zero. Moved to (1, 1), the crate
        // takes 30 while the enemy stays at 70.
        Send("BodyPhysicsAttackBegin");
        Send("BodyAttack");
        Send("BodyAttack");
        Send("BodyPhysicsAttackOver");
        Assert.Equal((70f, 50f), (s.Enemy.CurrentHealth, s.Crate.CurrentHealth));
        GameObject fx = Host.components.Select(c => c.gameObject).Single(g => g.name == "FightActionFx(Clone)");
        Assert.True(fx.activeSelf);
        Assert.Equal(new Vector3(0.3f, 0.3f, 0), s.Center.CameraShake.transform.localPosition);
        Frames(120);
        Assert.False(fx.activeSelf);
        Assert.Equal(Vector3.zero, s.Center.CameraShake.transform.localPosition);
        s.Crate.transform.position = new Vector2(1, 1);
        Send("BodyPhysicsAttackBegin");
        Send("BodyAttack");
        Send("BodyAttack");
        Assert.Equal((70f, 20f), (s.Enemy.CurrentHealth, s.Crate.CurrentHealth));
    }

    [Fact]
    public void SunAddsUpIsShownAndSaved()
    {
        // 5 plus 5 gives 10 in the total, the label and the save.
        Send("AddSunAmount", "5");
        Send("AddSunAmount", "5");
        Assert.Equal((10, "10", 10), (P.AllSun, s.Center.SunText.text, PlayerPrefs.GetInt("AllSun")));
    }

    [Fact]
    public void HitKnocksBackAndShowsTheBrainsUnlessGod()
    {
        P.myhealth.Dodelta(-30, Vector2.left, P.transform.position, HitType.Melee);
        Assert.Equal("70", s.Center.BrainsText.text);
        Assert.True(P.Myrigidbody2d.velocity.x < 0);
        P.myhealth.God = true;
        P.myhealth.Dodelta(-30, Vector2.left, P.transform.position, HitType.Melee);
        Assert.Equal(70, P.myhealth.CurrentHealth);
    }

    [Fact]
    public void DeathStopsInputShowsDieUILaterAndWipesTheInfiniteSun()
    {
        // Two hits of -150 play the eating sound once and wipe the infinite-mode sun save from 9
        // to 0; the die screen shows between frames 110 and 120.
        Load(infinite: true, save: ("AllSun", 9));
        int eaten = Played("吃掉脑子");
        P.myhealth.Dodelta(-150, Vector2.left, P.transform.position, HitType.Melee);
        P.myhealth.Dodelta(-150, Vector2.left, P.transform.position, HitType.Melee);
        Assert.Equal(("Die", eaten + 1, 0), (State(), Played("吃掉脑子"), PlayerPrefs.GetInt("AllSun")));
        Assert.False(Press("Jump"));
        Frames(110);
        Assert.False(s.Center.DieUI.activeSelf);
        Frames(10);
        Assert.True(s.Center.DieUI.activeSelf);
    }

    [Fact]
    public void ExitCompletesTheLevelOnce()
    {
        // Walking right for 120 frames reaches the exit; 5 more frames after hiding PassUI must
        // not show it again.
        Press("Horizontal");
        Frames(120);
        Assert.Equal((true, true, true, false), (s.Center.PassUI.activeSelf, s.Center.GamePass, P.myhealth.God, P.CanControl));
        s.Center.PassUI.SetActive(false);
        Frames(5);
        Assert.False(s.Center.PassUI.activeSelf);
    }

    [Fact]
    public void FootstepsOnlyWhileMovingAndOnTheRoof()
    {
        // The jump sound plays while standing but a step does not; walking left the step plays as
        // grass, and 35 frames further on as roof.
        Send("PlayAudio_Daifu", "跳跃");
        Assert.Equal("跳跃", MasterAudio.Played.Last());
        int steps = MasterAudio.Played.Count;
        Send("PlayAudio_Daifu", "踩草地");
        Assert.Equal(steps, MasterAudio.Played.Count);
        Press("Horizontal", -1);
        Frames(10);
        Send("PlayAudio_Daifu", "踩草地");
        Assert.Equal("踩草地", MasterAudio.Played.Last());
        Frames(35);
        Send("PlayAudio_Daifu", "踩草地");
        Assert.Equal("踩房顶", MasterAudio.Played.Last());
    }

    [Fact]
    public void TheRestRunThroughTheStandIns()
    {
        // Some calls have no asserted effect; Size reads 2 after set_Size 5, the walk speed stays
        // 6 after SetWalkSpeed 9, and one input frame gives 0.1.
        Send("set_Size", "5");
        Assert.Equal(2, P.Size);
        Send("SetNowAnimation", "Jump");
        Send("SetCantTurn", "true");
        Send("SetWalkSpeed", "9");
        Send("OnDrawGizmosSelected");
        Press("Horizontal");
        Frames(1);
        Assert.Equal(("Jump", false, false), (P.NowAnimationName, Send("get_IsSky"), P.Stop));
        Assert.Equal(0.1f, (float)Send("Get_input_horizontal"), 3);
        Assert.Equal(6, P.Player_Move_Speed);
    }
}
