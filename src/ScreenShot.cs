/*
 * Shows each prefab in gos in turn and saves a screenshot of it, one every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    public List<GameObject> gos;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        for (int i = 0; i < gos.Count; i++)
        {
            yield return new WaitForSeconds(3);
            StartCoroutine(OnScreen(i));
        }
    }
    IEnumerator OnScreen(int index)
    {
        GameObject go = Instantiate(gos[index]);

        // Destroying the old holder also removes the previous prefab instance, so each capture
        // shows a single model at a fixed rotation.
        GameObject parent = GameObject.Find("parent");
        if(parent!=null)
        {
            DestroyImmediate(parent);
        }
        parent = new GameObject("parent");

        go.transform.SetParent(parent.transform);
        go.transform.localEulerAngles = new Vector3(-12.593f, 20.083f, -7.385f);
        // The one-second wait lets the new model render before the capture, and the file is named
        // by its list index.
        yield return new WaitForSeconds(1f);
        ScreenCapture.CaptureScreenshot(@"C:\Users\devuser\Desktop\Img\" + index + ".png");
    }
}
