/*
 * Holds shared store constants (tags, category names and item IDs) and hides the object named
 * "Store Window" when this component is destroyed.
 */
using UnityEngine;

public class StoreSettings : MonoBehaviour
{
    public enum StoreCategory
    {
        Gold,
        Theme,
        Robot,
        Buff
    }

    public const string STORE_ITEMS_TAG = "StoreItems";
    public const string STORE_ITEMS_CAMERA_TAG = "StoreItemsCamera";

    public const string STORE_CATEGORY_GOLD_NAME = "Gold Item Selection";
    public const string STORE_CATEGORY_THEME_NAME = "Theme Item Selection";
    public const string STORE_CATEGORY_ROBOT_NAME = "Robot Item Selection";
    public const string STORE_CATEGORY_BUFF_NAME = "Buff Item Selection";

    /// <summary>
    /// This is a static array, so any code can change its seven entries at run time.
    /// </summary>
    public static string[] ItemIDs = new string[]
    {
        "pack_bombs_away",
        "pack_speed_up",
        "pack_slow_down",
        "pack_insti_grow",
        "pack_invulnerable_plants",
        "pack_fast_recharge",
        "pack_ultimate_weapon"
    };

    public const string DISPLAY_ITEM_INFORMATION = "DisplayItemInfomation";

    private void OnDestroy()
    {
        // GameObject.Find returns only active objects, so a window that is already hidden gives
        // null and is skipped.
        GameObject go = GameObject.Find("Store Window");
        if (go != null)
        {
            go.SetActive(false);
        }
    }

}
