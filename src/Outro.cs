/*
 * Waits thirteen seconds after the scene starts, then shows the credits canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Outro : MonoBehaviour
{
    public GameObject canvas;
    void Start()
    {
        StartCoroutine(ShowCredits());
    }
    IEnumerator ShowCredits()
    {
        yield return new WaitForSeconds(13.0f);
        canvas.SetActive(true);
    }
}
