using UnityEngine;

/// <summary>
/// Unity still sends the empty Start and Update to every instance.
/// </summary>
public class UGHChartboost : MonoBehaviour {

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }
}
