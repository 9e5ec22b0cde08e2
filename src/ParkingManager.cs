/*
 * Decides when the player has parked at the level's end spot. Start finds the object named
 * "EndOfLevel" and sets the distance and angle limits. OnTriggerStay runs the pose check while a
 * collider tagged Player stays in this object's trigger, and a passing check completes the level.
 * In Parking mode the spot's mesh, collider, map icon and label are shown only after the player's
 * objective pickups reach zero. IsParked stops the level completing twice, and Reset must clear it
 * before another attempt.
 */
using KGFUtils.Settings;
using UnityEngine;

public class ParkingManager : ALRORIOSingleton<ParkingManager>,IObjective {

    public enum ParkingType
    {
        Reverse,
        Normal,
        Timed
    };

    public GameObject ParkingSpot;

    /// <summary>
    /// Last measured angle between the spot's forward and the player's forward, in degrees from 0
    /// to 180 as Vector3.Angle returns it.
    /// </summary>
    public float _angle;
    public float _distance;

    public float _distThreshold;
    public float _angleThreshold;

    public bool IsParked;

    public string[]ReverseParkingMessages;
    public string[] NormalParkingMessages;

    public ParkingType CurrentParkingRequired;

    public void Start()
    {
        ParkingSpot = GameObject.Find("EndOfLevel");
        SwitchParkingRequired();
    }

    public void ObjectiveSetup()
    {
        ToggleParkingSpot();
    }

    public void SwitchParkingRequired()
    {
            // Both branches set a 2 unit distance limit and a 5 degree angle limit.
            if (CurrentParkingRequired == ParkingType.Normal )
            {
                _distThreshold = 2;
                _angleThreshold = 5;
            }
            else
                {

                _distThreshold = 2;
                // The reverse test passes within 5 degrees of 180, i.e. facing within 5 degrees of
                // opposite the spot.
                _angleThreshold = 5;
            }
    }

    public void ToggleParkingSpot()
    {
        // Outside Parking mode, or when no spot was found, nothing changes.
        if(GameManager.I.SelectedGameMode == GameManager.GameMode.Parking)
        {
            if (ParkingSpot)
            {
                // The spot appears once the player's ObjectivePickUp count is zero or below, and
                // stays hidden while any remain.
                if(PlayerController.I.GetComponent<ObjectivePickUp>().NumberOfPickUps <= 0)
                {
                    ParkingSpot.GetComponent<MeshRenderer>().enabled = true;
                    ParkingSpot.GetComponent<BoxCollider>().enabled = true;
                    ParkingSpot.GetComponent<KGFMapIcon>().SetVisibility(true);
                    ParkingSpot.GetComponentInChildren<UILabel>().enabled = true;
                }
                else
                {
                    ParkingSpot.GetComponent<MeshRenderer>().enabled = false;
                    ParkingSpot.GetComponent<BoxCollider>().enabled = false;
                    ParkingSpot.GetComponent<KGFMapIcon>().SetVisibility(false);
                    ParkingSpot.GetComponentInChildren<UILabel>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the spot directly without checking pickups, but still only in Parking mode.
    /// </summary>
    public void ToggleParkingSpot(bool value)
    {
        if (GameManager.I.SelectedGameMode == GameManager.GameMode.Parking)
        {
            if (ParkingSpot)
            {
                ParkingSpot.GetComponent<MeshRenderer>().enabled = value;
                ParkingSpot.GetComponent<BoxCollider>().enabled = value;
                ParkingSpot.GetComponent<KGFMapIcon>().SetVisibility(value);
                ParkingSpot.GetComponentInChildren<UILabel>().enabled = value;
            }
        }
    }


    public void SetObjective()
    {

        // Once parked, the check stops, so LevelCompleted runs only once per attempt.
        if (!IsParked)
        {

            // Only the TriggerStay end type measures the player's pose; any other type completes
            // on the first call.
            if(LevelManager.I.CurrentLevelSettings.EndOfLevelType == LevelManager.LevelSettings.ParkingType.TriggerStay)
            {
                _angle = Vector3.Angle(ParkingSpot.transform.forward, PlayerController.I.transform.forward);
                _distance = Vector3.Distance(PlayerController.I.transform.position, ParkingSpot.transform.position);

                if (CurrentParkingRequired == ParkingType.Normal)
                {
                    // The limits are strict: a distance of 1.5 passes, but exactly 2 fails.
                    if (_distance < _distThreshold)
                    {
                        // Normal parking accepts either facing. An angle of 3 passes (3 < 5), 178
                        // passes (|178 - 180| = 2 < 5), and 90 fails.
                        if (_angle < _angleThreshold || Mathf.Abs(_angle - 180) < _angleThreshold )
                        {
                            // The player must also be almost stopped, below 1 unit per second.
                            if (PlayerController.I.GetComponent<Rigidbody>().velocity.magnitude < 1)
                            {
                                ObjectiveComplete();
                            }
                        }

                    }
                }
                else
                {
                    if (_distance < _distThreshold)
                    {
                        // With a 5 degree limit, an angle of 177 passes (|177 - 180| = 3) and an
                        // angle of 3 fails.
                        if ((_angle < _angleThreshold && _angle > 175) || Mathf.Abs(_angle - 180) < _angleThreshold )
                        {
                            if (PlayerController.I.GetComponent<Rigidbody>().velocity.magnitude < 1)
                            {
                                ObjectiveComplete();
                            }
                        }

                    }
                }
                
            }
            else
            {
                ObjectiveComplete();
            }
            
            
        }


    }

    public void OnTriggerStay(Collider other)
    {
        // Any other collider staying in the trigger is ignored.
        if (other.tag == "Player") SetObjective();
    }

    public void ToggleParked()
    {
        IsParked = !IsParked;
    }

    public void ObjectiveComplete()
    {
        // This flips IsParked from false to true, because SetObjective only reaches here while it
        // is false.
        ToggleParked();
        Debug.Log("We PArked so set the score");
        GameManager.I.LevelCompleted();

    }
    public void AfterObjectiveIsComplete()
    {
        // Shows or hides the spot again, based on the pickups still left.
        ToggleParkingSpot();
    }
    public void Reset()
    {
        // Clears the flag so the next trigger stay can complete the objective again.
        IsParked = false;
    }

}
