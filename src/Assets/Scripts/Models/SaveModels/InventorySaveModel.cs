/*
 * Save form of one inventory: its slot count and per-slot records. It reads from and writes to
 * JSON, and BuildInventoryBase rebuilds a live Inventory from it.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers.InventoryData;
    using Assets.Scripts.Tools.WorkWithFiles;

    public class InventorySaveModel
    {
        public int SlotAmount;

        public List<InventorySlotSaveModel> Slots = new List<InventorySlotSaveModel>();

        public InventorySaveModel()
        {
        }

        public InventorySaveModel(JSONObject jsonObj)
        {
            SlotAmount = MyJsonHelper.GetIntField(jsonObj, "SlotAmount", 0);
            // Without a "Slots" key the list stays empty, and BuildInventoryBase then replaces no
            // slots.
            if (jsonObj.HasField("Slots"))
            {
                foreach (var slot in jsonObj["Slots"].list)
                {
                    Slots.Add(new InventorySlotSaveModel(slot));
                }
            }
        }

        public Inventory BuildInventoryBase()
        {
            var inventory = new Inventory();
            inventory.Init(SlotAmount);
            // Saved slots are copied by index, so inventory.Slots must hold at least Slots.Count
            // entries after Init(SlotAmount). For example, with SlotAmount 6 and 4 saved slots,
            // entries 0 to 3 are replaced and 4 and 5 keep what Init put there.
            for (int i = 0; i < Slots.Count; i++)
            {
                inventory.Slots[i] = new InventorySlot(Slots[i], inventory);
            }

            return inventory;
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("SlotAmount", SlotAmount);
            var slotsJsonArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var slot in Slots)
            {
                slotsJsonArray.Add(slot.GetSerializedJson());
            }

            returnObjJson.AddField("Slots", slotsJsonArray);
            return returnObjJson;
        }
    }
}
