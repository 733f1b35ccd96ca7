/*
 * Keeps the first GameInfo as GameManager's shared instance and destroys later copies. On Start,
 * gameNames is rebuilt from the gameIcons sprite names, so gameNames[i] always pairs with
 * gameIcons[i].
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInfo : MonoBehaviour
{
    public List<string> gameNames;
    public List<Sprite> gameIcons;
    public List<Sprite> characterIcons;

    void Start()
    {
        //Singleton
        if(GameManager.instance.gameInfo == null)
        {
            GameManager.instance.gameInfo = this;

            gameNames = new List<string>();
            for (int i = 0; i < gameIcons.Count; i++)
            {
                gameNames.Add(gameIcons[i].name);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
