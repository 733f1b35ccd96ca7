/*
 * One customer order: a list of item types, each with a completed flag, plus a lifetime that
 * counts down during play. Delivering an item marks every matching entry complete and shakes the
 * delivering player on the game panel. When all flags are set the order completes, and when time
 * runs out it fails. In both cases OrderManager scores the order and replaces it. The types and
 * completed lists are indexed together, so they must be the same length.
 */
using System.Collections.Generic;
using UnityEngine;

public class Order : MonoBehaviour {
    [System.Serializable]
    public class ItemOrder {
        public List<Item.ItemType> types;
        public List<bool> completed;
    }

    public ItemOrder itemOrder;
    public float lifetime;
    public int difficulty;
    public int gameIndex;

    void Update() {
        // The timer only runs in the Game state while game time remains. Once lifetime reaches
        // zero it is not decremented again, so FinishOrder fires once.
        if (GameManager.instance.gameDirector.gameState == GameDirector.GameState.Game && GameManager.instance.gameDirector.gameTime > 0 && lifetime > 0) {
            lifetime -= Time.deltaTime;
            if (lifetime <= 0)
                FinishOrder();
        }
    }

    public bool HasItemOrder(Item.ItemType item) {
        for(int i = 0; i < itemOrder.types.Count; i++) {
            if (item == itemOrder.types[i] && !itemOrder.completed[i]) {
                return true;
            }
        }

        return false;
    }

    public bool CheckOrders() {
        bool complete = true;

        for (int i = 0; i < itemOrder.types.Count; i++) {
            if (!itemOrder.completed[i]) complete = false;
        }

        return complete;
    }

    public void ProgressOrder(Item.ItemType item, int idPlayer) {
        for (int i = 0; i < itemOrder.types.Count; i++) {
            if (item == itemOrder.types[i]) {
                GameManager.instance.gameDirector.panelGame.ShakePlayer(idPlayer);
                itemOrder.completed[i] = true;
            }
        }
            

        if (CheckOrders())
            CompleteOrder();
    }

    public void CompleteOrder() {
        SoundManager.instance.PlayClip(SoundBank.instance.gameCompleted);
        GameManager.instance.orderManager.CompleteOrder(this);
    }

    public void FinishOrder() {
        SoundManager.instance.PlayClip(SoundBank.instance.failGame, false, 0.4f, 1);
        GameManager.instance.orderManager.FinishOrder(this);
    }
}
