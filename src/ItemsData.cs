/*
 * Asset listing item entries, each with an ID, a resource path, a sprite and a text ID, and
 * looking entries up by ID.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Items Data", menuName = "Items Data", order = 0)]
public class ItemsData : ScriptableObject
{
    public enum ItemIDs
    {
        Key = 0,
        SmallKey = 1,
        Battery = 2,
        Level = 3,
        Lighter = 4,
        Sweater = 5,
        Pliers = 6,
        Lockpick = 7,
        TestTube = 8,
        TestTubeFilled = 9,
        Plank = 10,
        Organ = 11,
        MedalPiece1 = 12,
        MedalPiece2 = 13,
        Medal = 14,
        MasterKey = 15,
        Beaker = 16,
        BeakerResin = 17,
        BeakerBlood = 18,
        BeakerBloodAndResin = 19,
        BeakerAdhesive = 20
    }

    [System.Serializable]
    public class ItemData
    {
        public ItemIDs ID;
        public string ResourcePath;
        public Sprite ItemSprite;
        public string GetItemTextID;
    }

    [SerializeField] private ItemData[] Items = null;

    /// <summary>
    /// Linear scan that returns the first entry with a matching ID. With duplicate IDs, the later
    /// entries are never reached, and an ID with no entry returns null.
    /// </summary>
    public ItemData GetItem(ItemIDs ID)
    {
        ItemData ReturnItem = null;

        for (int a = 0; a < this.Items.Length; a++)
        {
            if (this.Items[a].ID == ID)
            {
                ReturnItem = this.Items[a];
                break;
            }
        }

        return ReturnItem;
    }
}
