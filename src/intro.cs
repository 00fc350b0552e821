/*
 * Plays an intro slideshow. Each image fades to opaque white in turn, every three seconds or on a
 * mouse click, and a skip button grows in with the first image. When all have shown, or skip is
 * pressed, the images are hidden, the "intro" pref is set and the background fades to translucent
 * black before the object deactivates. isDisable holds the coroutine while a fade runs, and isSkip
 * stops click handling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class Intro : MonoBehaviour
{
    /// <summary>
    /// Index of the next image to fade in.
    /// </summary>
    int id;

    public Image[] spriteIntro;
    Image img;
    public Button btnSkip;
    bool isDisable, isSkip;

    private void OnEnable()
    {
        img = GetComponent<Image>();

        id = 0;
        isSkip = isDisable = false;
        StartCoroutine(NextIntro());

        btnSkip.onClick.AddListener(OnClickSkip);
        // The skip button starts at zero scale and grows when the first image appears.
        btnSkip.transform.localScale = new Vector3(0, 0, 0);
    }

   void OnClickSkip() 
    {
        isSkip = true;
        btnSkip.gameObject.SetActive(false);
        // All but the last image fade together; the last one's completion finishes the intro.
        for (int i = 0; i < spriteIntro.Length - 1; i++)
        {
                spriteIntro[i].DOColor(new Color(1, 1, 1, 1), 1).OnComplete(() => { isDisable = false; });

        }

        spriteIntro[spriteIntro.Length - 1].DOColor(new Color(1, 1, 1, 1), 1).OnComplete(() =>
        {
            for (int i = 0; i < spriteIntro.Length; i++)
            {
                    spriteIntro[i].enabled = false;
            }
            ObscuredPrefs.SetBool("intro", true);
            img.DOColor(new Color(0, 0, 0, 0.3f), 3).OnComplete(() => { gameObject.SetActive(false); });
        });
    }

    IEnumerator NextIntro()
    {
        // Loops up to id == Length so one extra pass reaches the finishing branch.
        while (id <= spriteIntro.Length)
        {
            // Waits for the previous fade; each fade's OnComplete clears isDisable.
            yield return new WaitUntil(() =>
            {
                return !isDisable;
            });
            isDisable = true;

            if (id >= spriteIntro.Length)
            {

                isDisable = true;
                ObscuredPrefs.SetBool("intro", true);
                for (int i = 0; i < spriteIntro.Length; i++)
                {
                    spriteIntro[i].enabled = false;
                }
                img.DOColor(new Color(0, 0, 0, 0.3f), 3).OnComplete(() => { gameObject.SetActive(false); });
                yield break;
            }

            // With three images, passes at id 0, 1 and 2 show them and id 3 finishes the intro.
            spriteIntro[id].DOColor(new Color(1, 1, 1, 1), 1).OnComplete(() => { isDisable = false; });
            if (id == 0) 
            {
                btnSkip.transform.DOScale(1, 2);
            }
            id++;
            // Auto-advances every three seconds unless clicks advance first.
            yield return new WaitForSeconds(3);
        }
    }

    private void Update()
    {
        if (isSkip)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Completes any running background fade at once before advancing.
            img.DOKill(true);
            isDisable = true;
            // A click after the last image ends the intro the same way the coroutine does.
            if (id >= spriteIntro.Length)
            {
                for (int i = 0; i < spriteIntro.Length; i++)
                {
                    spriteIntro[i].enabled = false;
                }
                ObscuredPrefs.SetBool("intro", true);
                img.DOColor(new Color(0, 0, 0, 0.3f), 3).OnComplete(() => { gameObject.SetActive(false); });
                return;
            }
            else
            {
                spriteIntro[id].DOColor(new Color(1, 1, 1, 1), 1).OnComplete(() => { isDisable = false; });
                // Clicks advance the shared id, so the coroutine goes on from the next image.
                id++;
            }

        }
    }
}
