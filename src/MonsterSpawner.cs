using UnityEngine;

public class MonsterSpawner : MonoBehaviour {
  public GameObject MonsterPrefab;

  private void DoSpawning() {
    // Spawning goes ahead only if every Monster found has wasSpawned set; with no monsters the
    // check passes.
    Monster[] instances = FindObjectsOfType(typeof(Monster)) as Monster[];
    
    bool allSpawned = true;
    foreach (Monster instance in instances) {
      if (!instance.wasSpawned) {
        allSpawned = false;
        break;
      }
    }
    
    // Integer Random.Range excludes its upper bound, giving 1 to 100, so 50 or less is a 50%
    // chance.
    if (allSpawned && Random.Range(1, 101) <= 50) {
      GameObject monster = Instantiate(MonsterPrefab, transform.position, Quaternion.identity) as GameObject;
      RecordableObject recordableObject = monster.GetComponent<RecordableObject>();
      recordableObject.SetGlobalId(string.Format("{0}:{1}", monster.gameObject.name, System.Guid.NewGuid().ToString()));
      Monster mdata = monster.GetComponent<Monster>();
      mdata.wasSpawned = true;
    }
  }

  private void Start() {
    renderer.enabled = false;
    // DoSpawning runs once, two seconds later; Invoke finds it by name, so renaming it stops
    // spawning.
    Invoke("DoSpawning", 2);
  }
}
