// The "NGUIExamples" scene: NGUI's inventory example components (item database, paper-doll character, slots).
using UnityEngine;

namespace Scenes
{
    public static class Examples
    {
        /// <summary>
        /// An item's index here becomes its id16, and its prefab key is "Examples/" plus its name:
        /// Sword 0, Axe 1, Shield 2, Breastplate 3.
        /// </summary>
        public static readonly (string name, InvBaseItem.Slot slot)[] Items =
        {
            ("Sword", InvBaseItem.Slot.Weapon), ("Axe", InvBaseItem.Slot.Weapon),
            ("Shield", InvBaseItem.Slot.Shield), ("Breastplate", InvBaseItem.Slot.Body),
        };

        public static void Build()
        {
            var u = Ui.Root("UI Root").transform;
            var cam = Make.Obj("Main Camera").AddComponent<Camera>();
            // Tagged MainCamera so that Camera.main finds it.
            cam.tag = "MainCamera";

            // The database: each item carries the prefab its attachment point instantiates.
            var db = Make.Obj("Database").AddComponent<InvDatabase>();
            for (int k = 0; k < Items.Length; k++)
            {
                // Player.Prefabs must already hold each "Examples/<name>" key by the time this
                // scene is built.
                db.items.Add(new InvBaseItem { id16 = k, name = Items[k].name, slot = Items[k].slot, minItemLevel = 1, maxItemLevel = 10, attachment = Player.Prefabs["Examples/" + Items[k].name] });
            }

            // The character: equipment, the items it starts with, an attachment point per slot.
            var hero = Make.Obj("Character", null, 0, 0, 5);
            var equipment = hero.AddComponent<InvEquipment>();
            // IDs 0 and 2 are Sword and Shield, in Items order.
            hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 2 };
            var slots = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body };
            // The attachment points sit at x -1, 0 and 1, one unit up, each named after its slot.
            for (int k = 0; k < slots.Length; k++)
                Make.Obj(slots[k].ToString(), hero.transform, k - 1, 1).AddComponent<InvAttachmentPoint>().slot = slots[k];

            var random = Make.Obj("EquipRandom", u, 0, -250);
            Make.Box(random, 160, 40);
            random.AddComponent<UISprite>();
            Make.Label("Label", random.transform, "Equip random item");
            random.AddComponent<EquipRandomItem>().equipment = equipment;

            // The paper doll's slots and a backpack of four slots holding one item.
            for (int k = 0; k < slots.Length; k++)
            {
                // The doll's slots stack 80 apart, at y 150, 70 and -10.
                var go = Make.Obj(slots[k].ToString(), u, -400, 150 - 80 * k);
                Make.Box(go, 64, 64);
                go.AddComponent<UISprite>();
                var s = go.AddComponent<UIEquipmentSlot>();
                s.equipment = equipment;
                s.slot = slots[k];
                s.label = Make.Label("Label", go.transform, "");
            }
            var pack = Make.Obj("Backpack", u, 200, 0);
            var storage = pack.AddComponent<UIItemStorage>();
            storage.maxItemCount = 4;
            // The backpack's only item is built from db.items[1], the Axe.
            storage.items.Add(new InvGameItem(1, db.items[1]));
            for (int k = 0; k < storage.maxItemCount; k++)
            {
                // Slots sit at x 0, 80, 160 and 240, and each slot k points into the same storage.
                var go = Make.Obj("Slot" + k, pack.transform, 80 * k, 0);
                Make.Box(go, 64, 64);
                go.AddComponent<UISprite>();
                var s = go.AddComponent<UIStorageSlot>();
                s.storage = storage;
                s.slot = k;
                s.label = Make.Label("Label", go.transform, "");
            }
        }
    }
}
