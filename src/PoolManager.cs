using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {

	public static Pool spriteExplosionPool = new Pool();

	/// <summary>
	/// A few explosion sprites, made on first use and handed out while free.
	/// </summary>
	public class Pool {
		private const int SIZE = 3;
		private readonly List<GameObject> objects = new List<GameObject>();

		public bool TryGetNextObject (Vector3 position, Quaternion rotation, out GameObject go, bool keepInactive) {
			// sprites destroyed by a scene load are made again
			objects.RemoveAll(o => !o);
			go = objects.Find(o => !o.activeSelf);
			if (go == null && objects.Count < SIZE) {
				go = new GameObject("ExplosionSprite");
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<ExplosionSprite>();
				objects.Add(go);
			}
			if (go == null) {
				return false;
			}
			go.transform.position = position;
			go.transform.rotation = rotation;
			go.SetActive(!keepInactive);
			return true;
		}
	}
}
