/*
 * Runs a journal UI with two text pages and a row of clue image slots shown two at a time.
 * OpenContxt and OpenIndices switch between the text pages and hide every clue slot.
 * OpenNotesRecuperer hides both pages and shows the pair at firstpage and secondpage, and
 * TournerAGauche and TournerADroite shift that pair by one within the array bounds. Clues arrive
 * through AddIndicesIntoCanvas, which writes a sprite into the slot indexed by
 * NombresIndicesTrouver, so the caller must raise that counter first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Journal : MonoBehaviour
{
    
    public GameObject MenuCanva;
    public GameObject JournalMenu;
    
    public GameObject ButtonCollections;

    public GameObject[] Pages;
    public GameObject[] PagesIndices;
    private bool IsMenuActive;

    public int NombresIndicesTrouver;

    private bool isActiveBool;

    public bool BooleanPages;

    public int firstpage;
    /// <summary>
    /// With these defaults the shown slots are 0 and 1, and both page methods move them together,
    /// so secondpage stays firstpage + 1.
    /// </summary>
    public int secondpage =1;
        public void Start()
        {
            // Starting at -1 means the first clue, once the counter is raised to 0, fills slot 0.
            NombresIndicesTrouver = -1;
            isActiveBool = false;
            ButtonCollections.SetActive(false);
        }
        
    public void OpenJournal()
    {
        MenuCanva.SetActive(true);
        JournalMenu.SetActive(true);
    }

    public void CloseJournal()
    {
        MenuCanva.SetActive(false);
        JournalMenu.SetActive(false);
    }

    public void OpenContxt()
    {
        isActiveBool = false;
        ButtonCollections.SetActive(false);
        Pages[0].SetActive(true);
        Pages[1].SetActive(false);
        // isActiveBool is false here, so every clue slot is hidden while a text page is shown.
        ActiverOrNotPagesIndices(isActiveBool);
    }

    public void OpenIndices()
    {
        isActiveBool = false;
        ButtonCollections.SetActive(false);
        Pages[1].SetActive(true);
        Pages[0].SetActive(false);
        ActiverOrNotPagesIndices(isActiveBool);
    }

    public void ActiverOrNotPagesIndices(bool actif)
    {
        for (int i = 0; i < PagesIndices.Length; i++)
        {
            PagesIndices[i].SetActive(actif);
        }
    }

    public void OpenNotesRecuperer()
    {
        isActiveBool = true;
        BooleanPages = true;
        ButtonCollections.SetActive(true);
        Pages[0].SetActive(false);
        Pages[1].SetActive(false);
        // Only the current pair of clue slots is shown, not the whole PagesIndices array.
        ActiverOuDesactiverPagesIndices(firstpage, secondpage , BooleanPages);
    }
    
    
    
    
    
    /// <summary>
    /// The slot must already hold an Image; setting its color to white shows the sprite untinted.
    /// </summary>
    public void AddIndicesIntoCanvas(Sprite imageIndice)
    {
        PagesIndices[NombresIndicesTrouver].GetComponent<Image>().sprite = imageIndice;
        PagesIndices[NombresIndicesTrouver].GetComponent<Image>().color = Color.white;
        PagesIndices[NombresIndicesTrouver].GetComponent<Image>().preserveAspect = true;
    }

    public void ActiverOuDesactiverPagesIndices(int first, int second, bool actif)
    {
        PagesIndices[first].SetActive(actif);
        PagesIndices[second].SetActive(actif);
    }
    
    public void TournerAGauche()
    {
        ActiverOuDesactiverPagesIndices(firstpage, secondpage, false);

        // At the first pair the same slots are shown again, so firstpage never goes below 0.
        if (firstpage <= 0)
        {
            ActiverOuDesactiverPagesIndices(firstpage, secondpage, true);
        }
        else
        {
            firstpage--;
            secondpage--;
            ActiverOuDesactiverPagesIndices(firstpage, secondpage, true);    
        }
         
        
        
    }
    
    public void TournerADroite()
    {
        ActiverOuDesactiverPagesIndices(firstpage, secondpage, false);
        // With 6 slots, a secondpage of 5 keeps the pair at 4 and 5; otherwise slots 1 and 2
        // become 2 and 3.
        if (secondpage >= PagesIndices.Length-1)
        {
            ActiverOuDesactiverPagesIndices(firstpage, secondpage, true);
        }
        else
        {
            firstpage++;
            secondpage++;
            ActiverOuDesactiverPagesIndices(firstpage, secondpage, true);    
        }
        
    }

    public void OpenNotes()
    {
        
    }
    

        
    }
