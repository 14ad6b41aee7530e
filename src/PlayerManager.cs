using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance { get; private set; }

    [SerializeField]
    private List<BubblyItem> items = new List<BubblyItem>();

    public List<BubblyItem> Items { get { return items; } }
    public PlayerController Player { get; private set; }

    private void Awake()
    {
        // Kept through scene loads, so an item picked after one battle stays for the next.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }

        Instance = this;
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        DontDestroyOnLoad(this.gameObject);
    }

    public void AddItem(BubblyItem item)
    {
        items.Add(item);
    }

    private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        // Looked up again after each scene change because the player lives in the battle scene.
        Player = FindAnyObjectByType<PlayerController>();
    }
}
