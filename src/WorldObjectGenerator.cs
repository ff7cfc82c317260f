/*
 * Spawns random world objects on a repeating timer, driven by the GameWorld on the same object.
 * Start schedules the first spawn 10 to 15 seconds out, but only if MoveSpeed is positive at that
 * moment. Each spawn clones a random prefab at the prefab's own position and then schedules the
 * next spawn.
 */
using UnityEngine;

/**
 * Class defines logic for generating different world objects, like trees, houses, towers.
 */
public class WorldObjectGenerator : MonoBehaviour
{

    private GameWorld gameWorld;

    private Vector2 randomTimeToGenerateObjects = new Vector2(10.0f, 15.0f);

    void Start()
    {
        this.gameWorld = this.GetComponent<GameWorld>();

        if (gameWorld.MoveSpeed > 0.0f)
        {
            float randomTime = UnityEngine.Random.Range(randomTimeToGenerateObjects.x, randomTimeToGenerateObjects.y);

            this.Invoke("GenerateRandomObject", randomTime);
        }
    }

    /**
     * Method generates World Objects
     */
    private void GenerateRandomObject()
    {
        GameObject[] randomObjectsArray = gameWorld.WorldRandomObjects;
        
        // An empty array ends the chain because no further Invoke is queued.
        if (randomObjectsArray.Length > 0) 
        {
            // Integer Range excludes its upper bound, so the index runs from 0 to Length-1.
            GameObject randomWorldObject = randomObjectsArray[UnityEngine.Random.Range(0, randomObjectsArray.Length)];
            Instantiate(randomWorldObject, randomWorldObject.transform.position, Quaternion.identity);

            float randomTime = UnityEngine.Random.Range(randomTimeToGenerateObjects.x, randomTimeToGenerateObjects.y);

            this.Invoke("GenerateRandomObject", randomTime);
        }
    }
    // Update is called once per frame
    void Update()
    {
    }
}
