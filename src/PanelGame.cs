/*
 * Drives the in-game HUD. It shows the player portraits, pulses the score panel when it changes,
 * and formats the remaining time. Each order slot has its icon, name, timer fill and missing-item
 * icons, and the four slots can be slid apart. Order data comes in by slot index, and the icons
 * and names are looked up in GameManager's gameInfo. Voices are looked up in SoundBank by each
 * player's selected character.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelGame : MonoBehaviour
{
    /// <summary>
    /// Groups the four item images shown for one order slot; itemIcons holds one of these per slot.
    /// </summary>
    [System.Serializable]
    public class ItemIcon
    {
        public Image designIcon;
        public Image artIcon;
        public Image musicIcon;
        public Image programmingIcon;
    }

    public Image endTurnAlert;

    [Header("PLAYERS")]
    public Image player1Icon;
    public Image player2Icon;

    [Header("POINTS")]
    public GameObject pointsPanel;
    public Text points;

    [Header("TIME")]
    public Text time;

    [Header("ORDERS")]
    public List<GameObject> games;
    public List<Image> gameIcons;
    public List<Text> gameNames;
    public List<Image> orderTimeFills;
    public List<ItemIcon> itemIcons;

    public void UpdatePlayerIcons(Sprite p1, Sprite p2)
    {
        player1Icon.sprite = p1;
        player2Icon.sprite = p2;
    }

    public void UpdatePoints(string points)
    {
        this.points.text = points;
        // Pulses the panel up to 1.5x over 0.1 s, then back to normal size over another 0.1 s.
        pointsPanel.transform.DOScale(Vector3.one * 1.5f, 0.1f).SetEase(Ease.InOutSine).OnComplete(()=>
        {
            pointsPanel.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.InOutSine);
        });
    }

    public void UpdateGameTime(float timeLeft)
    {
        // Rounds to whole units, then splits them by 60 and zero-pads each part. For example,
        // 125.4 rounds to 125, which gives 2 and 5 and shows as "02:05".
        int totalMilliseconds = Mathf.RoundToInt(timeLeft);

        int minutes = totalMilliseconds / 60;
        int milliseconds = totalMilliseconds % 60;

        string minutesString = minutes < 10 ? "0" + minutes : minutes.ToString();
        string millisecondsString = milliseconds < 10 ? "0" + milliseconds : milliseconds.ToString();

        time.text = minutesString + ":" + millisecondsString;
    }

    public void UpdateOrderIcon(int index, int gameIndex)
    {
        gameIcons[index].sprite = GameManager.instance.gameInfo.gameIcons[gameIndex];
    }
    
    public void UpdateOrderName(int index, int gameIndex)
    {
        gameNames[index].text = GameManager.instance.gameInfo.gameNames[gameIndex];
    }

    public void UpdateOrderTime(int index, float timeLeft, float fullTime)
    {
        // Shows the share of time left. For example, 15 left of 60 gives a fill of 0.25; fullTime
        // must not be zero.
        orderTimeFills[index].fillAmount = timeLeft / fullTime;
    }

    public void UpdateOrderItems(int index, List<bool> completed)
    {
        // The completed list is read as art, programming, design, music at indices 0 to 3, and an
        // icon is hidden once its item is done.
        itemIcons[index].artIcon.gameObject.SetActive(!completed[0]);
        itemIcons[index].programmingIcon.gameObject.SetActive(!completed[1]);
        itemIcons[index].designIcon.gameObject.SetActive(!completed[2]);
        itemIcons[index].musicIcon.gameObject.SetActive(!completed[3]);
    }

    public void ShakePlayer(int idPlayer)
    {
        // Id 0 selects player 1 and any other id selects player 2. Each plays the voice clip for
        // that player's chosen character and bumps their portrait to 1.5x and back over 0.25 s
        // each way.
        if (idPlayer == 0)
        {
            SoundManager.instance.PlayClip(SoundBank.instance.voices[GameManager.instance.gameDirector.gameScene.listPlayers[0].idPlayerSelected], false);
            player1Icon.transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.InOutSine).OnComplete(()=>{
                player1Icon.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.InOutSine);
            });
        }
        else{
            SoundManager.instance.PlayClip(SoundBank.instance.voices[GameManager.instance.gameDirector.gameScene.listPlayers[1].idPlayerSelected], false);
            player2Icon.transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.InOutSine).OnComplete(()=>{
                player2Icon.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.InOutSine);
            });
        }
    }

    public void EarthQuake()
    {
        // Slides the four order slots to fixed horizontal positions, two on each side, over 5
        // seconds.
        games[0].transform.DOLocalMoveX(-425f, 5f);
        games[1].transform.DOLocalMoveX(-225f, 5f);
        games[2].transform.DOLocalMoveX(225f, 5f);
        games[3].transform.DOLocalMoveX(425f, 5f);   
    }
}
