/*
 * Asset listing named enemy prefabs. BattleManager spawns the prefab of the first entry when a
 * battle scene opens.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Database", menuName = "BubbleRonin/Enemy Database")]
public class EnemyDatabase : ScriptableObject
{
    [SerializeField]
    private List<StringEnemy> enemyList;

    public List<StringEnemy> EnemyList { get { return enemyList; } }
}

/// <summary>
/// Pairs a display name with its prefab so both can be edited in the inspector list.
/// </summary>
[System.Serializable]
public struct StringEnemy
{
    [SerializeField]
    private string name;
    [SerializeField]
    private GameObject prefab;

    public string Name { get { return name; } }
    public GameObject Prefab { get { return prefab; } }
}
