/*
 * Restores a share of the current hero's maximum health or mana while the hero stands inside a
 * trigger sphere. Each RegenerationPlace passes enter, stay and exit contacts to its
 * RegenerationValue entries together with Time.deltaTime. Each entry banks fractional points
 * between frames, and exit applies one last step before clearing the banks.
 */
using UnityEngine;

[System.Serializable]
public class RegenerationValue {
    [SerializeField]
    private RegenerationValueType type;
    [SerializeField]
    private float percentPerSecond;

    private float accumulator;

    /// <summary>
    /// percentPerSecond is taken as a fraction of the maximum: with MaxHealth 200, a rate of 0.01
    /// and a delta of 0.02, each call banks 0.04, so on about the 25th call the bank reaches 1 and
    /// one whole point is added.
    /// </summary>
    public void Apply(Hero hero, float delta) {
        float value = this.percentPerSecond * delta;
        if (this.type == RegenerationValueType.Health) {
            if(hero.Health < hero.MaxHealth) {
                hero.AddHealth((int)(this.accumulator += hero.MaxHealth * value));
            }
        }
        else if (this.type == RegenerationValueType.Mana) {
            if (hero.Mana < hero.MaxMana) {
                hero.AddMana((int)(this.accumulator += hero.MaxMana * value));
            }
        }
        // Keeps only the fractional part, so a bank of 1.02 adds one point and carries 0.02
        // forward; this also runs when the hero is already full.
        this.accumulator %= 1.0f;
    }

    public void Reset() {
        this.accumulator = 0;
    }
}

[RequireComponent(typeof(SphereCollider))]
public class RegenerationPlace : MonoBehaviour {
    [SerializeField]
    private RegenerationValue[] values;

    public static bool useRegenerationPlaces = true;

    void OnTriggerEnter(Collider target) {
        if (useRegenerationPlaces && target == HeroManager.CurrentHero.CachedCollider) {
            this.ApplyRegenerations(HeroManager.CurrentHero);
        }
    }

    void OnTriggerStay(Collider target) {
        if (useRegenerationPlaces && target == HeroManager.CurrentHero.CachedCollider) {
            this.ApplyRegenerations(HeroManager.CurrentHero);
        }
    }

    void OnTriggerExit(Collider target) {
        if (useRegenerationPlaces && target == HeroManager.CurrentHero.CachedCollider) {
            this.ApplyRegenerations(HeroManager.CurrentHero);
            this.ResetAll();
        }
    }

    private void ApplyRegenerations(Hero hero) {
        float delta = Time.deltaTime;
        foreach (var regeneration in this.values) {
            regeneration.Apply(hero, delta);
        }
    }

    private void ResetAll() {
        foreach (var regeneration in this.values) {
            regeneration.Reset();
        }
    }
}
