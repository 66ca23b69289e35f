/*
 * Loads the NGUIExamples scene and checks the Character's starting equipment, its attached models
 * and the weapon label. It then clicks the random-equip button and swaps a backpack item with the
 * equipped weapon.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExamplesTests
{
    // The character starts with its listed items attached, the random button equips a new
    // item, and the slots pick up and swap items between the backpack and the equipment.
    [Fact]
    public void InventoryExamplesEquipAttachAndSwapItems()
    {
        var h = TestHost.Start();
        h.Run("load NGUIExamples", "frames 2");
        var eq = Host.Need<InvEquipment>("Character");
        var weapon = InvBaseItem.Slot.Weapon;
        Assert.Equal("Sword", eq.GetItem(weapon).baseItem.name);
        Assert.Equal("Shield", eq.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
        Assert.Equal("Sword", Host.Find("Character/Weapon").GetChild(0).name);
        Assert.EndsWith(" Sword", Host.Need<UILabel>("UI Root/Weapon/Label").text);

        // Copied before the click so the check afterwards compares against the items held
        // beforehand.
        var before = eq.equippedItems.ToArray();
        h.Run("click UI Root/EquipRandom", "frames 1");
        Assert.Contains(eq.equippedItems, i => i != null && !before.Contains(i));

        var old = eq.GetItem(weapon);
        // Slot0 picks up the Axe, Weapon swaps it for the equipped item, and Slot1 drops that item
        // into the backpack.
        h.Run("click UI Root/Backpack/Slot0", "click UI Root/Weapon", "click UI Root/Backpack/Slot1", "frames 1");
        Assert.Equal("Axe", eq.GetItem(weapon).baseItem.name);
        Assert.Same(old, Host.Need<UIItemStorage>("UI Root/Backpack").GetItem(1));
        Assert.Equal(old.name, Host.Need<UILabel>("UI Root/Backpack/Slot1/Label").text);
        var attached = Host.Find("Character/Weapon");
        // One child means the old weapon's model was removed, not just joined by the Axe.
        Assert.Equal(1, attached.childCount);
        Assert.Equal("Axe", attached.GetChild(0).name);
        Assert.Equal(0, Player.ErrorCount);
    }
}
