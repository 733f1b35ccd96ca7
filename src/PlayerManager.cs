/*
 * Drives one player. Update reads Rewired input for the id given to Setup, moves the character by
 * translation, and routes input: Action1 release to take, drop or deliver; Action2 press to throw;
 * Action1 hold to zone progress. Trigger callbacks keep overItem, overZone, overOrderZone and
 * isOnItemLine current and show buttonAction when an action is available. OnTriggerStay reruns the
 * enter logic, so availability updates while standing still. statePlayer gates everything: only
 * Normal and WithItem can move, and Stun, set through SetStun, blocks moving and acting. Setup
 * must run before the first Update, since it obtains the Rewired player.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Rewired;

public class PlayerManager : MonoBehaviour
{
    public enum MoveType
    {
        Translate = 0,
        Force = 1
    }

    public enum StatePlayer
    {
        Normal = 0,
        WithItem = 1,
        Doing = 2,
        Stun = 3,
        Finish = 4
    }

    /// <summary>
    /// Right is shown with a 180-degree yaw and Left with none; Throw receives this value.
    /// </summary>
    public enum Direction
    {
        Left = 0,
        Right = 1
    }

    [Header("ELEMENTS")]
    public Rigidbody body;
    public PlayerAnimator playerAnimator;
    public GameObject buttonAction;
    public Transform geoRayItemLine;

    [Header("PARAMETERS")]
    public int playerId;
    public int idPlayerSelected;
    public StatePlayer statePlayer;
    StatePlayer oldStatePlayer;
    public Direction direction;
    public float speedMove;
    SpinePlayer spinePlayer;
    
    Player player;
    Vector3 currentDir;
    Vector3 lastDir;
    /// <summary>
    /// Seconds Action1 has been held. A release after more than 1 second skips DoAction, so a long
    /// hold used to progress a zone does not also take its item.
    /// </summary>
    float timeHold;

    [Header("GAMEPLAY")]
    public Item itemTaked;
    public Item overItem;
    public Zone overZone;
    public OrderZone overOrderZone;
    public bool isOnItemLine;

    void Update()
    {
        Vector2 move = Vector2.zero;
        move.x = player.GetAxis("Move Horizontal");
        move.y = player.GetAxis("Move Vertical");

        bool up_action1 = player.GetButtonUp("Action1");
        bool down_action2 = player.GetButtonDown("Action2");
        // GetButton is true on every frame the button is down, unlike the edge-triggered up and
        // down reads above.
        bool down_action1 = player.GetButton("Action1");

        MoveDirection(move);

        if(up_action1)
        {
            // Releasing after 0.6 seconds of holding acts; after 1.2 seconds it does not. Either
            // way the timer restarts from 0.
            if(timeHold <= 1)
            {
                DoAction();
            }
            timeHold = 0;
        }
        if(down_action2)
        {
            DoAction2();
        }

        if(down_action1)
        {
            DoActionHold();
            timeHold += Time.deltaTime;
            //Timer
        }
    }

    /// <summary>
    /// Spawns the chosen character's spine prefab under this object and gives its animator to
    /// playerAnimator. Binds Rewired player numPlayer, so each instance reads its own controller.
    /// Player 0 faces right and any other player faces left.
    /// </summary>
    public void Setup(int numPlayer, int idPlayerSelected)
    {
        playerId = numPlayer;
        this.idPlayerSelected = idPlayerSelected;
        spinePlayer = Instantiate(GameManager.instance.gameDirector.listSpinesPrefabs[idPlayerSelected], transform, false);
        spinePlayer.transform.localPosition = Vector3.zero;
        playerAnimator.animator = spinePlayer.animator;
        player = ReInput.players.GetPlayer(playerId);
        direction = Direction.Left;
        playerAnimator.Reset();
        statePlayer = StatePlayer.Normal;
        
        if(playerId == 0)
        {
            direction = Direction.Right;
            transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            direction = Direction.Left;
            transform.localEulerAngles = Vector3.zero;
        }
        buttonAction.SetActive(false);
    }

    /// <summary>
    /// Moves the player to WithItem, attaches the item to the spine's geoItem and removes it from
    /// the floor list. That way SetStuns no longer releases it; SetStun handles held items instead.
    /// </summary>
    public void TakeItem(Item item)
    {
        SoundManager.instance.PlayClip(SoundBank.instance.takeItem);
        statePlayer = StatePlayer.WithItem;
        playerAnimator.WithItem(true);
        buttonAction.SetActive(false);
        itemTaked = item;
        itemTaked.Take(spinePlayer.geoItem);
        GameManager.instance.gameDirector.gameScene.listItemsOnFloor.Remove(item);
        // The taken item's collider is switched off, so no trigger exit tells another player who
        // stood over it that it is gone.
        foreach (PlayerManager playerManager in GameManager.instance.gameDirector.gameScene.listPlayers)
        {
            if (playerManager.overItem == item)
            {
                playerManager.overItem = null;
                playerManager.buttonAction.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A stunned carrier drops its item at its current position before entering Stun. Unstunning
    /// always returns to Normal, whether or not an item was held. withMove tweens to pos over 2
    /// seconds.
    /// </summary>
    public void SetStun(bool doStun, bool withMove, Vector3 pos)
    {
        playerAnimator.DoStun(doStun);
        if(doStun)
        {
            if(statePlayer == StatePlayer.WithItem)
            {
                playerAnimator.WithItem(false);
                itemTaked.ReleaseOnFloor(transform.position);
                itemTaked.Release();
                itemTaked =  null;
            }
            statePlayer = StatePlayer.Stun;
        }
        else
        {
            statePlayer = StatePlayer.Normal;
        }

        if (withMove)
        {
            transform.DOLocalMove(pos, 2);
        }
    }

    /// <summary>
    /// Runs every frame Action1 is down; only an empty-handed player over a HOLD zone that holds an
    /// item advances it.
    /// </summary>
    void DoActionHold()
    {
        if (statePlayer == StatePlayer.Normal && overZone != null && overZone.itemMode == Zone.ItemMode.HOLD && overZone.item != null)
        {
            overZone.ProgressItem();
        }
    }

    /// <summary>
    /// Throwing needs a held item; it receives the facing direction and this player, then the
    /// reference is dropped.
    /// </summary>
    void DoAction2()
    {
        if (statePlayer == StatePlayer.WithItem)
        {
            statePlayer = StatePlayer.Normal;
            playerAnimator.DoThrow();
            itemTaked.Throw(direction, this);
            SoundManager.instance.PlayClip(SoundBank.instance.throwItem);
            itemTaked = null;
        }
    }

    /// <summary>
    /// The first matching branch wins. An item on the floor or belt is taken before a zone's item.
    /// A carrier drops on the floor only when outside every zone and off the belt; the belt takes
    /// precedence over zones, and zones over order zones.
    /// </summary>
    void DoAction()
    {
        //Verifica se pode pegar algum item
        if (statePlayer == StatePlayer.Normal && overItem != null)
        {
            TakeItem(overItem);
            // itemTaked is set by TakeItem just above, so removal from the belt must come after
            // it.
            GameManager.instance.gameDirector.gameScene.itemLineManager.RemoveItem(itemTaked);
            overItem = null;
        }
        //Verifica se pode limpar algum item
        else if (statePlayer == StatePlayer.Normal && overZone != null)
        {
            if (overZone.item != null)
            {
                TakeItem(overZone.item);
                overZone.ReleaseItem();
            }
        }
        //Verifica se pode largar algum item
        else if (statePlayer == StatePlayer.WithItem)
        {
            //Se n tiver em uma zona
            if (overZone == null && overOrderZone == null && !isOnItemLine)
            {
                statePlayer = StatePlayer.Normal;
                playerAnimator.WithItem(false);
                SoundManager.instance.PlayClip(SoundBank.instance.dropItem);
                itemTaked.ReleaseOnFloor(transform.position);
            }
            else if(isOnItemLine)
            {
                // The item is reparented to the belt's geoItem at the player's x and the belt's y,
                // with rotation and scale reset, before the belt registers it.
                itemTaked.transform.parent = GameManager.instance.gameDirector.gameScene.itemLineManager.geoItem;
                itemTaked.transform.position = new Vector3(transform.position.x, GameManager.instance.gameDirector.gameScene.itemLineManager.geoItem.position.y, 0);
                itemTaked.transform.localEulerAngles = Vector3.zero;
                itemTaked.transform.localScale = Vector3.one;
                GameManager.instance.gameDirector.gameScene.itemLineManager.PutItem(itemTaked);
                itemTaked.ReleaseOnItemLine();
                statePlayer = StatePlayer.Normal;
                playerAnimator.WithItem(false);
                SoundManager.instance.PlayClip(SoundBank.instance.dropItem);
            }
            //Se estiver em uma zona with null item
            else if (overZone != null && overZone.itemType == itemTaked.itemType && itemTaked.itemState == Item.State.RAW && overZone.item == null)
            {
                // A zone accepts only a RAW item of its own type, and only while empty.
                playerAnimator.WithItem(false);
                overZone.PutItem(itemTaked);
                SoundManager.instance.PlayClip(SoundBank.instance.putItem, false, 1, 1.3f);
                itemTaked = null;
                statePlayer = StatePlayer.Normal;
            }
            //Se estiver no portal com algum item daquele portal e com o item estado cozido
            else if (overOrderZone != null && overOrderZone.order.HasItemOrder(itemTaked.itemType) && itemTaked.itemState == Item.State.COOCKED)
            {
                playerAnimator.WithItem(false);
                // Delivery reports the item type and this playerId to the order zone before the
                // item is handed to its transform.
                overOrderZone.ReceiveItem(itemTaked.itemType, playerId);
                itemTaked.ReleaseTo(overOrderZone.transform);
                SoundManager.instance.PlayClip(SoundBank.instance.putItemPortal);
                itemTaked = null;
                statePlayer = StatePlayer.Normal;
                buttonAction.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Translates localPosition by input times speedMove per frame, ignoring z. For example,
    /// speedMove 0.05 at full right input moves 0.05 units a frame and turns the player to face
    /// right. Zero horizontal input keeps the last facing, and the walk animation plays only above
    /// magnitude 0.005.
    /// </summary>
    void MoveDirection(Vector3 dir)
    {
        if (statePlayer == StatePlayer.Normal || statePlayer == StatePlayer.WithItem)
        {
            lastDir = dir * speedMove;
            transform.localPosition += new Vector3(lastDir.x, lastDir.y, 0);
            playerAnimator.DoWalk(lastDir.magnitude > 0.005f);

            if (lastDir.x > 0)
            {
                direction = Direction.Right;
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else if (lastDir.x < 0)
            {
                direction = Direction.Left;
                transform.localEulerAngles = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Also called on every physics step from OnTriggerStay, so each branch has to give the same
    /// result when repeated.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Item"))
        {
            Item item = other.GetComponent<Item>();
            // While Normal, only the first floor item touched is kept; a carrier ignores items.
            if(item.onFloor && overItem == null && statePlayer == StatePlayer.Normal)
            {
                overItem = item;
                buttonAction.SetActive(true);
            }
        }
        else if(other.CompareTag("ItemLine"))
        {
            isOnItemLine = true;
            if(statePlayer == StatePlayer.Normal)
            {
                // The mask limits the downward ray from geoRayItemLine to layer 8. A hit makes the
                // belt item under the player the target; a miss clears it.
                int mask = 1 << 8;
                RaycastHit hit;
                if(Physics.Raycast(geoRayItemLine.position, Vector3.down, out hit, Mathf.Infinity, mask))
                {
                    overItem = hit.collider.GetComponent<Item>();
                    buttonAction.SetActive(true);
                }
                else
                {
                    buttonAction.SetActive(false);
                    overItem = null;
                }
            }
        }
        else if(other.CompareTag("Zone"))
        {
            Zone item = other.GetComponent<Zone>();
            // The first zone becomes overZone regardless of use. A second overlapping zone
            // replaces it only when usable right now, so a usable zone is preferred.
            if (overZone == null)
            {
                overZone = item;
                // The button shows for a carrier bringing a RAW item of the zone's type to an
                // empty zone, or for an empty-handed player at a zone holding an item; && binds
                // tighter than ||.
                if (item.item == null && statePlayer == StatePlayer.WithItem && itemTaked.itemType == item.itemType && itemTaked.itemState == Item.State.RAW
                    || statePlayer == StatePlayer.Normal  && item.item != null)
                {
                    buttonAction.SetActive(true);
                }
            }
            else
            {
                if (item.item == null && statePlayer == StatePlayer.WithItem && itemTaked.itemType == item.itemType && itemTaked.itemState == Item.State.RAW
                    || statePlayer == StatePlayer.Normal && item.item != null)
                {
                    overZone = item;
                    buttonAction.SetActive(true);
                }
            }
        }
        else if(other.CompareTag("OrderZone"))
        {
            OrderZone order = other.GetComponent<OrderZone>();
            // Same preference rule as zones: the button shows only for a COOCKED item whose type
            // the zone's order lists.
            if (overOrderZone == null)
            {
                overOrderZone = order;
                if (statePlayer == StatePlayer.WithItem && order.order.HasItemOrder(itemTaked.itemType) && itemTaked.itemState == Item.State.COOCKED)
                {
                    buttonAction.SetActive(true);
                }
            }
            else
            {
                if (statePlayer == StatePlayer.WithItem && order.order.HasItemOrder(itemTaked.itemType) && itemTaked.itemState == Item.State.COOCKED)
                {
                    overOrderZone = order;
                    buttonAction.SetActive(true);
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Item"))
        {
            Item item = other.GetComponent<Item>();
            if(item.onFloor && overItem == item)
            {
                overItem = null;
                buttonAction.SetActive(false);
            }
        }
        else if(other.CompareTag("Zone"))
        {
            Zone item = other.GetComponent<Zone>();
            // Leaving any zone clears overZone even if another overlapping zone is still touched;
            // the next OnTriggerStay re-entry sets it again.
            if(overZone != null)
            {
                overZone = null;
                buttonAction.SetActive(false);
            }
        }
        else if(other.CompareTag("OrderZone"))
        {
            if (overOrderZone != null)
            {
                overOrderZone = null;
                buttonAction.SetActive(false);
            }
        }
        else if (other.CompareTag("ItemLine"))
        {
            // Leaving the belt also clears overItem, even one that came from a floor item.
            isOnItemLine = false;
            overItem = null;
            buttonAction.SetActive(false);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Rerunning the enter logic lets availability follow state changes, such as picking up an
        // item while already standing in a zone.
        OnTriggerEnter(other);
    }
}
