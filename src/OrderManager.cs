/*
 * Builds a stock of orders at game start and keeps four order zones supplied from it.
 * GenerateOrders copies the scene's zones, clones maxOrders inactive orders from baseOrder, then
 * fills zones 0 to 3. Update sends each occupied zone's time and completion flags to the game
 * panel every frame. When an order completes or expires, Order calls back here; the score changes,
 * the order object is destroyed and GetOrder draws a random replacement.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderManager : MonoBehaviour {
    [Header("SETTINGS")]
    public int maxOrders = 50;
    public float lifetimeBase = 20;

    public Order baseOrder;
    public List<Order> orders;
    [HideInInspector]
    public List<OrderZone> orderZones;

    private void Start()
    {
        // The first OrderManager registers itself with GameManager, and any later one destroys
        // itself.
        if(GameManager.instance.orderManager == null)
        {
            GameManager.instance.orderManager = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update() {
        for (int i = 0; i < orderZones.Count; i++)
        {
            if (orderZones[i].order)
            {
                GameManager.instance.gameDirector.panelGame.UpdateOrderTime(i, orderZones[i].order.lifetime, lifetimeBase * orderZones[i].order.difficulty);
                GameManager.instance.gameDirector.panelGame.UpdateOrderItems(i, orderZones[i].order.itemOrder.completed);
            }
        }
    }

    public void GenerateOrders() {

        orderZones = new List<OrderZone>();
        for(int i = 0; i < GameManager.instance.gameDirector.gameScene.orderZones.Count; i++)
        {
            orderZones.Add(GameManager.instance.gameDirector.gameScene.orderZones[i]);
        }

        GameManager.instance.gameDirector.panelGame.UpdatePoints("0");
        orders = new List<Order>();

        for(int i = 0; i < maxOrders; i++) {
            Order order = Instantiate(baseOrder, transform, false).GetComponent<Order>();

            // Integer Random.Range excludes its upper bound, so an order has 1 to 3 items and a
            // start index of 0 to 3. Each pass clears one flag in sequence, wrapping with % 4, and
            // adds lifetimeBase and one difficulty. For example, 3 items starting at index 2 clear
            // flags 2, 3 and 0, and add 60 to lifetime when lifetimeBase is 20. Flags that are not
            // cleared keep their value from baseOrder.
            int numOrder = Random.Range(1, 4);
            int rndItem = Random.Range(0, 4);

            for (int j = 0; j < numOrder; j++)
            {
                order.itemOrder.completed[rndItem % 4] = false;

                rndItem++;

                order.lifetime += lifetimeBase;
                order.difficulty++;
                order.gameIndex = Random.Range(0, GameManager.instance.gameInfo.gameNames.Count);

            }

            order.gameObject.SetActive(false);

            orders.Add(order);
        }

        GenerateActiveOrders();
    }

    private void GetOrder(int i)
    {
        // Removing the drawn order means it is never handed out twice; the list must still hold an
        // order.
        int rnd = Random.Range(0, orders.Count);

        orderZones[i].order = orders[rnd];

        orders.RemoveAt(rnd);

        orderZones[i].order.gameObject.SetActive(true);

        GameManager.instance.gameDirector.panelGame.UpdateOrderIcon(i, orderZones[i].order.gameIndex);
        GameManager.instance.gameDirector.panelGame.UpdateOrderName(i, orderZones[i].order.gameIndex);
    }

    private void GenerateActiveOrders() {
        // Assumes the scene has at least four order zones.
        for(int i = 0; i < 4; i++) {
            GetOrder(i);
        }
    }

    public void CompleteOrder(Order order) {
        for(int i = 0; i < orderZones.Count; i++) {
            if(order == orderZones[i].order) {
                // Order difficulty 1 to 3 selects scores entries 0 to 2. For example, a base of
                // 100, 30 s left and game difficulty 1 give 100 + 0.3 + 100, which rounds to 200.
                float points = GameManager.instance.gameDirector.scores[order.difficulty - 1];
                points += (order.lifetime / GameManager.instance.gameDirector.scores[order.difficulty - 1]);
                points += (int)GameManager.instance.gameDirector.difficulty * GameManager.instance.gameDirector.scores[order.difficulty - 1];
                GameManager.instance.gameDirector.UpdateScore(Mathf.RoundToInt(points));

                Destroy(orderZones[i].order.gameObject);
                GetOrder(i);

                return;
            }
        }
    }

    public void FinishOrder(Order order)
    {
        for (int i = 0; i < orderZones.Count; i++)
        {
            if (order == orderZones[i].order)
            {
                // For example, a base of 100 at game difficulty 2 costs 20 + 100 = 120 points.
                float points = GameManager.instance.gameDirector.scores[order.difficulty - 1] * 0.2f;
                points += (int)GameManager.instance.gameDirector.difficulty * GameManager.instance.gameDirector.scores[order.difficulty - 1] * 0.5f;
                GameManager.instance.gameDirector.UpdateScore(Mathf.RoundToInt(-points));


                Destroy(orderZones[i].order.gameObject);
                GetOrder(i);

                return;
            }
        }
    }
}
