/*
 * Holds a list of road pieces, two piece references and an index; nothing here reads them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuEffect : MonoBehaviour
{
    public List<GameObject> RoadPieces;
    public GameObject SelectedRoadPeice;
    public GameObject PreviousRoadPiece;
    public int index = 0;

    public void Start()
    {

    }

}
