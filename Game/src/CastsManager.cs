/*
 * A scene singleton that turns child CastBase objects into templates keyed by Id and hands out
 * clones of them. Awake gathers and stops the templates before the base Awake runs. GetCast
 * instantiates a copy under this transform and tracks it in castInstances until its
 * OnDestroyInstance fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastsManager : SingletonMonoBehaviour<CastsManager>
{
    Dictionary<string, CastBase> castTemplates = new Dictionary<string, CastBase>();
    List<CastBase> castInstances = new List<CastBase>();

    public bool loadFromFile;

    public string fullPath = "\\";

    protected override void Awake()
    {
        // The default GetComponentsInChildren skips inactive children and also returns a CastBase
        // on this object itself.
        var castTemplateObject = transform.GetComponentsInChildren<CastBase>();
        foreach (var cast in castTemplateObject)
        {
            cast.Stop();
            // Dictionary.Add throws on a repeated key, so two templates with the same Id stop
            // Awake here.
            castTemplates.Add(cast.Id, cast);
        }
        
        if (loadFromFile)
            LoadFromFile();
        base.Awake();
    }

    private void LoadFromFile()
    {
    }

    private void CastInstanceDestroed(CastBase castInstance)
    {
        castInstances.Remove(castInstance);
    }

    public CastBase GetCast(string castId)
    {
        if (castTemplates.ContainsKey(castId))
        {
            // The clone copies the whole template GameObject, including the serialized values of
            // its CastBase.
            var cast = (Instantiate(castTemplates[castId].gameObject) as GameObject).GetComponent<CastBase>();
            cast.name = castTemplates[castId].gameObject.name + "_instance";
            cast.transform.parent = transform;
            cast.transform.ResetLocal();
            cast.OnDestroyInstance += CastInstanceDestroed;
            castInstances.Add(cast);
            return cast;
        }
        // An unknown id yields null rather than throwing; GetCasts relies on this to skip it.
        return null;
    }

    /// <summary>
    /// A null array gives an empty result, and ids without a template are left out, so the result
    /// can be shorter than castIds. Example: ids "a" and "x" with only "a" known give one cast.
    /// </summary>
    public CastBase[] GetCasts(string[] castIds)
    {
        var result = new List<CastBase>();
        if (castIds != null)
        {
            foreach (var castId in castIds)
            {
                var cast = GetCast(castId);
                if (cast != null)
                    result.Add(cast);
            }
        }

        return result.ToArray();
    }
}
