/*
 * Runs this level's enemy respawns, its repeating star and weapon pickup, and its win check. Init
 * clears the enemy lists and counters and starts every loop. Each loop first waits for its list to
 * reach the size it indexes: 1 for each single enemy and 4 for the bats. It then counts each time
 * its enemy becomes inactive and reactivates the enemy until that type's cap is reached. CheckWin
 * finishes the level once all the counters add up to 16, and OnDisable stops every loop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Map11Stage2 : MonoBehaviour
{
    public GameObject star;
    public List<Cheese> trnCheese;
    public List<Gungun> trnGungun;
    public List<Octo> trnOcto;
    public List<Badbat> trnBadbat;
    public List<Crysmush> trnCrymush;
    public GameObject goWeapon;
    public int countCrymush;
    public int countCheese;
    public int countOcto;
    public int countBadBat;
    public int countGungun;
    /// <summary>
    /// Per-bat defeat counts, used to cap each bat slot separately from the shared countBadBat.
    /// </summary>
    int countBadbat1;
    int countBadbat2;
    int countBadbat3;
    int countBadbat4;
    
    internal void Init()
    {
        trnGungun = new List<Gungun>();
        trnBadbat = new List<Badbat>();
        trnCheese = new List<Cheese>();
        trnCrymush = new List<Crysmush>();
        trnOcto = new List<Octo>();
        countBadbat1 = countBadbat2 = countBadbat3 = countBadbat4 = countCheese = countOcto = countCrymush = countBadBat = 0;
        countGungun = 0;
        // All loops run in parallel and share only the counters; each restarts itself as a new
        // coroutine instead of looping.
        StartCoroutine(InitStar());
        StartCoroutine(LoadCheese());
        StartCoroutine(LoadOcto());
        StartCoroutine(LoadGungun());
        StartCoroutine(LoadCrymush());
        StartCoroutine(LoadBadbat1());
        StartCoroutine(LoadBadbat2());
        StartCoroutine(LoadBadbat3());
        StartCoroutine(LoadBadbat4());
        StartCoroutine(CheckWin());
        // Created hidden, so InitWeapon's first wait passes at once and the first pickup appears
        // after 3 seconds. The pickup of an earlier Init is destroyed, so a restart leaves only one.
        Destroy(goWeapon);
        goWeapon = Instantiate(Resources.Load<GameObject>("Prefabs/ItemPlayer/WeaponItemDown"));
        goWeapon.gameObject.SetActive(false);
        goWeapon.transform.SetParent(GamePlayManager.Instance.trnItem);
        StartCoroutine(InitWeapon());
    }

    internal IEnumerator InitStar()
    {
        // The implicit bool check keeps waiting while star is unassigned or destroyed.
        yield return new WaitUntil(() => star && !star.activeSelf);
        yield return new WaitForSeconds(3);
        star.SetActive(true);
        StartCoroutine(InitStar());
    }

    IEnumerator CheckWin()
    {
        // Counts defeats, not live enemies. For example, cheese 4 + octo 2 + gungun 2 + crysmush 4
        // gives 12, which still needs 4 bat defeats.
        yield return new WaitUntil(() => countGungun + countBadBat + countCheese + countCrymush + countOcto >= 16);
        SKGamePlayUI.Ins.SetComplete();
    }

    internal IEnumerator InitWeapon()
    {
        yield return new WaitUntil(() => !goWeapon.activeSelf);
        yield return new WaitForSeconds(3);
        // X is random within 1.8 units of the star; Y is 3 and Z is 0.
        goWeapon.transform.position = new Vector3(Random.Range(star.transform.position.x - 1.8f, star.transform.position.x + 1.8f), 3);
        goWeapon.transform.gameObject.SetActive(true);
        StartCoroutine(InitWeapon());
    }

    IEnumerator LoadCheese()
    {
        yield return new WaitUntil(() => trnCheese.Count == 1);
        yield return new WaitUntil(() => !trnCheese[0].gameObject.activeSelf);
        // The respawn waits until the player is more than 1 unit from the spawn point, so an enemy
        // never reappears on top of the player.
        yield return new WaitUntil(() => Vector3.Distance(trnCheese[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        // The fourth defeat ends the loop without a respawn, so cheese counts 4 times but respawns
        // 3 times.
        countCheese++;
        if (countCheese >= 4)
            yield break;
        // The position is reset before SetActive and SetInit so the enemy restarts from its spawn
        // point.
        trnCheese[0].transform.position = trnCheese[0].posInit;
        trnCheese[0].gameObject.SetActive(true);
        trnCheese[0].SetInit();
        StartCoroutine(LoadCheese());
    }

    IEnumerator LoadOcto()
    {
        yield return new WaitUntil(() => trnOcto.Count == 1);
        yield return new WaitUntil(() => !trnOcto[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnOcto[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countOcto++;
        // Octo counts twice and respawns once.
        if (countOcto >= 2)
            yield break;
        trnOcto[0].transform.position = trnOcto[0].posInit;
        trnOcto[0].gameObject.SetActive(true);
        trnOcto[0].SetInit();
        StartCoroutine(LoadOcto());
    }

    IEnumerator LoadGungun()
    {
        yield return new WaitUntil(() => trnGungun.Count == 1);
        yield return new WaitUntil(() => !trnGungun[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnGungun[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countGungun++;
        // Gungun counts twice and respawns once.
        if (countGungun >= 2)
            yield break;
        trnGungun[0].transform.position = trnGungun[0].posInit;
        trnGungun[0].gameObject.SetActive(true);
        trnGungun[0].SetInit();
        StartCoroutine(LoadGungun());
    }

    IEnumerator LoadCrymush()
    {
        yield return new WaitUntil(() => trnCrymush.Count == 1);
        yield return new WaitUntil(() => !trnCrymush[0].gameObject.activeSelf);
        yield return new WaitUntil(() => Vector3.Distance(trnCrymush[0].posInit, PlayerController_Mobile.Ins.transform.position) > 1);
        countCrymush++;
        if (countCrymush >= 4)
            yield break;
        trnCrymush[0].transform.position = trnCrymush[0].posInit;
        trnCrymush[0].gameObject.SetActive(true);
        trnCrymush[0].SetInit();
        StartCoroutine(LoadCrymush());
    }

    IEnumerator LoadBadbat1()
    {
        // Each bat loop owns one index from 0 to 3, and the bats have no distance check before
        // respawning.
        yield return new WaitUntil(() => trnBadbat.Count == 4);
        yield return new WaitUntil(() => !trnBadbat[0].gameObject.activeSelf);
        countBadbat1++;
        countBadBat++;
        // A slot stops on its second defeat or once the shared bat total reaches 7, so each bat
        // respawns at most once.
        if (countBadBat >= 7 || countBadbat1 >= 2)
            yield break;
        trnBadbat[0].gameObject.SetActive(true);
        trnBadbat[0].SetInit();
        StartCoroutine(LoadBadbat1());
    }

    IEnumerator LoadBadbat2()
    {
        yield return new WaitUntil(() => trnBadbat.Count == 4);
        yield return new WaitUntil(() => !trnBadbat[1].gameObject.activeSelf);
        countBadbat2++;
        countBadBat++;
        if (countBadBat >= 7 || countBadbat2 >= 2)
            yield break;
        trnBadbat[1].gameObject.SetActive(true);
        trnBadbat[1].SetInit();
        StartCoroutine(LoadBadbat2());
    }

    IEnumerator LoadBadbat3()
    {
        yield return new WaitUntil(() => trnBadbat.Count == 4);
        yield return new WaitUntil(() => !trnBadbat[2].gameObject.activeSelf);
        countBadbat3++;
        countBadBat++;
        if (countBadBat >= 7 || countBadbat3 >= 2)
            yield break;
        trnBadbat[2].gameObject.SetActive(true);
        trnBadbat[2].SetInit();
        StartCoroutine(LoadBadbat3());
    }

    IEnumerator LoadBadbat4()
    {
        yield return new WaitUntil(() => trnBadbat.Count == 4);
        yield return new WaitUntil(() => !trnBadbat[3].gameObject.activeSelf);
        countBadbat4++;
        countBadBat++;
        if (countBadBat >= 7 || countBadbat4 >= 2)
            yield break;
        trnBadbat[3].gameObject.SetActive(true);
        trnBadbat[3].SetInit();
        StartCoroutine(LoadBadbat4());
    }

    void OnDisable()
    {
        // Init must run again to restart the loops, and it replaces every list with a new empty
        // one.
        StopAllCoroutines();
    }
}
