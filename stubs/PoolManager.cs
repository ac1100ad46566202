/*
 * Stand-in for PathologicalGames' PoolManager (not the real plug-in): a SpawnPool holds its prefabs
 * by name, reuses despawned instances, activates what it spawns under itself and deactivates what
 * is despawned, now or after some seconds. Enumerating it lists what is spawned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
    {
        public List<Transform> prefabs = new List<Transform>();
        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        public Transform Spawn(string prefabName, Vector3 position, Quaternion rotation)
        {
            Transform inst = despawned.FirstOrDefault(t => t && t.name == prefabName);
            if (inst != null)
            {
                despawned.Remove(inst);
                inst.position = position;
                inst.rotation = rotation;
                inst.gameObject.SetActive(true);
            }
            else
            {
                Transform prefab = prefabs.First(p => p.name == prefabName);
                inst = Instantiate(prefab.gameObject, position, rotation).transform;
                inst.name = prefabName;
                inst.SetParent(transform);
            }
            spawned.Add(inst);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        public void DespawnAll()
        {
            foreach (var t in spawned.ToArray()) Despawn(t);
        }

        public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }

        public IEnumerator<Transform> GetEnumerator() { return spawned.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
