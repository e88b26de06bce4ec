using System;
using System.Collections.Generic;
using UnityEngine;

// Weapon IDs are cast to it.
public enum BulletType
{
    散弹 = 1,
    RPG = 2,
}

public enum HitType
{
    Melee,
    Bullet,
}

[Serializable]
public class AllGuns
{
    public List<GameObject> spirte = new List<GameObject>();
}

public class Gun : MonoBehaviour
{
    // Health deltas: negative hurts.
    public float Damage = -20;
    public float AdditiveMeleeDamage = -30;
    // Pellets a shot, and targets a pellet passes through.
    public int BulletCount = 3;
    public int BulletThrough = 0;
    // One per weapon ID, from 1.
    public List<AllGuns> AllGunSprite = new List<AllGuns>();
    public BulletType bullet_type = BulletType.散弹;
    public int MagazineSize = 8;
    public float ReloadTime = 1f;
    public float Range = 20f;
    public float SpreadAngle = 10f;
    public float BlastRadius = 2f;
    public float MeleeReach = 1.5f;
    public float SkyShootForce = 150f;
    public bool Reloading = false;
    public float MeleeValue = 0;
    public Transform TrailFx;
    public GameObject PrepareLight;
    public Animator GunAnimator;
    private int ammoCount = 8;
    private bool isInfinityAmmo = false;
    private float meleeDamageMultiple = 1;
    private readonly List<Health> swingHits = new List<Health>();
    private const int Targets = 1 << 7 | 1 << 10;

    public BulletType GetAmmoType() { return bullet_type; }
    public void SetAmmoType(BulletType type) { bullet_type = type; }
    public int GetAmmoCount() { return ammoCount; }
    public void SetAmmoCount(int count) { ammoCount = count; }
    public bool GetIsInfinityAmmo() { return isInfinityAmmo; }
    public void SetIsInfinityAmmo(bool value) { isInfinityAmmo = value; }

    public void PlayAnimation(string name)
    {
        GunAnimator.Play(name);
        if (name == "Reload")
        {
            Reloading = true;
            StartCoroutine(GameCenter.instance.延迟执行(ReloadTime, () =>
            {
                ammoCount = MagazineSize;
                Reloading = false;
            }));
        }
    }

    public void ShootBullet()
    {
        if (Reloading || ammoCount <= 0)
        {
            return;
        }
        if (!isInfinityAmmo)
        {
            ammoCount--;
        }
        Daifu player = GameCenter.instance.Player;
        Vector2 aim = (player.AimMousePos - transform.position).normalized;
        if (bullet_type == BulletType.RPG)
        {
            // The rocket stops at the first Health and hurts every Health around that point.
            RaycastHit2D stop = Array.Find(Physics2D.RaycastAll(transform.position, aim, Range, Targets), h => h.collider.GetComponent<Health>());
            if (stop)
            {
                foreach (Collider2D c in Physics2D.OverlapCircleAll(stop.point, BlastRadius, Targets))
                {
                    Health health = c.GetComponent<Health>();
                    if (health)
                    {
                        health.Dodelta(Damage, aim, stop.point, HitType.Bullet);
                    }
                }
            }
        }
        else
        {
            // Pellets spread evenly over the cone; each hurts the first BulletThrough + 1 Health in its path.
            for (int i = 0; i < BulletCount; i++)
            {
                float angle = BulletCount > 1 ? SpreadAngle * (i / (BulletCount - 1f) - 0.5f) * MathF.PI / 180 : 0;
                Vector2 direction = new Vector2(aim.x * MathF.Cos(angle) - aim.y * MathF.Sin(angle), aim.x * MathF.Sin(angle) + aim.y * MathF.Cos(angle));
                int left = BulletThrough + 1;
                foreach (RaycastHit2D hit in Physics2D.RaycastAll(transform.position, direction, Range, Targets))
                {
                    Health health = hit.collider.GetComponent<Health>();
                    if (health && left-- > 0)
                    {
                        health.Dodelta(Damage, direction, hit.point, HitType.Bullet);
                    }
                }
            }
        }
        if (player.IsSky)
        {
            player.Myrigidbody2d.AddForce(-aim * SkyShootForce);
            player.SkyShootForceTimes++;
        }
    }

    public void ShowPrepareLight()
    {
        PrepareLight.SetActive(true);
    }

    public void SetMeleeDamageMutiple(float multiple)
    {
        meleeDamageMultiple = multiple;
    }

    public void PhysicsAttackBegin()
    {
        TrailFx.gameObject.SetActive(true);
        swingHits.Clear();
    }

    // Each Health within reach is hurt once a swing.
    public void PhysicsAttack(float multiple)
    {
        foreach (Collider2D c in Physics2D.OverlapCircleAll(transform.position, MeleeReach, Targets))
        {
            Health health = c.GetComponent<Health>();
            if (health && !swingHits.Contains(health))
            {
                swingHits.Add(health);
                health.Dodelta(AdditiveMeleeDamage * multiple * meleeDamageMultiple, (c.transform.position - transform.position).normalized, c.transform.position, HitType.Melee);
            }
        }
    }

    public void PhysicsAttackOver()
    {
        meleeDamageMultiple = 1;
        PrepareLight.SetActive(false);
    }
}
