/*
 * Persistent singleton that reacts to each active-scene change while the game state is Battle. It
 * finds the scene's BattleUI and enemy anchor, spawns an enemy there and exposes it as Enemy.
 * Outside battle it drops those scene references. Player, enemy and skill code reach the UI and
 * the current opponent through this instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleManager : MonoBehaviour
{
    public static BattleManager Instance { get; private set; }

    [SerializeField]
    private EnemyDatabase enemyDatabase;

    [SerializeField]
    private Transform enemyPositionPoint;

    [SerializeField]
    private BattleUI battleUI;
    public BattleUI BattleUI { get { return battleUI; } }
    public EnemyController Enemy { get; private set; }

    private void Awake()
    {
        // A later duplicate removes only its own component, so the first instance stays as
        // Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }

        Instance = this;
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        DontDestroyOnLoad(this.gameObject);
    }

    public void ExecuteEnemyAttack()
    {

    }

    #region SceneChangeMethods
    private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        // GameManager.GameState must already be set before the new scene becomes active.
        if (GameManager.Instance.GameState != GameState.Battle)
        {
            battleUI = null;
            enemyPositionPoint = null;
            return;
        }

        battleUI = GameObject.FindAnyObjectByType<BattleUI>();
        enemyPositionPoint = GameObject.FindGameObjectWithTag("EnemyTokenPoint").transform;

        // Always spawns the first database entry, parented to the anchor so that it takes the
        // anchor's position.
        GameObject enemyInstance = Instantiate(enemyDatabase.EnemyList[0].Prefab, enemyPositionPoint);
        Enemy = enemyInstance.GetComponent<EnemyController>();
    }
    #endregion
}
