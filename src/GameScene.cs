/*
 * Builds and controls the play field for one match. Setup instantiates one PlayerManager prefab
 * per player at the spawn point of the same index and assigns each its character id. It then sets
 * the HUD icons, empties the floor-item list and resets the scenery to its first-phase look.
 * SetStuns applies a stun state to every player, optionally tweening each back to its spawn point.
 * When stunning, it also stops the item generator and releases every item still on the floor.
 * GameDirector calls Setup from StartGame and SetStuns around phase changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameScene : MonoBehaviour
{

    public List<PlayerManager> listPlayerPrefabs;
    public List<PlayerManager> listPlayers;
    public ItemLineManager itemLineManager;
    public List<Transform> listSpawnPoints;
    public List<Item> listItemsOnFloor;
    public GameObject zoneLeft;
    public GameObject zoneRight;
    public GameObject limitMid;
    public GameObject imageLeft;
    public GameObject imageLeftCut;
    public GameObject imageRight;
    public GameObject imageRightCut;
    public GameObject fieldLeft;
    public GameObject fieldRight;
    public GameObject zoneOut;
    public GameObject spineAttraction;
    public GameObject spineMaelstorm;
    public GameObject limitLeft;
    public GameObject limitRight;
    public List<OrderZone> orderZones;
    public GameObject firstPlane1;
    public GameObject firstPlane2;
    public Transform geoItems;

    //Metodos
    public void Setup(int numPlayers, int idP1, int idP2)
    {
        //Players
        listPlayers = new List<PlayerManager>();
        for (int i = 0; i < numPlayers; i++)
        {
            // Prefab i and spawn point i serve player i, so both lists need at least numPlayers
            // entries.
            PlayerManager go = Instantiate(listPlayerPrefabs[i], transform, false);
            if(i == 0)
            {
                go.Setup(i, idP1);
            }
            else
            {
                go.Setup(i, idP2);
            }
            go.transform.localPosition = listSpawnPoints[i].localPosition;
            listPlayers.Add(go);
        }
        // Icons are paired per character: player one uses entry idPlayerSelected*2 and player two
        // entry idPlayerSelected*2+1. For example, character 2 gives index 4 for player one and 5
        // for player two. Requires two players.
        GameManager.instance.gameDirector.panelGame.UpdatePlayerIcons(GameManager.instance.gameInfo.characterIcons[listPlayers[0].idPlayerSelected * 2], GameManager.instance.gameInfo.characterIcons[listPlayers[1].idPlayerSelected * 2 + 1]);
        listItemsOnFloor = new List<Item>();
        itemLineManager.Setup();
        limitMid.SetActive(false);
        spineAttraction.SetActive(false);

        //SwitchPlanes
        firstPlane1.SetActive(true);
        firstPlane2.SetActive(false);
    }

    public void SetStuns(bool doStun, bool withMove)
    {
        for (int i = 0; i < listPlayers.Count; i++)
        {
            listPlayers[i].SetStun(doStun, withMove, listSpawnPoints[i].localPosition);
        }
        if(doStun)
        {
            itemLineManager.StopGenerator();
            foreach (Item item in listItemsOnFloor)
            {
                // Null entries are skipped; Unity's null check also treats destroyed items as
                // null.
                if(item != null)
                {
                    item.Release();
                }
            }

        }
    }
}
