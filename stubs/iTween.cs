// Stand-in for iTween: Hash and MoveFrom only, written from AnimateIn's call; the move is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Puts the object at the given x/y/z and moves it back to where it stood over "time" seconds.
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 to = target.transform.position;
        Vector3 from = new Vector3(Get(args, "x", to.x), Get(args, "y", to.y), Get(args, "z", to.z));
        iTween tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Move(from, to, Get(args, "time", 1f)));
    }

    static float Get(Hashtable args, string key, float otherwise)
    {
        return args.Contains(key) ? (float)args[key] : otherwise;
    }

    IEnumerator Move(Vector3 from, Vector3 to, float time)
    {
        float startTime = Time.time;
        while (Time.time - startTime < time)
        {
            transform.position = from + (to - from) * ((Time.time - startTime) / time);
            yield return null;
        }
        transform.position = to;
    }
}
