/*
 * Runs one stage's enemy waves. Init empties the enemy lists and counters, then starts coroutines
 * that respawn two slots per enemy type, bring the star back, drop a weapon item near the star and
 * wait for the win total. The lists stay empty until other code adds entries, and every spawn loop
 * idles until its list holds exactly two. Each loop restarts itself with a fresh StartCoroutine
 * after one cycle, and OnDisable stops them all together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Map6Stage2 : MonoBehaviour
{
    public GameObject star;
    public List<Booger> trnBooger;
    public List<Octo> trnOcto;
    public List<Badbat> trnBadbat;
    public List<Crysmush> trnCrymush;
    public GameObject goWeapon;
    public int countCrymush;
    public int countBooger;
    public int countOcto;
    public int countBadBat;

    /// <summary>
    /// Per-slot defeat counts; a slot's loop ends at its own limit even while the shared type total
    /// is still under its limit.
    /// </summary>
    int countBadbat1, countBatbat2, countBooger1, countBooger2, countOcto1, countOcto2, countCrysmush1, countCrysmush2;
    internal void Init()
    {
        trnBadbat = new List<Badbat>();
        trnBooger = new List<Booger>();
        trnCrymush = new List<Crysmush>();
        trnOcto = new List<Octo>();
        countBadbat1 = countBatbat2 = countBooger = countOcto = countCrymush = countBadBat = 0;
        countBooger1 = countBooger2 = countOcto1 = countOcto2 = 0;
        countCrysmush1 = countCrysmush2 = 0;
        StartCoroutine(InitStar());
        StartCoroutine(LoadBooger1());
        StartCoroutine(LoadBooger2());
        StartCoroutine(LoadOcto1());
        StartCoroutine(LoadOcto2());
        StartCoroutine(LoadCrymush1());
        StartCoroutine(LoadCrymush2());
        StartCoroutine(LoadBadbat1());
        StartCoroutine(LoadBadbat2());
        StartCoroutine(CheckWin());
        // One weapon item is created per Init, kept inactive and parented under the item
        // container; InitWeapon shows it whenever it is inactive.
        goWeapon = Instantiate(Resources.Load<GameObject>("Prefabs/ItemPlayer/WeaponItemDown"));
        goWeapon.gameObject.SetActive(false);
        goWeapon.transform.SetParent(GamePlayManager.Instance.trnItem);
        StartCoroutine(InitWeapon());
    }
    internal IEnumerator InitStar()
    {
        // The null check lets the loop wait until star is assigned; each time the star is
        // deactivated it returns three seconds later.
        yield return new WaitUntil(() => star && !star.activeSelf);
        yield return new WaitForSeconds(3);
        star.SetActive(true);
        StartCoroutine(InitStar());
    }
    IEnumerator CheckWin()
    {
        // Sum of all defeats counted by the spawn loops. Each type ends between its smallest and
        // largest total: boogers 5–6, octos 3–4, crysmushes 3–4, bats 7–8, so the smallest final
        // sum, 5+3+3+7, is exactly 18.
        yield return new WaitUntil(()=> (countBadBat+ countBooger+ countCrymush+ countOcto)>= 18);
        SKGamePlayUI.Ins.SetComplete();
    }

    internal IEnumerator InitWeapon()
    {
        // After the item is deactivated, waits three seconds and drops it at height 3 within 1.8
        // units left or right of the star; star must be assigned by then because its position is
        // read.
        yield return new WaitUntil(() => !goWeapon.activeSelf);
        yield return new WaitForSeconds(3);
        goWeapon.transform.position = new Vector3(UnityEngine.Random.Range(star.transform.position.x - 1.8f, star.transform.position.x + 1.8f), 3);
        goWeapon.transform.gameObject.SetActive(true);
        StartCoroutine(InitWeapon());
    }


    /// <summary>
    /// Slot 0 cycle: wait for the enemy to be deactivated, then for the player to be more than 1
    /// unit from its spawn point, count the defeat, and stop if the type total reached 5 or this
    /// slot 3. Example: slot 0 counts totals 1–3 and stops on its own limit; slot 1 then counts 4
    /// and 5 and stops on the type limit.
    /// </summary>
    IEnumerator LoadBooger1()
    {
        yield return new WaitUntil(() => trnBooger.Count == 2);
        yield return new WaitUntil(() => !trnBooger[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnBooger[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countBooger++;
        countBooger1++;
        if (countBooger >= 5 || countBooger1 >= 3) yield break;
        trnBooger[0].transform.position = trnBooger[0].posInit;
        trnBooger[0].gameObject.SetActive(true);
        trnBooger[0].SetInit();
        StartCoroutine(LoadBooger1());
    }
    /// <summary>
    /// Same cycle for slot 1, sharing countBooger with slot 0; if one slot pushes the total to 5,
    /// the other still counts one more defeat of a live enemy and then stops.
    /// </summary>
    IEnumerator LoadBooger2()
    {
        yield return new WaitUntil(() => trnBooger.Count == 2);
        yield return new WaitUntil(() => !trnBooger[1].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnBooger[1].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countBooger++;
        countBooger2++;
        if (countBooger >= 5 || countBooger2 >= 3) yield break;
        trnBooger[1].transform.position = trnBooger[1].posInit;
        trnBooger[1].gameObject.SetActive(true);
        trnBooger[1].SetInit();
        StartCoroutine(LoadBooger2());
    }
    /// <summary>
    /// Octo slots stop at a type total of 3 or two defeats per slot, so three or four octos are
    /// defeated in all.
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
    IEnumerator LoadCrymush1()
    {
        yield return new WaitUntil(() => trnCrymush.Count == 2);
        yield return new WaitUntil(() => !trnCrymush[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnCrymush[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countCrymush++;
        countCrysmush1++;
        if (countCrymush >= 3 || countCrysmush1 >= 2) yield break;
        trnCrymush[0].transform.position = trnCrymush[0].posInit;
        trnCrymush[0].gameObject.SetActive(true);
        trnCrymush[0].SetInit();
        StartCoroutine(LoadCrymush1());
    }
    IEnumerator LoadCrymush2()
    {
        yield return new WaitUntil(() => trnCrymush.Count == 2);
        yield return new WaitUntil(() => !trnCrymush[1].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnCrymush[1].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countCrymush++;
        countCrysmush2++;
        if (countCrymush >= 3 || countCrysmush2 >= 2) yield break;
        trnCrymush[1].transform.position = trnCrymush[1].posInit;
        trnCrymush[1].gameObject.SetActive(true);
        trnCrymush[1].SetInit();
        StartCoroutine(LoadCrymush2());
    }

    /// <summary>
    /// Bat slots skip the distance wait and reactivate without resetting position; they stop at a
    /// total of 7 or four defeats per slot.
    /// </summary>
    IEnumerator LoadBadbat1()
    {
        yield return new WaitUntil(() => trnBadbat.Count == 2);
        yield return new WaitUntil(() => !trnBadbat[0].gameObject.activeSelf);
        countBadbat1++;
        countBadBat++;
        if (countBadBat >= 7 || countBadbat1 >= 4) yield break;
        trnBadbat[0].gameObject.SetActive(true);
        trnBadbat[0].SetInit();
        StartCoroutine(LoadBadbat1());
    }
    IEnumerator LoadBadbat2()
    {
        yield return new WaitUntil(() => trnBadbat.Count == 2);
        yield return new WaitUntil(() => !trnBadbat[1].gameObject.activeSelf);
        countBatbat2++;
        countBadBat++;
        if (countBadBat >= 7 || countBatbat2 >= 4) yield break;
        trnBadbat[1].gameObject.SetActive(true);
        trnBadbat[1].SetInit();
        StartCoroutine(LoadBadbat2());
    }
    private void OnDisable()
    {
        // Ends every spawn, star, weapon and win loop of this stage, since each one re-chains
        // itself on this component.
        StopAllCoroutines();
    }
}
