/*
 * A work item that players carry, throw, drop and process in zones. Take parents it to a holder
 * and disables its collider. ReleaseOnFloor, and the end of an uncaught throw, add it to the
 * scene's floor list. Zone.PutItem calls SetInZone, after which ProgressItem fills its bar until
 * the item moves on a stage. Release and ReleaseTo take it off the item line, shrink it over one
 * second with DOTween and destroy it. Trigger contacts decide the rest: the dead-line zone
 * releases it, a player other than the thrower catches it mid-flight, and a border ends a throw by
 * releasing it.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class Item : MonoBehaviour
{
    public bool onFloor;
    public enum ItemType
    {
        CONCEPTS,
        FINAL_ART,
        PROGRAMMING,
        BUGS,
        DESIGN,
        MUSIC
    }
    public ItemType itemType;
    public enum State
    {
        RAW,
        COOCKED
    }
    public State itemState;
    public float progressLength;

    private float progress;
    private bool isThrowing;
    private Tweener twThrow;
    private PlayerManager playerThrower;

    string skinName;
    int idSkinState;

    public ItemAnimator itemAnimator;
    public BoxCollider boxCollider;
    public GameObject progressBar;
    public SpriteRenderer spriteProgress;
    public SkeletonMecanim spine;

    /// <summary>
    /// The skin name is the base name with the stage number appended. Progress, the bar scale and
    /// the throw flag are all reset, and ProgressItem calls this again to show the next stage.
    /// </summary>
    public void Setup(string skin, int idSkinState)
    {
        skinName = skin;
        spine.skeleton.SetSkin(skin+idSkinState);

        progressBar.SetActive(false);
        // An x scale of zero draws an empty bar, which ProgressItem then grows.
        spriteProgress.transform.localScale = new Vector3(0, 1, 0);
        progress = 0;
        isThrowing = false;
    }

    public void SetInZone()
    {
        progressBar.SetActive(true);
        boxCollider.enabled = false;
    }

    public void Take(Transform geo)
    {
        boxCollider.enabled = false;
        onFloor = false;
        this.transform.parent = geo;
        this.transform.localPosition = Vector3.zero;
        this.transform.localEulerAngles = Vector3.zero;
        this.transform.localScale = Vector3.one;
    }

    public void ReleaseOnFloor(Vector3 pos)
    {
        boxCollider.enabled = true;
        onFloor = true;
        this.transform.parent = GameManager.instance.gameDirector.gameScene.geoItems;
        this.transform.localScale = Vector3.one;
        this.transform.position = pos;
        GameManager.instance.gameDirector.gameScene.listItemsOnFloor.Add(this);
    }

    public void ReleaseOnItemLine()
    {
        boxCollider.enabled = true;
    }

    public void ProgressItem(float delta, ParticleSystem completeFX)
    {
        if (itemState == State.RAW)
        {
            progress += delta;
            // progressLength sets the bar's full width; for example, with progressLength 2 and
            // progress 0.5 the x scale is 1.
            spriteProgress.transform.localScale = new Vector3(progress * progressLength, 1, 0);
            if (progress >= 1)
            {
                SoundManager.instance.PlayClip(SoundBank.instance.itemCompleted);
                // A finished stage moves the item from RAW to COOCKED, and Setup shows the next
                // skin and resets progress. Concepts and programming items then change type and
                // return to RAW for a second stage. Other types stay COOCKED, and Zone only
                // processes RAW items.
                itemState++;
                idSkinState++;
                Setup(skinName, idSkinState);
                if (itemType == ItemType.CONCEPTS)
                {
                    itemType = ItemType.FINAL_ART;
                    itemState = State.RAW;
                }
                else if (itemType == ItemType.PROGRAMMING)
                {
                    itemType = ItemType.BUGS;
                    itemState = State.RAW;
                }

                if (completeFX != null)
                    completeFX.Play();
            }
        }
    }

    public void Release()
    {
        boxCollider.enabled = false;
        GameManager.instance.gameDirector.gameScene.itemLineManager.RemoveItem(this);
        // The sink and shrink tweens both last one second, and the object is destroyed when the
        // scale tween completes.
        transform.DOLocalMoveY(transform.localPosition.y - 5, 1);
        transform.DOScale(0, 1).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public void ReleaseTo(Transform toTransform)
    {
        boxCollider.enabled = false;
        transform.parent = toTransform;
        GameManager.instance.gameDirector.gameScene.itemLineManager.RemoveItem(this);
        transform.DOMove(toTransform.position, 1);
        transform.DOScale(0, 1).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    public void Throw(PlayerManager.Direction direction, PlayerManager playerThrower)
    {
        this.playerThrower = playerThrower;
        // The item is reparented to the scene so the throw moves in scene space. It travels 10
        // units left or right over 0.7 s, and if nothing catches it, it lands on the floor.
        transform.parent = GameManager.instance.gameDirector.gameScene.transform;
        transform.localScale = Vector3.one;
        boxCollider.enabled = true;
        isThrowing = true;
        float multi = 10;
        if (direction == PlayerManager.Direction.Left)
            multi *= -1;
        // The tween is stored so that a catch can kill it and stop the flight.
        twThrow = transform.DOLocalMoveX(transform.localPosition.x + multi, 0.7f).OnComplete(() =>
        {
            isThrowing = false;
            onFloor = true;
            GameManager.instance.gameDirector.gameScene.listItemsOnFloor.Add(this);
        });
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DeadLineZone"))
        {
            Release();
        }
        else if (other.CompareTag("Player"))
        {
            if (isThrowing)
            {
                PlayerManager player = other.GetComponent<PlayerManager>();
                // A flying item is caught only by a player other than the thrower who is Normal;
                // killing the tween stops the flight.
                if (playerThrower != player && player.statePlayer == PlayerManager.StatePlayer.Normal)
                {
                    Debug.Log("THROW IMPACT");
                    twThrow.Kill();
                    player.TakeItem(this);
                    isThrowing = false;
                }
            }
        }

        else if (other.CompareTag("Border"))
        {
            // A border only matters while the item is flying; the item is then removed rather than
            // stopped at the border.
            if (isThrowing)
            {
                Release();
            }
        }
    }
}
