/*
 * Passes each delivered item type and player id to the zone's current order.
 */
using UnityEngine;

public class OrderZone : MonoBehaviour {
    public Order order;

    public void ReceiveItem(Item.ItemType item, int idPlayer)
    {
        order.ProgressOrder(item, idPlayer);
    }
}
