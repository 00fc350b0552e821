/*
 * Holds the two on-screen more-game tiles and the icon textures they draw. ManagerAds.Init calls
 * LoadMoreGame, which downloads each entry's icon into Textures at the entry's position.
 * ShowMoreGame later fills the tiles with entries from ManagerAds.Instance.Mores and starts their
 * animation, and HideMoreGame disables them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGame : MonoBehaviour
{
    public static MoreGame Instance;
    public MoreGameItem[] Moregames;
    public Texture2D[] Textures;

    public bool IsDone = false;

    /// <summary>
    /// Assumes Moregames has at least two items; both tiles and their name labels start hidden.
    /// </summary>
    void Awake()
    {
        Instance = this;
        for (int i = 0; i < 2; i++)
        {
            Moregames[i].enabled = false;
            Moregames[i].transform.GetChild(0).GetComponent<Text>().enabled = false;
        }
    }

    public void LoadMoreGame(List<MoreGameInfor> moreGames)
    {
        // Textures has one slot per entry, filled as downloads finish, so each slot stays null
        // until then.
        Textures = new Texture2D[moreGames.Count];
        for (int i = 0; i < moreGames.Count; i++)
        {
            StartCoroutine(LoadImage(moreGames[i].GameIcon, moreGames[i].ResourceName, i));
        }
    }

    private IEnumerator LoadImage(string link, string moreName, int index)
    {
        WWW image = new WWW(link);
        yield return image;
        if (image.error == null)
        {
            Textures[index] = image.texture;
            FileController.SaveImageToResources(moreName, image.texture);
        }
        else
        {
            // On a failed download, the image saved earlier under the same name is used and
            // written back.
            Textures[index] = FileController.ReadImageFromReources(moreName);
            FileController.SaveImageToResources(moreName, Textures[index]);
        }
        image.Dispose();
    }

    public static void ShowMoreGame()
    {
        if (!ManagerAds.Instance.UseMoreGame)
        {
            return;
        }
        if (Instance == null)
        {
            // When no instance exists yet, this call only creates one; its tiles are filled on a
            // later call.
            Instantiate(Resources.Load<GameObject>("MoreGame").gameObject, ManagerAds.Instance.transform);
        }
        else
        {
            // The first slot always takes entry 0, since index starts at 0 and that entry is free.
            // The second retries random indices until one is untaken, so it is filled only when
            // there are at least two entries.
            int[] checkIndex = new int[ManagerAds.Instance.Mores.Count];
            for (int i = 0; i < 2 && i < checkIndex.Length; i++)
            {
                int index = 0;
                while (checkIndex[index] != 0)
                {
                    index = Random.Range(0, checkIndex.Length);
                }
                checkIndex[index] = 1;
                Instance.Moregames[i].Init(ManagerAds.Instance.Mores[index]);
                Instance.Moregames[i].enabled = true;
                Instance.Moregames[i].PlayerAnimation();
            }
        }
    }

    public static void HideMoreGame()
    {
        if (Instance != null)
        {
            for (int i = 0; i < Instance.Moregames.Length; i++)
            {
                Instance.Moregames[i].enabled = false;
            }
        }
    }
}
