/*
 * Clicking this object adds its clue sprite to the journal's next slot, then destroys the object.
 */
using UnityEngine;

public class RecupIndice : MonoBehaviour
{
    public Journal jl;
    public Sprite ImageIndice;
    

    private void OnMouseDown()
    {
        jl.NombresIndicesTrouver+=1;
        jl.AddIndicesIntoCanvas(ImageIndice);
        
        Destroy(gameObject);
    }
}
