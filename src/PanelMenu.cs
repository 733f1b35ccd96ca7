/*
 * Runs the character-select menu. Characters wander between preset positions, each on its own
 * coroutine and tween loop. Each of the two Rewired players claims one of four characters with a
 * face button, which also hides that character's button. Once both have chosen, a fade starts the
 * game through the game director with those ids. A back button on either pad quits instead.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using UnityEngine;

public class PanelMenu : MonoBehaviour
{
    public List<Transform> listPositions;
    public List<GameObject> listButtons;
    public List<Animator> listPlayers;
    public Vector2 rangeDelay;
    public Vector2 rangeTimeMove;

    private Player playerInput1;
    private Player playerInput2;

    private bool enterGame;

    private int idP1 = -1;
    private int idP2 = -1;

    private void Start()
    {
        playerInput1 = ReInput.players.GetPlayer(0);
        playerInput2 = ReInput.players.GetPlayer(1);

        List<int> isTaken = new List<int>();
        foreach (Animator player in listPlayers)
        {
            // The int overload of Random.Range excludes its upper bound, so only indices 0 to
            // Count-2 are drawn. There must be more such indices than characters, or this retry
            // loop never ends.
            int idRandom = Random.Range(0, listPositions.Count - 1);
            while (isTaken.Contains(idRandom))
            {
                idRandom = Random.Range(0, listPositions.Count - 1);
            }
            isTaken.Add(idRandom);

            player.transform.localPosition = listPositions[idRandom].localPosition;

            StartCoroutine(MovePosition(player, idRandom));
        }
    }

    /// <summary>
    /// Waits a random delay, walks the character to a different position, then goes idle and
    /// schedules the next move. This keeps going for as long as the panel stays active.
    /// </summary>
    private IEnumerator MovePosition(Animator player, int idOld)
    {
        yield return new WaitForSeconds(Random.Range(rangeDelay.x, rangeDelay.y));
        
        int idNext = Random.Range(0, listPositions.Count - 1);
        // Needs at least two drawable indices, meaning Count of 3 or more, or no index other than
        // idOld can ever be found.
        while (idNext == idOld)
        {
            idNext = Random.Range(0, listPositions.Count - 1);
        }

        // Turns the model 180 degrees on Y when the target is to the right or level, and resets
        // the rotation when it is to the left.
        if (listPositions[idNext].localPosition.x >= player.transform.localPosition.x)
        {
            player.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else{
            player.transform.localEulerAngles = Vector3.zero;
        }
        player.SetTrigger("doWalk");

        player.transform.DOLocalMove(listPositions[idNext].localPosition , Random.Range(rangeTimeMove.x, rangeTimeMove.y)).OnComplete(()=>
        {
            player.SetTrigger("doIdle");
            // Stops the wander loop once the menu has been hidden, because coroutines cannot start
            // on an inactive object.
            if (gameObject.activeSelf)
            {
                StartCoroutine(MovePosition(player, idNext));
            }
        });
    }

    private void Update() {
        if (!enterGame)
        {
            bool pActionLeft1 = playerInput1.GetButtonDown("Action1");
            bool pActionDown1 = playerInput1.GetButtonDown("Action2");
            bool pActionRight1 = playerInput1.GetButtonDown("Action3");
            bool pActionUp1 = playerInput1.GetButtonDown("Action4");
            bool pActionBack1 = playerInput1.GetButtonDown("Action5");

            bool pActionLeft2 = playerInput2.GetButtonDown("Action1");
            bool pActionDown2 = playerInput2.GetButtonDown("Action2");
            bool pActionRight2 = playerInput2.GetButtonDown("Action3");
            bool pActionUp2 = playerInput2.GetButtonDown("Action4");
            bool pActionBack2 = playerInput2.GetButtonDown("Action5");

            // Returning here skips character selection for this frame, so the quit fade is not
            // mixed with a start fade.
            if (pActionBack1 || pActionBack2)
            {
                GameManager.instance.menuDirector.DoFade(0.5f, 0, 0.5f, Color.black, ()=>
                {
                    Application.Quit();
                });   
                return;
            }
        
            // The else-if chain lets a player claim at most one character per frame. Hiding the
            // button marks that character as taken, and player 1 is checked first, so player 1
            // wins if both press the same button in the same frame.
            if (idP1 == -1 && pActionLeft1 && listButtons[0].activeSelf)
            {
                listButtons[0].SetActive(false);
                idP1 = 0;
            }
            else if (idP1 == -1 && pActionDown1 && listButtons[1].activeSelf)
            {
                listButtons[1].SetActive(false);
                idP1 = 1;
            }
            else if (idP1 == -1 && pActionRight1 && listButtons[2].activeSelf)
            {
                listButtons[2].SetActive(false);
                idP1 = 2;
            }
            else if (idP1 == -1 && pActionUp1 && listButtons[3].activeSelf)
            {
                listButtons[3].SetActive(false);
                idP1 = 3;
            }

            if (idP2 == -1 && pActionLeft2 && listButtons[0].activeSelf)
            {
                listButtons[0].SetActive(false);
                idP2 = 0;
            }
            else if (idP2 == -1 && pActionDown2 && listButtons[1].activeSelf)
            {
                listButtons[1].SetActive(false);
                idP2 = 1;
            }
            else if (idP2 == -1 && pActionRight2 && listButtons[2].activeSelf)
            {
                listButtons[2].SetActive(false);
                idP2 = 2;
            }
            else if (idP2 == -1 && pActionUp2 && listButtons[3].activeSelf)
            {
                listButtons[3].SetActive(false);
                idP2 = 3;
            }   

            // enterGame is set before the fade so StartGame is requested only once, even though
            // the fade takes time to reach its callback.
            if (!enterGame && idP1 >= 0 && idP2 >= 0)
            {
                enterGame = true;
                GameManager.instance.menuDirector.DoFade(0.5f, 0, 0.5f, Color.black, ()=>
                {
                    GameManager.instance.gameDirector.StartGame(2, idP1, idP2);
                    gameObject.SetActive(false);
                });
            }
        }
    }
}
