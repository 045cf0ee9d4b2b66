/// <summary>
/// For next all clients from GUI layer.
/// </summary>
public enum GuiSounds
{
    /// <summary>
    /// Sound click.
    /// </summary>
    Click,

    /// <summary>
    /// Click with scroll background.
    /// </summary>
    ClickBackward,

    /// <summary>
    /// Click in side menu (inventory pocket items).
    /// </summary>
    ClickWhoosh,

    /// <summary>
    /// Sound falling rune at 2D.
    /// </summary>
    Rune,

    /// <summary>
    /// Sound start at 2D.
    /// </summary>
    Start,

    /// <summary>
    /// Sound open bag at 2D.
    /// </summary>
    OpenBag,

    /// <summary>
    /// Sound colse bag at 2D.
    /// </summary>
    CloseBag,

    /// <summary>
    /// Equipped armor in inventory.
    /// </summary>
    InventoryArmor,

    /// <summary>
    /// Equipped clothes in inventory.
    /// </summary>
    InventoryClothes,

    /// <summary>
    /// Equipped decoration in inventory.
    /// </summary>
    InventoryDecoration,

    /// <summary>
    /// Equipped shoes in inventory.
    /// </summary>
    InventoryShoes,

    /// <summary>
    /// Equipped weapons in inventory.
    /// </summary>
    InventoryWeapon,

    /// <summary>
    /// Sound collect money.
    /// </summary>
    Gold,

    /// <summary>
    /// Sound sell money.
    /// </summary>
    GoldSell,

    /// <summary>
    /// Sound enter portal.
    /// </summary>
    Enter,

    /// <summary>
    /// Sound hero die.
    /// </summary>
    HeroDie,

    /// <summary>
    /// Sound hero wave over.
    /// </summary>
    WaveOver,

    /// <summary>
    /// Sound upgrade update ability.
    /// </summary>
    Upgrade,

    /// <summary>
    /// Sound not enough rune, not enough gold.
    /// </summary>
    Potion,

    /// <summary>
    /// Sound open chest item in pocket.
    /// </summary>
    OpenChest,

    /// <summary>
    /// Sound select booster.
    /// </summary>
    ChoiceBooster,

    /// <summary>
    /// Error sound.
    /// </summary>
    MenuError,

    /// <summary>
    /// Sound complete quest success.
    /// </summary>
    CompleteQuest,
}
