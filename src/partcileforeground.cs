/*
 * Puts this particle system on the Foreground sorting layer at start, then destroys the whole
 * object three seconds later.
 */
using UnityEngine;
using System.Collections;

public class partcileforeground : MonoBehaviour
{
    private void Start()
    {
        particleSystem.renderer.sortingLayerName = "Foreground";
        StartCoroutine("Destroyparticle");
    }

    private IEnumerator Destroyparticle()
    {
        yield return new WaitForSeconds(3.0f);
        Destroy(gameObject);
    }
}
