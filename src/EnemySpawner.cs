/*
 * Spawns random enemy prefabs around the player in waves. Each wave sets its spawn interval, batch
 * size, pause between batches and duration. Update first checks whether the current wave's time is
 * up; otherwise it runs the same reload, batch-count and spawn-timer sequence the enemies use for
 * firing.
 */
using System;
using UnityEngine;

public class EnemySpawner : MonoBehaviour {
    public GameObject[] enemies;
    public int minSpawnRadius;
    public int maxSpawnRadius;
    [Header("Waves")]
    public Wave[] waves;
    private Transform target;
    int enemiesNumber;
    private float nextSpawn;
    private float nextReload;
    private int spawned;
    private bool reload;
    private int waveNumber;
    private float nextWave;
    private int currentWave;

    void Start() {
        waveNumber = waves.Length;
        target = GameObject.FindGameObjectWithTag("Player").transform;
        enemiesNumber = enemies.Length;
        spawned = 0;
        reload = false;
        currentWave = 0;
        // Needs at least one wave and an object tagged Player.
        nextWave = Time.time + waves[0].timeToNextWave;
    }

    [Serializable]
    public class Wave
    {
        public float spawnSpeed = 1;
        public float spawnInOneWave = 5;
        public float waveReloadTime = 2;
        public float timeToNextWave = 5;
    }

    void Update()
    {
        if (Time.time > nextWave) {
            // Once the last wave's time has passed, neither branch acts and spawning stops.
            if (currentWave < waveNumber - 1) {
                currentWave++;
                nextWave = Time.time + waves[currentWave].timeToNextWave;
                spawned = 0;
                reload = false;
                Debug.Log("Next wave: " + currentWave);
            }
        } else {
            if (reload)
            {
                if (Time.time > nextReload)
                {
                    spawned = 0;
                    reload = false;
                }
            }
            else if (spawned >= waves[currentWave].spawnInOneWave)
            {
                nextReload = Time.time + waves[currentWave].waveReloadTime;
                reload = true;
            }
            else if (Time.time > nextSpawn)
            {
                spawned++;
                nextSpawn = Time.time + waves[currentWave].spawnSpeed;
                int rand = UnityEngine.Random.Range(0, enemiesNumber);
                // nextSpawn starts at zero, so the first enemy of the game appears on the first
                // Update.
                Instantiate(enemies[rand], randomPosition(), Quaternion.identity);
            }
        }
    }

    private Vector2 randomPosition() {
        int kofX = 1;
        int kofY = 1;
        
        if (UnityEngine.Random.value >= 0.5) {
            kofX = -1;
        }
        if (UnityEngine.Random.value >= 0.5)
        {
            kofY = -1;
        }

        // Each axis gets an integer offset from minSpawnRadius up to maxSpawnRadius minus one,
        // with a random sign. With the player at (0, 0) and radii 5 and 10, x = -7 and y = 5 is
        // one possible result. The area is a square ring around the player, not the gizmo circles
        // drawn around the spawner.
        float x = target.position.x + UnityEngine.Random.Range(minSpawnRadius, maxSpawnRadius) * kofX;
        float y = target.position.y + UnityEngine.Random.Range(minSpawnRadius, maxSpawnRadius) * kofY;

        Vector2 spawnPosition = new Vector2(x, y);
        return spawnPosition;
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, minSpawnRadius);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, maxSpawnRadius);
    }
}
