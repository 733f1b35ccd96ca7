/*
 * Persistent singleton through which directors, menu, orders and game info reach each other via
 * GameManager.instance. Awake keeps the first instance across scene loads and destroys duplicates.
 * Start starts both music loops and loads the saved best score from PlayerPrefs key MAX_SCORE,
 * defaulting to 0.
 */
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    public bool isSoundOn;
    [HideInInspector] public GameDirector gameDirector;
    [HideInInspector] public MenuDirector menuDirector;
    [HideInInspector] public OrderManager orderManager;
    [HideInInspector] public GameInfo gameInfo;
    public static GameManager instance;

    bool isPaused;
    public int player1;
    public int player2;

    public int bestScore;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start() 
    {
        LoadData();
    }

    public void LoadData()
    {
        EventsManager.ClearAllEvents();
        SoundManager.instance.PlayClip(SoundBank.instance.musicA, true, 0);
        SoundManager.instance.PlayClip(SoundBank.instance.musicB, true, 1);
        Application.targetFrameRate = 60;
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        bestScore = PlayerPrefs.GetInt("MAX_SCORE", 0);
    }

    public void UpdateBestScore(int score)
    {
        // Overwrites without comparing; the caller decides whether the score beats the record.
        bestScore = score;
        PlayerPrefs.SetInt("MAX_SCORE", bestScore);
    }

    public void DoPause()
    {
        if(isPaused)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }
        // Flipped after timeScale is set, so the next call undoes it. While timeScale is 0,
        // Time.deltaTime is 0, so GameDirector's countdown stands still.
        isPaused = !isPaused;
    }
}
