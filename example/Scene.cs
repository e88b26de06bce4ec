// The scene that Unity would load: GameCenter first, the ground, a wall, an enemy, a crate, the Exit, then the player with its gun.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public GameCenter Center;
    public Daifu Player;
    public Health Enemy;
    public Health Crate;

    public static Scene Build(bool infinite = false, bool debug = false)
    {
        Host.Reset();
        var scene = new Scene();
        GameCenter center = scene.Center = new GameObject("GameCenter").AddComponent<GameCenter>();
        center.Set_Infinit_Mode = infinite;
        center.Ground_min = -1;
        center.CameraRig = new GameObject("CameraRig").transform;
        center.CameraShake = Child("Camera", center.CameraRig, 0, 0).gameObject.AddComponent<CameraShake>();
        center.SunText = new GameObject("SunText").AddComponent<Text>();
        center.BrainsText = new GameObject("BrainsText").AddComponent<Text>();
        center.DieUI = Hidden(new GameObject("DieUI"));
        center.PassUI = Hidden(new GameObject("PassUI"));
        center.AllPrefabs["FightActionFx"] = Hidden(new GameObject("FightActionFx"));

        Box("Grass", 3, new Vector2(19, -1), new Vector2(42, 2));
        Box("Roof", 3, new Vector2(-5, -1), new Vector2(6, 2)).gameObject.tag = "瓦片";
        Box("Wall", 14, new Vector2(-6.5f, 3), new Vector2(1, 6));
        scene.Enemy = Target("Enemy", new Vector2(2, 1), new Vector2(1, 2), 100);
        scene.Crate = Target("Crate", new Vector2(3.5f, 1), new Vector2(1, 2), 50);
        scene.Crate.gameObject.AddComponent<Tools>();
        BoxCollider2D exit = Box("Exit", 0, new Vector2(12, 1), new Vector2(1, 2));
        exit.isTrigger = true;
        exit.gameObject.tag = "Exit";

        var body = new GameObject("Daifu") { layer = 9 };
        Rigidbody2D rigidbody = body.AddComponent<Rigidbody2D>();
        rigidbody.gravityScale = 3;
        rigidbody.drag = 2;
        CapsuleCollider2D capsule = body.AddComponent<CapsuleCollider2D>();
        capsule.size = new Vector2(1, 2);
        capsule.offset = new Vector2(0, 1);
        Health health = body.AddComponent<Health>();
        Gun gun = new GameObject("Gun").AddComponent<Gun>();
        gun.GunAnimator = gun.gameObject.AddComponent<Animator>();
        gun.TrailFx = Hidden(Child("TrailFx", gun.transform, 0, 0).gameObject).transform;
        gun.PrepareLight = Hidden(Child("PrepareLight", gun.transform, 0, 0).gameObject);
        foreach (string weapon in new[] { "Shotgun", "RPG" })
        {
            var sprites = new AllGuns();
            sprites.spirte.Add(Child(weapon + "Sprite", gun.transform, 0, 0).gameObject);
            gun.AllGunSprite.Add(sprites);
        }
        Daifu player = scene.Player = body.AddComponent<Daifu>();
        center.Player = player;
        player.Debug_MODE = debug;
        player.Myrigidbody2d = rigidbody;
        player.Myanimator = body.AddComponent<Animator>();
        player.myhealth = health;
        player.HandGun = gun;
        player.BodyBone = Child("BodyBone", body.transform, 0, 1.5f);
        player.HeadPos = Child("Head", player.BodyBone, 0, 0.8f);
        player.GunPos = Child("GunPos", player.BodyBone, 0.5f, 0);
        player.BodyAttackPos = Child("BodyAttackPos", player.BodyBone, 1, 0);
        player.LeftPosOffset = -0.5f;
        player.RightPosOffset = 0.5f;
        player.JumpStrenth = new Vector2(0, 600);
        Host.Step();
        return scene;
    }

    static BoxCollider2D Box(string name, int layer, Vector2 center, Vector2 size)
    {
        var box = new GameObject(name) { layer = layer }.AddComponent<BoxCollider2D>();
        box.transform.position = center;
        box.size = size;
        return box;
    }

    static Health Target(string name, Vector2 center, Vector2 size, float maxHealth)
    {
        BoxCollider2D box = Box(name, 7, center, size);
        box.isTrigger = true;
        Health health = box.gameObject.AddComponent<Health>();
        health.MaxHealth = maxHealth;
        return health;
    }

    static Transform Child(string name, Transform parent, float x, float y)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        child.localPosition = new Vector3(x, y, 0);
        return child;
    }

    static GameObject Hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step();
    }

    // "x,y", or "x" for a button.
    public static Vector2 Vec(string text)
    {
        float[] v = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        return new Vector2(v[0], v.Length > 1 ? v[1] : 0);
    }

    public string State()
    {
        Daifu p = Player;
        Gun g = p.HandGun;
        GameCenter c = Center;
        string states = string.Join(",", p.Myanimator.States.OrderBy(s => s.Key).Select(s => s.Key + ":" + s.Value));
        return $"pos {p.transform.position} vel {p.Myrigidbody2d.velocity} face {p.FaceDirection} aim {p.MouseDirection} {p.AimMousePos} ground {p.IsGround} jumps {p.isjump} " +
            $"anim {states} run {p.RunSpeedAdd:0.##} layer {p.gameObject.layer} | weapon {p.WeaponID} bullet {g.GetAmmoType()} ammo {g.GetAmmoCount()} reloading {g.Reloading} " +
            $"damage {g.Damage} pellets {g.BulletCount} pierce {g.BulletThrough} melee {g.AdditiveMeleeDamage} rush {p.Rush_Id} | health {p.myhealth.CurrentHealth} god {p.myhealth.God} " +
            $"sun {p.AllSun} shown {c.SunText.text} brains {c.BrainsText.text} dieUI {c.DieUI.activeSelf} pass {c.PassUI.activeSelf} | enemy {Enemy.CurrentHealth} crate {Crate.CurrentHealth} camera {c.CameraShake.transform.position}";
    }
}
