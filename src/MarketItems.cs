/*
 * Holds the shop numbers read through MarketItems.Instance. A successful pack_1 or pack_2 store
 * purchase adds gemPackage1Index's or gemPackage2Index's GemQuantity to the stored gems. Singleton
 * builds this component with AddComponent at run time, so these initializers are the values in
 * force.
 */
using UnityEngine;

/// <summary>
/// The shops' settings: gem pack sizes, spell packs and prices in gems.
/// </summary>
public class MarketItems : Singleton<MarketItems>
{
    [System.Serializable]
    public class GemPackage
    {
        public int GemQuantity;
    }

    [System.Serializable]
    public class SpellPackage
    {
        public int FireAmmoQuantitiy;
        public int FireBallQuantitiy;
        public int SlowDownQuantity;
    }

    /// <summary>
    /// These are added on every purchase because the packs are bought as consumables, so two pack_1
    /// purchases give 100 gems.
    /// </summary>
    public GemPackage gemPackage1Index = new GemPackage { GemQuantity = 50 };
    public GemPackage gemPackage2Index = new GemPackage { GemQuantity = 300 };

    public SpellPackage package1Index = new SpellPackage { FireAmmoQuantitiy = 3, FireBallQuantitiy = 3, SlowDownQuantity = 3 };
    public SpellPackage package2Index = new SpellPackage { FireAmmoQuantitiy = 5, FireBallQuantitiy = 5, SlowDownQuantity = 5 };
    public SpellPackage package3Index = new SpellPackage { FireAmmoQuantitiy = 10, FireBallQuantitiy = 10, SlowDownQuantity = 10 };
    public int package1Price = 80;
    public int package2Price = 120;
    public int package3Price = 220;

    public int singleFireAmmoPrice = 5;
    public int singleFireBallPrice = 10;
    public int singleSlowDownPrice = 20;

    public int tempUnlimitedLivesPrice = 50;
}
