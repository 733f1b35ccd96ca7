using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The conveyor line: makes raw items at its start every few seconds and carries them along x to its
/// end, where a DeadLineZone releases them.
/// </summary>
public class ItemLineManager : MonoBehaviour
{
    [Header("ELEMENTS")]
    public Transform geoItem;
    public Transform spawnPoint;
    public GameObject deadZoneHard;

    [Header("ITEMS")]
    // One prefab for each raw type a chain starts from, with the skin name at the same index.
    public List<Item> listItemPrefabs;
    public List<string> listSkins;

    [Header("PARAMETERS")]
    public float timeGenerate = 3;
    public float speed = 2;

    private List<Item> listItems = new List<Item>();
    private bool isGenerating;
    private float timer;

    public void Setup()
    {
        foreach (Item item in listItems)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        listItems.Clear();
        StartGenerator();
    }

    public void StartGenerator()
    {
        isGenerating = true;
        timer = 0;
    }

    public void StopGenerator()
    {
        isGenerating = false;
    }

    private void Update()
    {
        if (GameManager.instance.gameDirector.gameState != GameDirector.GameState.Game)
        {
            return;
        }

        if (isGenerating)
        {
            timer += Time.deltaTime;
            if (timer >= timeGenerate)
            {
                timer = 0;
                GenerateItem();
            }
        }

        // A copy, since an item reaching the end removes itself from the line.
        foreach (Item item in new List<Item>(listItems))
        {
            item.transform.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
        }
    }

    private void GenerateItem()
    {
        int id = Random.Range(0, listItemPrefabs.Count);
        Item item = Instantiate(listItemPrefabs[id], geoItem, false);
        item.transform.position = spawnPoint.position;
        item.Setup(listSkins[id], 0);
        PutItem(item);
    }

    public void PutItem(Item item)
    {
        listItems.Add(item);
    }

    public void RemoveItem(Item item)
    {
        listItems.Remove(item);
    }

    /// <summary>
    /// At the first quake the line is shown cut in two.
    /// </summary>
    public void CutArrow()
    {
        GameScene gameScene = GameManager.instance.gameDirector.gameScene;
        gameScene.imageLeft.SetActive(false);
        gameScene.imageRight.SetActive(false);
        gameScene.imageLeftCut.SetActive(true);
        gameScene.imageRightCut.SetActive(true);
    }
}
