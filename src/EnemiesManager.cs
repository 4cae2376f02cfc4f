/*
 * Spawns the starting set of enemy dots when the scene starts. The first half are made small and
 * the rest large when random sizing is on. Each spawn gets a random position, nickname label,
 * tattoo sprite and a running ID. Each one is then added to DotSpawner's _spawnedPos list.
 */
using UnityEngine;

public class EnemiesManager : MonoBehaviour
{
    public GameObject _enemyPrefab;
    public GameObject _nickNamePrefab;
    
    int _maxEnemies;
    int _enemyID=1;

    void Start()
    {
        _maxEnemies= GlobalConstantManager._instance.MAX_INITIAL_ENEMIES;
        
        for (int i = 0; i < _maxEnemies; i++)
        {
            // Integer division splits the count, e.g. MAX_INITIAL_ENEMIES = 7 gives 7/2 = 3, so i
            // = 0..2 are small and i = 3..6 are large.
            if(i<_maxEnemies/2){
            _SpawnEnemy(true);
            }else{
            _SpawnEnemy(false);
            }

        }
        
    }
    public void _SpawnEnemy(bool isSmall){
        GameObject _enemy = Instantiate(_enemyPrefab, RandomnessManager._instance._GetRandomPOS(true), Quaternion.identity);
        GameObject _nickName = Instantiate(_nickNamePrefab, _enemy.transform.position, Quaternion.identity);
        _enemy.name = NicknameManager._instance._GetRandomName();
        _nickName.GetComponent<FixRotation>()._InitializeNickname(_enemy, _enemy.name);
        int tattooIndex = RandomnessManager._instance._GetRandomTattoo();
        _enemy.GetComponent<EnemyBehaviourController>()._SetEnemyIDandColor(_enemyID.ToString(), TattooManager._instance._tattoosList[tattooIndex]._tattooSprite);
        if(GlobalConstantManager._instance.Start_At_Random_Size){
            float _val;
            if(isSmall){
            _val = Random.Range(0f,0.2f);
            } else {
                // Both bounds are themselves random. With Max_Random_Size = 5 the lower bound
                // falls in 1–2 and the upper in 3–4, so the added size lands roughly between 1 and
                // 4.
                _val = Random.Range(Random.Range(1f,2f),Random.Range(GlobalConstantManager._instance.Max_Random_Size-2f,GlobalConstantManager._instance.Max_Random_Size-1f));
            }
            // The offset is added to this manager's own scale, not to the prefab's scale.
            _enemy.transform.localScale= new Vector3(this.transform.localScale.x+_val,this.transform.localScale.y+_val,this.transform.localScale.z+_val);
        }
        DotSpawner._instance._spawnedPos.Add(_enemy);
        // IDs start at 1 and go up once per spawn, so each enemy's ID is its spawn order.
        _enemyID++;
    }
}
