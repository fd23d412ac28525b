/*
 * Maps prefab and sound names to Resources paths and offers static helpers that load a prefab by
 * name and instantiate it. Init reads the "Paths" reference JSON, whose "prefabs" and "sounds"
 * sections fill two static dictionaries shared by every caller. Init must therefore run before any
 * helper. When a name is unknown, the instantiate helpers return null; AddChildFromReference also
 * logs an error in that case, and LoadPrefabFromReference throws. When the path is known but
 * Resources has no prefab there, the helpers log an error and return null.
 */
using Assets.Scripts.Tools.WorkWithFiles;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
public class GameResourcesManager : MonoBehaviour
{
    /// <summary>
    /// Prefab name to Resources path, filled from the "prefabs" section.
    /// </summary>
    public static Dictionary<string, string> Paths = new Dictionary<string, string>();
    public static Dictionary<string, string> Sounds = new Dictionary<string, string>();

    private GameManager _gameManager;

    public void Init(GameManager gameManager)
    {
        _gameManager = gameManager;
        InitializePaths();
    }

    public void InitializePaths()
    {
        // Indexers are used, so a missing "Paths" reference, or a missing "prefabs" or "sounds"
        // section, throws instead of leaving the maps empty.
        var pathDataStr = _gameManager.ReferencesManager.References["Paths"];
        var pathDataJson = new JSONObject(pathDataStr);

        var pathsDict = MyJsonHelper.ConvertToDictStringObject(pathDataJson);

        var prefabsPathDict = MyJsonHelper.ConvertToDictStringObject(pathsDict["prefabs"]);
        foreach (var pair in prefabsPathDict)
        {
            // Assigning through the indexer overwrites an existing key, so a repeated Init
            // replaces values instead of throwing. Keys absent from the new data are kept.
            Paths[pair.Key] = pair.Value.str;
        }

        var soundsPathDict = MyJsonHelper.ConvertToDictStringObject(pathsDict["sounds"]);
        foreach (var pair in soundsPathDict)
        {
            Sounds[pair.Key] = pair.Value.str;
        }
    }


    /// <summary>
    ///     Add child.
    /// </summary>
    public static GameObject AddChildFromReference(GameObject parent, string prefabName)
    {
        if (Paths.ContainsKey(prefabName))
        {
            return AddChild(parent, Paths[prefabName]);
        }
        Debug.LogError(prefabName + " not exist in path");
        return null;
    }

    /// <summary>
    /// The parent is set before the local values, so they are relative to the parent. With a null
    /// parent they act as world values. An unknown name returns null without a log.
    /// </summary>
    public static GameObject InstantiateFromReferenceLocal(string prefabName, GameObject parent,
        Vector3 localPosition, Vector3 localScale, Quaternion localRotation)
    {
        if (Paths.ContainsKey(prefabName))
        {
            var prefab = Resources.Load<GameObject>(Paths[prefabName]);
            if (prefab == null)
            {
                Debug.LogError(prefabName + " not exist");
                return null;
            }
            var go = Instantiate(prefab);
            var t = go.transform;
            if (parent != null)
                t.parent = parent.transform;
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
            return go;
        }
        return null;
    }

    public static GameObject InstantiateFromReferenceGlobal(string prefabName, GameObject parent,
        Vector3 globalPosition, Vector3 localScale, Quaternion localRotation)
    {
        if (Paths.ContainsKey(prefabName))
        {
            var prefab = Resources.Load<GameObject>(Paths[prefabName]);
            if (prefab == null)
            {
                Debug.LogError(prefabName + " not exist");
                return null;
            }
            var go = Instantiate(prefab);
            var t = go.transform;
            if (parent != null)
                t.parent = parent.transform;
            // World position is set after parenting, so the object lands at globalPosition
            // whatever the parent's transform; scale and rotation stay local.
            t.position = globalPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
            return go;
        }
        return null;
    }


    /// <summary>
    ///     Instantiate from list.
    /// </summary>
    public static GameObject InstantiateFromReference(string prefabName, GameObject parent = null, bool resetTransformData = false)
    {
        if (Paths.ContainsKey(prefabName))
        {
            var prefab = Resources.Load<GameObject>(Paths[prefabName]);
            if (prefab == null)
            {
                Debug.LogError(prefabName + " not exist");
                return null;
            }
            var go = Instantiate(prefab);
            if (parent != null)
            {
                var t = go.transform;
                t.parent = parent.transform;
                if (resetTransformData)
                {
                    t.localScale = Vector3.one;
                    t.localPosition = Vector3.zero;
                    t.localRotation = Quaternion.identity;
                }
            }

            return go;
        }
        return null;
    }

    public static GameObject InstantiateFromReferenceScaleSaving(string prefabName, GameObject parent)
    {
        if (Paths.ContainsKey(prefabName))
        {
            var prefab = Resources.Load<GameObject>(Paths[prefabName]);
            if (prefab == null)
            {
                Debug.LogError(prefabName + " not exist");
                return null;
            }
            var go = Instantiate(prefab);
            if (parent != null)
            {
                var t = go.transform;
                // Setting transform.parent keeps the world transform and so rewrites localScale to
                // cancel out the parent's scale. Caching it first and restoring it afterwards
                // keeps the prefab's own scale relative to the new parent.
                var localScale = t.localScale;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = localScale;
            }
            return go;
        }
        return null;
    }

    /// <summary>
    /// There is no ContainsKey check, so an unknown name throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public static GameObject LoadPrefabFromReference(string prefabName)
    {
        var prefab = Resources.Load<GameObject>(Paths[prefabName]);
        if (prefab == null)
        {
            Debug.LogError(prefabName + " not exist");
            return null;
        }
        return prefab;
    }

    /// <summary>
    ///     Add child.
    /// </summary>
    private static GameObject AddChild(GameObject parent, string pathToPrefab)
    {
        var prefab = Resources.Load<GameObject>(pathToPrefab);
        if (prefab == null)
        {
            Debug.LogError(pathToPrefab + " not exist");
            return null;
        }
        // Instantiation and parenting are left to NGUI's helper.
        var go = NGUITools.AddChild(parent, prefab);
        return go;
    }
}
}
