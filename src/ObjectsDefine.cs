/*
 * Tags a game object with an item category, PROP by default.
 */
using UnityEngine;

public enum ItemType
{
    GOODS, PROP, EQUIP
}

public class ItemTag : MonoBehaviour
{ 
    public ItemType itemType = ItemType.PROP;
}
