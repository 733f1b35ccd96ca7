/*
 * Runs the game-over screen. It shows the characters both players picked and waits for input from
 * the first Rewired player. Action1 fades the music over to the other track and reloads scene 0
 * behind a black fade. Action2 quits the application behind the same fade.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelGameover : MonoBehaviour
{
    public Text points;
    public Text bestPoints;

    private Player player;

    public List<GameObject> players1;
    public List<GameObject> players2;

    private void Start()
    {
        player = ReInput.players.GetPlayer(0);
    }

    private void OnEnable() 
    {      
        // Hides every character model, then shows only each player's selected one. The selected
        // ids index into these lists, and players2 must be at least as long as players1.
        for (int i = 0; i < players1.Count; i++)
        {
            players1[i].SetActive(false);
            players2[i].SetActive(false);
        }
        players1[GameManager.instance.gameDirector.gameScene.listPlayers[0].idPlayerSelected].SetActive(true);
        players2[GameManager.instance.gameDirector.gameScene.listPlayers[1].idPlayerSelected].SetActive(true);
    }

    private void Update() {
        bool action1 = player.GetButtonDown("Action1");
        bool action2 = player.GetButtonDown("Action2");

        if (action1)
        {      
            // Fades musicA out while musicB starts quiet and rises to full volume, so the music
            // crossfades during the 2 s screen fade.
            SoundManager.instance.SetVolume(SoundBank.instance.musicA, 0, 2);
            SoundManager.instance.PlayClip(SoundBank.instance.musicB, true, 0.01f, 1);
            SoundManager.instance.SetVolume(SoundBank.instance.musicB, 1, 2);
            GameManager.instance.menuDirector.DoFade(2, 0, 0.5f, Color.black, ()=>
            {
                SceneManager.LoadScene(0);
            });
        }
        if (action2)
        {
            GameManager.instance.menuDirector.DoFade(2, 0, 0.5f, Color.black, ()=>
            {
                Application.Quit();
            });
        }
    }
}
