/*
 * Runs one stage's enemy waves. Init empties the enemy lists and counters, then starts coroutines
 * that respawn two slots each of four enemy types, count the single bat once, bring the star back,
 * drop a weapon item near the star and wait for the win total. Each spawn loop idles until other
 * code fills its list with exactly two entries, restarts itself with a fresh StartCoroutine after
 * each cycle, and all of them end when OnDisable stops the component's coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Map7Stage1 : MonoBehaviour
{
    public GameObject star;
    public List<Redmush> trnRedmush;
    public List<Octo> trnOcto;
    public List<Cheese> trnCheese;
    public List<Crysmush> trnCrysmush;
    public Badbat trnBadbat;
    public int CountEnemy;
    public GameObject goWeapon;

    public int countCrymush ;
    public int countRedmush ;
    public int countOcto;
    public int countCheese;
    public int countBadbat;
    /// <summary>
    /// Per-slot defeat counts, checked against each slot's own limit alongside the shared type
    /// total.
    /// </summary>
    int countRedmush1, countRedmush2, countCheese1, countCheese2, countCrysmush1, countCrysmush2, countOcto1, countOcto2;
    internal void Init()
    {
        trnCheese = new List<Cheese>();
        trnRedmush = new List<Redmush>();
        trnCrysmush = new List<Crysmush>();
        trnOcto = new List<Octo>();
        countRedmush = countOcto = countCrymush = countCheese = CountEnemy = countBadbat = 0;
        countRedmush1 = countRedmush2 = countCheese1 = countCheese2 = countOcto1 = countOcto2 = 0;
        countCrysmush1 = countCrysmush2 = 0;
        StartCoroutine(InitStar());
        StartCoroutine(LoadRedmush1());
        StartCoroutine(LoadRedmush2());
        StartCoroutine(LoadOcto1());
        StartCoroutine(LoadOcto2());
        StartCoroutine(LoadCrymush1());
        StartCoroutine(LoadCrymush2());
        StartCoroutine(LoadCheese1());
        StartCoroutine(LoadCheese2());
        // The single bat has no respawn loop; CheckBadbat adds one to its count the first time it
        // is deactivated.
        StartCoroutine(CheckBadbat());
        StartCoroutine(CheckWin());
        goWeapon = Instantiate(Resources.Load<GameObject>("Prefabs/ItemPlayer/WeaponItemDown"));
        goWeapon.gameObject.SetActive(false);
        goWeapon.transform.SetParent(GamePlayManager.Instance.trnItem);
        StartCoroutine(InitWeapon());
    }
    IEnumerator CheckWin()
    {
        // Final totals range: redmush 7–8, octo 3–4, crysmush 3–4, cheese 3–4, bat 1. The smallest
        // final sum is 7+3+3+3+1 = 17, so 16 is reached with at least one counted defeat still to
        // come.
        yield return new WaitUntil(() => (countBadbat+ countCheese+ countCrymush+ countOcto+ countRedmush)>=16);
        SKGamePlayUI.Ins.SetComplete();
    }
    internal IEnumerator InitStar()
    {
        // Waits until star is assigned and deactivated, then shows it again three seconds later.
        yield return new WaitUntil(() => star && !star.activeSelf);
        yield return new WaitForSeconds(3);
        star.SetActive(true);
        StartCoroutine(InitStar());
    }


    internal IEnumerator InitWeapon()
    {
        // After the item is deactivated, waits three seconds and drops it at height 3 within 1.8
        // units of the star's x; star must be assigned by then.
        yield return new WaitUntil(() => !goWeapon.activeSelf);
        yield return new WaitForSeconds(3);
        goWeapon.transform.position = new Vector3(UnityEngine.Random.Range(star.transform.position.x - 1.8f, star.transform.position.x + 1.8f), 3);
        goWeapon.transform.gameObject.SetActive(true);
        StartCoroutine(InitWeapon());
    }
    IEnumerator CheckBadbat()
    {
        // The null check waits for the bat to be assigned; the count rises once and the coroutine
        // ends.
        yield return new WaitUntil(() => trnBadbat && !trnBadbat.gameObject.activeSelf);
        countBadbat++;
    }

    /// <summary>
    /// Slot 0 cycle: wait for deactivation and for the player to be more than 1 unit from the spawn
    /// point, count, then stop at a type total of 7 or four slot defeats. Example: slot 0 counts
    /// totals 1–4 and stops; slot 1 then counts 5–7 and stops on the type limit.
    /// </summary>
    IEnumerator LoadRedmush1()
    {
        yield return new WaitUntil(() => trnRedmush.Count == 2);
        yield return new WaitUntil(() => !trnRedmush[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnRedmush[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countRedmush++;
        countRedmush1++;
        if (countRedmush >= 7 || countRedmush1 >= 4) yield break;
        trnRedmush[0].transform.position = trnRedmush[0].posInit;
        trnRedmush[0].gameObject.SetActive(true);
        trnRedmush[0].SetInit();
        StartCoroutine(LoadRedmush1());
    }
    /// <summary>
    /// Same cycle for slot 1, sharing countRedmush with slot 0.
    /// </summary>
    IEnumerator LoadRedmush2()
    {
        yield return new WaitUntil(() => trnRedmush.Count == 2);
        yield return new WaitUntil(() => !trnRedmush[1].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnRedmush[1].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countRedmush++;
        countRedmush2++;
        if (countRedmush >= 7 || countRedmush2 >= 4) yield break;
        trnRedmush[1].transform.position = trnRedmush[1].posInit;
        trnRedmush[1].gameObject.SetActive(true);
        trnRedmush[1].SetInit();
        StartCoroutine(LoadRedmush2());
    }
    /// <summary>
    /// Octo slots stop at a type total of 3 or two defeats per slot.
    /// </summary>
    IEnumerator LoadOcto1()
    {
        yield return new WaitUntil(() => trnOcto.Count == 2);
        yield return new WaitUntil(() => !trnOcto[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnOcto[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countOcto++;
        countOcto1++;
        if (countOcto >= 3 || countOcto1 >= 2) yield break;
        trnOcto[0].transform.position = trnOcto[0].posInit;
        trnOcto[0].gameObject.SetActive(true);
        trnOcto[0].SetInit();
        StartCoroutine(LoadOcto1());
    }
    IEnumerator LoadOcto2()
    {
        yield return new WaitUntil(() => trnOcto.Count == 2);
        yield return new WaitUntil(() => !trnOcto[1].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnOcto[1].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countOcto++;
        countOcto2++;
        if (countOcto >= 3 || countOcto2 >= 2) yield break;
        trnOcto[1].transform.position = trnOcto[1].posInit;
        trnOcto[1].gameObject.SetActive(true);
        trnOcto[1].SetInit();
        StartCoroutine(LoadOcto2());
    }
    /// <summary>
    /// Crysmush slot 0 stops at a type total of 3 or its second defeat.
    /// </summary>
    IEnumerator LoadCrymush1()
    {
        yield return new WaitUntil(() => trnCrysmush.Count == 2);
        yield return new WaitUntil(() => !trnCrysmush[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnCrysmush[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countCrymush++;
        countCrysmush1++;
        if (countCrymush >= 3 || countCrysmush1 >= 2) yield break;
        trnCrysmush[0].transform.position = trnCrysmush[0].posInit;
        trnCrysmush[0].gameObject.SetActive(true);
        trnCrysmush[0].SetInit();
        StartCoroutine(LoadCrymush1());
    }
    /// <summary>
    /// This slot checks a type total of 5, but each slot counts at most two defeats, so the total
    /// stays at 4 or below and this slot always ends on its own second defeat.
    /// </summary>
    IEnumerator LoadCrymush2()
    {
        yield return new WaitUntil(() => trnCrysmush.Count == 2);
        yield return new WaitUntil(() => !trnCrysmush[1].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnCrysmush[1].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countCrymush++;
        countCrysmush2++;
        if (countCrymush >= 5 || countCrysmush2 >= 2) yield break;
        trnCrysmush[1].transform.position = trnCrysmush[1].posInit;
        trnCrysmush[1].gameObject.SetActive(true);
        trnCrysmush[1].SetInit();
        StartCoroutine(LoadCrymush2());
    }
    /// <summary>
    /// Cheese slots skip the distance wait and respawn at posInit at once; limits are a total of 3
    /// or two per slot.
    /// </summary>
    IEnumerator LoadCheese1()
    {
        yield return new WaitUntil(() => trnCheese.Count == 2);
        yield return new WaitUntil(() => !trnCheese[0].gameObject.activeSelf);
        countCheese1++;
        countCheese++;
        if (countCheese >= 3 || countCheese1 >= 2) yield break;
        trnCheese[0].transform.position = trnCheese[0].posInit;
        trnCheese[0].gameObject.SetActive(true);
        trnCheese[0].SetInit();
        StartCoroutine(LoadCheese1());
    }
    IEnumerator LoadCheese2()
    {
        yield return new WaitUntil(() => trnCheese.Count == 2);
        yield return new WaitUntil(() => !trnCheese[1].gameObject.activeSelf);
        countCheese2++;
        countCheese++;
        if (countCheese >= 3 || countCheese2 >= 2) yield break;
        trnCheese[1].transform.position = trnCheese[1].posInit;
        trnCheese[1].gameObject.SetActive(true);
        trnCheese[1].SetInit();
        StartCoroutine(LoadCheese2());
    }
    private void OnDisable()
    {
        // Stops every loop chained on this component, including the star and weapon loops.
        StopAllCoroutines();
    }
}
