using System.Collections;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Effect helpers: pooled effects from the "PoolManager" pool, one-off animation objects made
/// from Resources, and object removal.
/// </summary>
public static class s_util {
    public static tk2dSpriteCollectionData spriteCollection;

    public static void setData(tk2dSpriteCollectionData data, int index) {
        spriteCollection = data;
    }

    // A lifeTime above zero despawns the effect after that many seconds; -1 keeps it.
    public static GameObject LoadPooledEffect(string name, float lifeTime) {
        SpawnPool pool = PoolManager.Pools["PoolManager"];
        Transform effect = pool.Spawn(name);
        if (lifeTime > 0f) pool.StartCoroutine(DespawnLater(pool, effect, lifeTime));
        return effect.gameObject;
    }

    static IEnumerator DespawnLater(SpawnPool pool, Transform effect, float seconds) {
        yield return new WaitForSeconds(seconds);
        pool.Despawn(effect);
    }

    public static void DespawnPooledEffect(Transform effect) {
        PoolManager.Pools["PoolManager"].Despawn(effect);
    }

    public static void destroyGameObject(GameObject obj) {
        if (obj != null) Object.Destroy(obj);
    }

    public static void setSpritePosition(GameObject obj, int x, int y, int z) {
        obj.transform.localPosition = new Vector3(x, y, -z);
    }

    // An instance of the animation prefab Resources/<name> (an empty object named so when there is
    // none); a lifeTime above zero destroys it after that many seconds.
    public static GameObject setUnity2DAnimation(string name, float lifeTime = -1f) {
        GameObject prefab = Resources.Load(name, typeof(GameObject)) as GameObject;
        GameObject obj = prefab != null ? Object.Instantiate(prefab) : new GameObject(name);
        obj.name = name;
        if (lifeTime > 0f) Object.Destroy(obj, lifeTime);
        return obj;
    }
}
