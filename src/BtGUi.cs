/*
 * A Unity button that acts when a touch begins on Android, or the left mouse button is released
 * elsewhere, over a collider whose object shares this object's name. Click plays a sound, shrinks
 * the object, sets a lock flag and starts rescale. rescale waits 0.25 s, restores the scale,
 * starts canClickAgain to clear the lock, and sends the action message to the manager object,
 * optionally hiding the button afterwards. All these steps need Start to have run first, because
 * it looks up the manager, camera and sound by name and records the starting scale.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class BtGUi : MonoBehaviour
{
    public string action;
    public bool MainCam = false;
    public string CameraName = string.Empty;
    public string ManagerName;
    public string Param;
    public bool shouldSetTime = false;
    public bool hideAfter = false;
    private GameObject Manager;
    private AudioSource snd;
    private bool hasClicked;
    private float scaledDown;
    private float baseScale;
    private float baseScaleY;
    private Camera cam;
    public bool NoAnimated = false;

    public virtual void Start()
    {
        Manager = GameObject.Find(ManagerName);
        // MainCam takes precedence over CameraName, and an empty CameraName falls back to
        // "UiCamera"; Update casts its rays from this camera.
        if ( MainCam )
            cam = GameObject.Find("Main Camera")
            .GetComponent<Camera>();
        else if ( CameraName != string.Empty )
            cam = GameObject.Find(CameraName)
            .GetComponent<Camera>();
        else
        cam = GameObject.Find("UiCamera")
            .GetComponent<Camera>();
        snd = GameObject.Find("SonClick")
            .GetComponent<AudioSource>();
        // The starting scales are the restore targets of each axis.
        baseScale = transform.localScale.x;
        baseScaleY = transform.localScale.y;
        // The shrink step is a tenth of the starting x scale and is applied to both axes; for
        // example, an x scale of 2 shrinks x and y by 0.2 each.
        scaledDown = transform.localScale.x / 10;
    }
    
    public virtual void Update()
    {
        if ( (Application.platform == RuntimePlatform.Android) )
        {
            if ( (Input.touchCount > 0) )
                if ( (Input.GetTouch(0).phase == TouchPhase.Began) )
                {
                    RaycastHit hit = new RaycastHit();
                    Vector3 tempVector = new Vector3(Input.GetTouch(0).position.x,
                            Input.GetTouch(0).position.y,0f);
                    Ray ray = cam.ScreenPointToRay(tempVector );
                    // The hit is matched by name, so any object with the same name as this one
                    // also triggers this button.
                    if ( ( Physics.Raycast(ray, out hit, Mathf.Infinity) )&&((hit.collider.gameObject.name==this.name)))
                        Click();
                }
        }
        else
        {
            if ( Input.GetMouseButtonUp(0) )
            {
                RaycastHit hit2 = new RaycastHit();
                Ray ray2 = cam.ScreenPointToRay(Input.mousePosition);
                if ( (Physics.Raycast(ray2, out hit2, Mathf.Infinity)
                    ) && ( hit2.collider.gameObject.name == gameObject.name))
                    Click();
            }
        }
    }
    
    public virtual IEnumerator canClickAgain()
    {
        yield return new WaitForSeconds(0.5f);
        hasClicked = false;
    }
    
    /// <summary>
    /// Shrinks both axes by scaledDown, waits 0.25 s, then resets them to the scales recorded in
    /// Start.
    /// </summary>
    public virtual IEnumerator pop()
    {
        Vector3 shrinkX = transform.localScale;
        shrinkX.x -= scaledDown;
        transform.localScale = shrinkX;
        Vector3 shrinkY = transform.localScale;
        shrinkY.y -= scaledDown;
        transform.localScale = shrinkY;
        yield return new WaitForSeconds(0.25f);
        Vector3 restoreX = transform.localScale;
        restoreX.x = baseScale;
        transform.localScale = restoreX;
        Vector3 restoreY = transform.localScale;
        restoreY.y = baseScaleY;
        transform.localScale = restoreY;
    }
    
    public virtual IEnumerator rescale() {
        // rescale runs up to its first yield inside Click's StartCoroutine call, so with
        // shouldSetTime the lock is released almost at once.
        if ( (shouldSetTime) )
            hasClicked = false;
        yield return new WaitForSeconds(0.25f);
        // canClickAgain clears the lock 0.5 s later, so without shouldSetTime clicks are ignored
        // for about 0.75 s in total.
        StartCoroutine(canClickAgain());
        if ( !NoAnimated ) {
            Vector3 scaleX = transform.localScale;
            scaleX.x = baseScale;
            transform.localScale = scaleX;
            Vector3 scaleY = transform.localScale;
            scaleY.y = baseScaleY;
            transform.localScale = scaleY;
        }
        // An empty Param sends the message without an argument; otherwise Param is passed as the
        // string argument.
        if ( Param == string.Empty )
            Manager.SendMessage(action);
        else Manager.SendMessage(action,Param);
        if ( hideAfter ) {
            // This wait object is created but never yielded, so the deactivation below runs in the
            // same frame as the message. Deactivation stops canClickAgain, so the lock is cleared here.
            new WaitForSeconds(0.5f);
            hasClicked = false;
            gameObject.SetActive(false);
        }
    }
    
    public virtual void Click() {
        Debug.Log("Click");
        if ( !(hasClicked) ) {
            snd.Play();
            // WaitForSeconds runs on scaled time, so with a time scale of 0 the rescale wait would
            // not end; setting it to 1 lets the click finish.
            if ( (shouldSetTime) )
                Time.timeScale = 1;
            if ( !NoAnimated ) {
                Vector3 scaleX = transform.localScale;
                scaleX.x -= scaledDown;
                transform.localScale = scaleX;
                Vector3 scaleY = transform.localScale;
                scaleY.y -= scaledDown;
                transform.localScale = scaleY;
            }
            // The lock must be set before rescale starts, since rescale may clear it
            // synchronously.
            hasClicked = true;
            StartCoroutine(rescale());
        }
    }
}
