using System;
using UnityEngine;

public class Health : MonoBehaviour
{
    public float MaxHealth = 100;
    public float CurrentHealth;
    public bool God = false;
    public Vector2 EndHitDirection;
    public event Action OnStart;
    public event Action OnHit;
    public event Action OnDie;

    void Start()
    {
        CurrentHealth = MaxHealth;
        OnStart?.Invoke();
    }

    // Damage is a negative delta. Nothing changes for a god or the dead.
    public void Dodelta(float delta, Vector2 direction, Vector2 hitPoint, HitType hitType)
    {
        if (God || CurrentHealth <= 0)
        {
            return;
        }
        CurrentHealth = Mathf.Clamp(CurrentHealth + delta, 0, MaxHealth);
        EndHitDirection = direction;
        OnHit?.Invoke();
        if (CurrentHealth <= 0)
        {
            OnDie?.Invoke();
        }
    }
}
