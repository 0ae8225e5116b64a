/*
 * A scene service registered as the static Ins on awake and cleared on destroy while it is still
 * current. It makes weighted random draws: from two armor gacha tables, and a pet draw limited to
 * pets the player does not yet own. A successful pet draw stores the pet, writes player data and
 * requests a cloud save. It can also reload the active scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameSystem : MonoBehaviour {

    public static GameSystem Ins { get; private set; }


    void Awake()
    {
        // The last GameSystem to awake replaces Ins, and OnDestroy clears Ins only when it still
        // refers to this one.
        GameSystem.Ins = this;
    }

    void OnDestroy()
    {
        if (GameSystem.Ins == this)
            GameSystem.Ins = null;
    }

    /// <summary>
    /// Picks one armor Index from ArmorGachaFile, weighted by each row's chance. It logs an error
    /// and returns string.Empty when no row is picked.
    /// </summary>
    public string GetGachaAmmor()
    {
        GachaContent[] contents = CGameSystemManager.Instance.ArmorGachaFile.Table.Rows;

        float totalWeight = 0;
        string ammor = string.Empty;

        // Rows with a chance of zero or less add nothing to the total, and the second loop skips
        // them, so they can never be chosen.
        for (int i = 0; i < contents.Length; i++)
        {
            if (contents[i].chance > 0)
                totalWeight += contents[i].chance;
        }

        // Each positive row owns the band from the running sum before it up to the sum after it,
        // and rand selects the first band it falls below.
        float rand = UnityEngine.Random.Range(0, totalWeight);
        float c = 0;
        for (int i = 0; i < contents.Length; i++)
        {
            if (contents[i].chance > 0)
            {
                c += contents[i].chance;
                // Example: chances 1, 3, 0, 2 give a total of 6. A roll of 3.5 passes row 0 (c =
                // 1), then stops at row 1 (c = 4), so row 1's Index is returned.
                if (rand < c)
                {
                    ammor = contents[i].Index;
                    break;
                }
            }
        }
        // When no chance is positive, totalWeight is 0 and no row qualifies, so this path logs the
        // error.
        if (ammor.Equals(string.Empty))
        {
            Debug.LogError("err");
        }
        return ammor;
    }

    /// <summary>
    /// The same weighted draw as GetGachaAmmor, but over ArmorGachaGoldFile.
    /// </summary>
    public string GetGachaAmmorGold()
    {
        GachaContent[] contents = CGameSystemManager.Instance.ArmorGachaGoldFile.Table.Rows;

        float totalWeight = 0;
        string ammor = string.Empty;

        for (int i = 0; i < contents.Length; i++)
        {
            if (contents[i].chance > 0)
                totalWeight += contents[i].chance;
        }

        float rand = UnityEngine.Random.Range(0, totalWeight);
        float c = 0;
        for (int i = 0; i < contents.Length; i++)
        {
            if (contents[i].chance > 0)
            {
                c += contents[i].chance;
                if (rand < c)
                {
                    ammor = contents[i].Index;
                    break;
                }
            }
        }
        if (ammor.Equals(string.Empty))
        {
            Debug.LogError("err");
        }
        return ammor;
    }

    /// <summary>
    /// Draws one pet the player does not own, weighted by chance, saves it and returns its
    /// itemcode. It returns 0 when every pet is owned or nothing is drawn.
    /// </summary>
    public int CreatePetByGacha()
    {
        int pet = 0;

        int totalWeight = 0;
        PetContent[] contents = CGameSystemManager.Instance.petTableFile.Table.Rows;
        // Despite its name, this list holds only the rows whose pets the player does not have.
        List<PetContent> allPetRowList = new List<PetContent>();
        //do not have pets
        for (int i = 0; i < contents.Length; i++)
        {
            // Filtering out owned pets first means the draw cannot hand out a pet that HasPet
            // reports as owned.
            if (!CPrefabManager.Instance.HasPet(contents[i].itemcode))
            {
                allPetRowList.Add(contents[i]);
            }
        }
        if (allPetRowList.Count == 0)//already all pets
        {
            Debug.LogError("already have all the pet");
            return 0;
        }
        for (int i = 0; i < allPetRowList.Count; i++)
        {
            if (allPetRowList[i].chance > 0)
                totalWeight += allPetRowList[i].chance;
        }

        // Integer Random.Range excludes its maximum, so rand runs from 0 to totalWeight - 1.
        // Example: chances 5 and 15 give a total of 20; rand = 7 passes c = 5 and stops at c = 20,
        // so the second pet is chosen.
        int rand = UnityEngine.Random.Range(0, totalWeight);
        int c = 0;
        for (int i = 0; i < allPetRowList.Count; i++)
        {
            if (allPetRowList[i].chance > 0)
            {
                c += allPetRowList[i].chance;
                if (rand < c)
                {
                    pet = allPetRowList[i].itemcode;
                    break;
                }
            }
        }
        // If every remaining chance is zero, pet stays 0 and, as when all are owned, nothing is saved.
        if (pet == 0)
            return 0;
        // The pet is added to userPets first, then player data is written, then a cloud save is
        // requested.
        PetData newPet = new PetData();
        newPet.itemCode = (pet);
        CPrefabManager.Instance.userPets.Add(newPet);
        CGameSystemManager.Instance.writePlayerData();
        CGooglePlayController.Instance.AutoSaveToCloud();
        return pet;
    }

    /// <summary>
    /// Reloads the active scene by its build index in single mode, which unloads the current
    /// scene's objects.
    /// </summary>
    public void RestartScene()
    {
        int currScene = SceneManager.GetActiveScene().buildIndex;
        SceneManager.LoadScene(currScene);
    }

}
