/*
 * Unity component holding four public, inspector-serialized settings, with level defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class EnemyGroup : MonoBehaviour
{
    public int enemyId;
    public int enemyNum;
    public float randomRange;
    public int level = 1;
}
