/*
 * Persistent singleton holding the game state, the stage counter and the scene names used for
 * loading. After every active-scene change it finds the LevelLoader again, so LevelLoader refers
 * to the loader in the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    private LevelLoader levelLoader;

    public const string MAIN_MENU = "MainMenu";
    public const string BATTLE_SCENE = "BattleScene";
    public const string ITEM_SELECTION_SCENE = "ItemSelectionScene";
    public const string DEATH_SCENE = "DeathScene";

    [SerializeField]
    private GameState gameState;

    public LevelLoader LevelLoader { get { return levelLoader; } }
    public GameState GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            gameState = value;
        }
    }

    [SerializeField]
    private int currentStage;
    public int CurrentStage { get { return currentStage; } }

    private void Awake()
    {
        // Only the first instance stays registered; a later duplicate removes its own component.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }

        Instance = this;
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        DontDestroyOnLoad(this.gameObject);
    }

    private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        levelLoader = FindObjectOfType<LevelLoader>();
    }

    public void IncreaseBattleStage()
    {
        // Raises the stage that enemies scale their stats from.
        currentStage++;
    }
}
