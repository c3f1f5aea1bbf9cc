// Small working replacement of PoolManager (not PoolManager itself): named pools that reuse despawned copies.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames {
	public static class PoolManager {
		public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool> ();
	}

	public class SpawnPool : MonoBehaviour {
		public string poolName;
		Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject> ();

		void Awake () {
			PoolManager.Pools [poolName] = this;
		}

		/// <summary>Reuses a despawned copy of the prefab, or makes one.</summary>
		public Transform Spawn (GameObject prefab) {
			Transform item = prefabOf.Keys.FirstOrDefault (t => !t.gameObject.activeSelf && prefabOf [t] == prefab);
			if (item == null) {
				item = Object.Instantiate (prefab).transform;
				prefabOf [item] = prefab;
			}
			item.gameObject.SetActive (true);
			item.parent = transform;
			return item;
		}

		public void Despawn (Transform item) {
			item.gameObject.SetActive (false);
		}

		public void DespawnAll () {
			prefabOf.Keys.ToList ().ForEach (Despawn);
		}
	}
}
