/*
 * When enabled is set, the next Update clears it and starts a shake of this transform plus a hurt
 * overlay. The overlay image's alpha jumps to 0.5 and then fades every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraShake : MonoBehaviour
{
    public bool enabled = false;
    public float duration = 1f;
    public AnimationCurve curve;
    public GameObject hurtScreen;
    // Shakes running, and the position the first of them found, which the last one restores.
    private int shakes;
    private Vector3 start;

    // Update is called once per frame
    void Update()
    {
        if (enabled)
        {
            enabled = false;
            StartCoroutine(shake());
            if (hurtScreen != null) StartCoroutine(hurt());

        }
        

         if(hurtScreen != null && hurtScreen.GetComponent<Image>().color.a > 0)
         {
            Color tempColor = hurtScreen.GetComponent<Image>().color;
            // With duration 1 the alpha drops 0.002 per frame, so 0.5 fades out in about 250
            // frames.
            tempColor.a -= this.duration/500;
            hurtScreen.GetComponent<Image>().color = tempColor;

         }
    }

    IEnumerator hurt()
    {
        Color tempColor = hurtScreen.GetComponent<Image>().color;
        tempColor.a = .5f;


        hurtScreen.GetComponent<Image>().color = tempColor;


        yield return null;
    }


    IEnumerator shake()
    {
        if (shakes++ == 0) start = transform.position;

        float elapsedTime = 0f;
        while (elapsedTime < duration) 
       {
            elapsedTime += Time.deltaTime;
            float strength = curve.Evaluate(elapsedTime / duration);
            // Each frame the position is replaced by the start point plus a random point in the
            // unit sphere scaled by the curve, so offsets don't accumulate; the start is restored
            // once duration has passed and no other shake runs.
            transform.position = start + Random.insideUnitSphere * strength;
            yield return null;

       }
        if (--shakes == 0) transform.position = start;


        
    }
}
