// The program's start, doing the engine's part for the game's scripts: it registers the scenes in
// build order, hands the store its products and loads MenuScene.
using System;
using System.Linq;
using System.Reflection;
using Telrolin.Plugins.IAP;
using UnityEngine;

public static class Game
{
    /// <summary>The store's products: remove ads, unlock faces, then the paid weapons in shop-slot
    /// order; each alias is the alias of its WeaponStoreItem.</summary>
    public static readonly ProductInfo[] Products =
    {
        Product("remove_ads", "RemoveAds", 1.99m),
        Product("unlock_faces", "UnlockFaces", 0.99m),
        Product("weapon_shotgun", "Shotgun", 0.99m),
        Product("weapon_akm", "Akm", 0.99m),
        Product("weapon_flamethrower", "FlameThrower", 1.99m),
        Product("weapon_rocketlauncher", "RocketLauncher", 1.99m),
        Product("weapon_laser", "Laser", 2.99m),
        Product("weapon_chainsaw", "Chainsaw", 2.99m),
    };

    static ProductInfo Product(string id, string alias, decimal price)
    {
        return new ProductInfo { Id = id, Alias = alias, Price = price, LocalizedPrice = "$" + price };
    }

    /// <summary>Starts the game afresh, as a new run of the program: statics at their defaults, the
    /// scenes registered and MenuScene loaded.</summary>
    public static void Start()
    {
        Engine.Reset();
        ResetStatics(typeof(MainMenu).Assembly);
        ResetStatics(typeof(InAppsController).Assembly);
        InAppsController.Instance.SetProducts(Products);
        string[] layers = { "character", "enemy", "bullet", "zombiebullet", "bonus", "bounds" };
        for (int i = 0; i < layers.Length; i++) LayerMask.SetLayerName(8 + i, layers[i]);
        // The project's collision matrix: zombies pass one another and the screen's side walls;
        // their bullets pass zombies and bonuses.
        Ignore("enemy", "enemy");
        Ignore("enemy", "bounds");
        Ignore("zombiebullet", "enemy");
        Ignore("zombiebullet", "bonus");
        Engine.RegisterScene("MenuScene", MenuScene.Build);
        for (int level = 1; level <= LevelScene.ArenaLevel; level++)
        {
            int number = level;
            Engine.RegisterScene("Level_" + level, () => LevelScene.Build(number));
        }
        Engine.LoadScene(0);
    }

    static void Ignore(string layer1, string layer2)
    {
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer1), LayerMask.NameToLayer(layer2), true);
    }

    static void ResetStatics(Assembly assembly)
    {
        foreach (Type type in assembly.GetTypes().Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters))
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
    }
}
