/*
 * Runs one timed match. StartGame sets gameTime to maxGameTime and the state to Game. Update then
 * counts gameTime down each frame, shows the end-turn alert in the last ten seconds and calls
 * FinishGame when it reaches zero. Elapsed time (maxGameTime minus gameTime) is checked against
 * listTimeDifficulty to step difficulty from PhaseEasy through PhaseMedium to PhaseHard, launching
 * BeginEarthQuake and then BeginLastPhase. Both coroutines switch to Prelude, which freezes the
 * countdown, and only restore Game in the fade's completion callback. UpdateScore builds the score
 * that FinishGame shows and saves as a record.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class GameDirector : MonoBehaviour
{
    public enum GameState
    {
        NoGame =0,
        Game = 1,
        Prelude = 2,
        GameOver = 3
    }
    /// <summary>
    /// Values start at 1, so (int)difficulty - 1 indexes listTimeDifficulty: PhaseEasy reads entry
    /// 0, PhaseMedium entry 1, and PhaseHard reads none.
    /// </summary>
    public enum Difficulty
    {
        PhaseEasy = 1,
        PhaseMedium = 2,
        PhaseHard = 3,
    }

    public GameScene gameScene;
    public List<SpinePlayer> listSpinesPrefabs;
    public GameState gameState;
    /// <summary>
    /// Elapsed-seconds thresholds for leaving PhaseEasy and PhaseMedium. With maxGameTime 120 and
    /// entries 40 and 80, the earthquake starts at gameTime 80 and the last phase at gameTime 40.
    /// </summary>
    public List<int> listTimeDifficulty;
    [HideInInspector] public float gameTime;
    public float maxGameTime = 120;
    public Difficulty difficulty;
    public int score;
    public List<int> scores;
    public PanelGame panelGame;

    private void Start()
    {
        // Other scripts reach this director through GameManager.instance, which GameManager sets
        // in Awake before any Start runs.
        GameManager.instance.gameDirector = this;
    }

    private void Update()
    {
        //Game Time
        if(gameState == GameState.Game)
        {
            // Once gameTime is at or below zero nothing here runs, so FinishGame fires only on the
            // frame the countdown crosses zero.
            if(gameTime > 0)
            {
                gameTime -= Time.deltaTime;
                panelGame.UpdateGameTime(gameTime);

                //Fast end game
                if (gameTime <= 10)
                {
                    GameManager.instance.gameDirector.panelGame.endTurnAlert.gameObject.SetActive(true);
                }
                
                //End Game
                if (gameTime <= 0)
                {
                    GameManager.instance.gameDirector.panelGame.endTurnAlert.gameObject.SetActive(false);
                    FinishGame();
                }
                else if(difficulty != Difficulty.PhaseHard && (maxGameTime - gameTime) >= listTimeDifficulty[(int)difficulty - 1])
                {
                    if(difficulty == Difficulty.PhaseEasy)
                    {
                        StartCoroutine(BeginEarthQuake());
                        // Incrementing in the same frame makes the next frame's check read the
                        // next threshold, so each coroutine starts once.
                        difficulty++;
                    }
                    else
                    {
                        StartCoroutine(BeginLastPhase());
                        difficulty++;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Players are stunned and tweened back to spawn, dropping held items. After one second both
    /// stun voices play, and zones, fields, limits and players spread 2 units outward over five
    /// seconds under a camera shake. Then limitMid is enabled and a white fade swaps the scenery.
    /// It reads listPlayers[0] and [1], so two players are required.
    /// </summary>
    IEnumerator BeginEarthQuake()
    {
        SoundManager.instance.SetVolume(SoundBank.instance.musicA, 0.6f, 2);
        SoundManager.instance.PlayClip(SoundBank.instance.earthQuake);
        gameState = GameState.Prelude;
        gameScene.SetStuns(true, true);
        gameScene.itemLineManager.deadZoneHard.SetActive(true);

        SoundManager.instance.PlayClip(SoundBank.instance.tembleque, false, 0.5f);
        yield return new WaitForSeconds(1f);
        SoundManager.instance.PlayClip(SoundBank.instance.voicesStun[GameManager.instance.gameDirector.gameScene.listPlayers[0].idPlayerSelected], false, 0.6f);
        SoundManager.instance.PlayClip(SoundBank.instance.voicesStun[GameManager.instance.gameDirector.gameScene.listPlayers[1].idPlayerSelected], false, 0.6f);
        gameScene.itemLineManager.CutArrow();
        GameManager.instance.gameDirector.panelGame.EarthQuake();
        // The zones go to fixed local x values of -2 and 2, while fields, limits and players move
        // 2 units from where they stand.
        gameScene.zoneLeft.transform.DOLocalMoveX(-2, 5);
        gameScene.fieldLeft.transform.DOLocalMoveX(gameScene.fieldLeft.transform.localPosition.x - 2, 5);
        gameScene.zoneRight.transform.DOLocalMoveX(2, 5);
        gameScene.fieldRight.transform.DOLocalMoveX(gameScene.fieldRight.transform.localPosition.x + 2, 5);
        gameScene.limitLeft.transform.DOLocalMoveX(gameScene.limitLeft.transform.localPosition.x - 2, 5);
        gameScene.limitRight.transform.DOLocalMoveX(gameScene.limitRight.transform.localPosition.x + 2, 5);
        gameScene.listPlayers[0].transform.DOLocalMoveX(gameScene.listPlayers[0].transform.localPosition.x - 2, 5);
        gameScene.listPlayers[1].transform.DOLocalMoveX(gameScene.listPlayers[1].transform.localPosition.x + 2, 5);
        // DOTween shake lasting 5 seconds with strength 1, vibrato 10, randomness 90 and fade-out,
        // the same length as the 5-second spread.
        Camera.main.DOShakePosition(5, 1, 10, 90, true).SetEase(Ease.InOutSine);
        
        yield return new WaitForSeconds(5f);

        gameScene.limitMid.SetActive(true);
        SoundManager.instance.PlayClip(SoundBank.instance.wooshSweep, false, 0.6f, 0.6f);
        SoundManager.instance.StopClip(SoundBank.instance.ambientA);
        SoundManager.instance.PlayClip(SoundBank.instance.ambientB);
        // The first callback runs while the screen is covered, hiding the scenery change. The
        // second resumes play by restarting the generator, unstunning in place and returning to
        // Game, which restarts the countdown.
        GameManager.instance.menuDirector.DoFade(2, 0, 0.5f, Color.white, () => {
            
            SoundManager.instance.PlayClip(SoundBank.instance.wooshSreverse, false, 1, 0.6f);
            gameScene.firstPlane1.SetActive(false);
            gameScene.firstPlane2.SetActive(true);
            gameScene.zoneOut.SetActive(false);
            gameScene.spineAttraction.SetActive(true);
        }, () => {
            //Action On Finish
            gameScene.itemLineManager.StartGenerator();
            gameScene.SetStuns(false, false);
            gameState = GameState.Game;
        });
        // Volume is restored right after the fade is requested, not inside its callbacks.
        SoundManager.instance.SetVolume(SoundBank.instance.musicA, 1, 1);
    }
    /// <summary>
    /// Like the earthquake, except players are stunned in place and the shake lasts two seconds.
    /// The fade swaps spineAttraction for spineMaelstorm before play resumes the same way.
    /// </summary>
    IEnumerator BeginLastPhase()
    {
        gameState = GameState.Prelude;
        gameScene.SetStuns(true, false);
        SoundManager.instance.PlayClip(SoundBank.instance.tembleque, false, 0.5f);
        Camera.main.DOShakePosition(2, 1, 10, 90, true).SetEase(Ease.InOutSine);
        SoundManager.instance.PlayClip(SoundBank.instance.earthQuake2);
        SoundManager.instance.PlayClip(SoundBank.instance.voicesStun[GameManager.instance.gameDirector.gameScene.listPlayers[0].idPlayerSelected], false, 0.6f);
        SoundManager.instance.PlayClip(SoundBank.instance.voicesStun[GameManager.instance.gameDirector.gameScene.listPlayers[1].idPlayerSelected], false, 0.6f);
        yield return new WaitForSeconds(1f);
        SoundManager.instance.PlayClip(SoundBank.instance.wooshSreverse, false, 0.6f, 0.6f);
        GameManager.instance.menuDirector.DoFade(2, 0, 0.5f, Color.white, () => {
            SoundManager.instance.PlayClip(SoundBank.instance.brokenGlass, false, 1, 0.6f);
            gameScene.spineAttraction.SetActive(false);
            gameScene.spineMaelstorm.SetActive(true);
        }, () => {
            //Action On Finish
            gameScene.itemLineManager.StartGenerator();
            gameScene.SetStuns(false, false);
            gameState = GameState.Game;

        });
        yield return new WaitForSeconds(2);
        SoundManager.instance.PlayClip(SoundBank.instance.explosion, false, 1.0f, 0.8f);
    }

    /// <summary>
    /// Music swaps from musicB to musicA and ambientA loops. The clock is reset and running before
    /// gameScene.Setup builds the players and orders are generated.
    /// </summary>
    public void StartGame(int numPlayers, int idP1, int idP2)
    {
        SoundManager.instance.SetVolume(SoundBank.instance.musicB, 0, 1);
        SoundManager.instance.PlayClip(SoundBank.instance.musicA, true, 0.01f);
        SoundManager.instance.SetVolume(SoundBank.instance.musicA, 1, 1);
        SoundManager.instance.PlayClip(SoundBank.instance.ambientA, true);
        gameTime = maxGameTime;
        gameState = GameState.Game;
        gameScene.Setup(numPlayers, idP1, idP2);
        GameManager.instance.orderManager.GenerateOrders();
    }

    /// <summary>
    /// GameOver is set first so Update stops counting. At full fade the panel shows the score and
    /// the record is rewritten when the score equals or beats it. bestPoints is read afterwards, so
    /// it shows the updated value, and every order object is destroyed.
    /// </summary>
    public void FinishGame()
    {
        SoundManager.instance.StopClip(SoundBank.instance.ambientB);
        gameState = GameState.GameOver;
        SoundManager.instance.PlayClip(SoundBank.instance.wooshSreverse, false, 1, 0.6f);
        GameManager.instance.menuDirector.DoFade(2, 0, 0.5f, Color.white, () => {
            GameManager.instance.menuDirector.panelGameover.points.text = score.ToString();
            GameManager.instance.menuDirector.panelGameover.gameObject.SetActive(true);

            //Update Best Score
            if(score >= GameManager.instance.bestScore)
            {
                GameManager.instance.UpdateBestScore(score);
            }

            GameManager.instance.menuDirector.panelGameover.bestPoints.text = GameManager.instance.bestScore.ToString();

            for (int i = 0; i < GameManager.instance.orderManager.orders.Count; i++)
            {
                Destroy(GameManager.instance.orderManager.orders[i]);
            }
        });
    }

    public void UpdateScore(int sc)
    {
        score += sc;
        panelGame.UpdatePoints(score.ToString());
    }
}
