using UnityEngine;

/// <summary>
/// Steps through the IObjective components under this object in the order they are found.
/// </summary>
public class ObjectiveManager : ALRORIOSingleton<ObjectiveManager> {


    public bool DebugMode = false;
    public enum GameMode
    {
        Parking,
        PickUp,
        Racing,
        Destruction
    }

    public GameMode ChosenGameMode;

    private IObjective[] CurrentObjectives;

    private IObjective CurrentObjective;
    private IObjective PreviousObjective;

    public int          ObjectiveIndex;
    public bool         IsCurrentObjectiveComplete;
    public bool         IsAllOBjectivesComplete;

	// Use this for initialization
	public void Start () {
        FindAllObjectives();
        SetUpObjectives();
	}

    public void FindAllObjectives()
    {
            /// for each item in the list of all objectives in the current level setup the objective method. 
            /// Every objective implements the IOBjective user. 
        CurrentObjectives = gameObject.GetInterfacesInChildren<IObjective>();

        foreach( IObjective objective in CurrentObjectives )
        {
            if (DebugMode) { Debug.Log(objective.ToString()); }
        }

        //Sets the first objective in the list 
        CurrentObjective = CurrentObjectives[0];

    }

    public void SetUpObjectives()
    {
        foreach( IObjective objective in CurrentObjectives)
        {
            objective.ObjectiveSetup();
        }
        // As in GetNextObjective, standing on the last objective flags them all complete, so a
        // single objective is complete straight away.
        if (ObjectiveIndex == CurrentObjectives.Length - 1)
        {
            AllObjectivesComplete();
        }
    }

    public void SetObjective()
    {
        IsCurrentObjectiveComplete = false; 
        CurrentObjective = CurrentObjectives[ObjectiveIndex];
        CurrentObjective.ObjectiveSetup();
    }

    public void ObjectiveComplete()
    {
        IsCurrentObjectiveComplete = true;
         if( PreviousObjective != null)
        {   
        PreviousObjective.AfterObjectiveIsComplete();
        }
    }

    public void GetNextObjective()
    {
            /// Called when the Current Objective is complete. Sets the objective to a diffrent method. 
            
        PreviousObjective = CurrentObjective;
        if (DebugMode) { Debug.Log("Previous objective is" + CurrentObjective.ToString()); }
        /// IF the objective number is smaller than the amount of objectives continue searching. 
        /// Increases the objective number ( thus promotinga  change )
        if (ObjectiveIndex < CurrentObjectives.Length - 1)
        {
            ObjectiveIndex++;
        }
        if (DebugMode) { Debug.Log("Objectiuve index is  !! " + ObjectiveIndex); }
        if (DebugMode) { Debug.Log("Amount of objectives is  !! " + CurrentObjectives.Length); }
        // Reaching the last index marks everything complete and runs that final objective's setup.
        if ( ObjectiveIndex == CurrentObjectives.Length-1)
        {
            AllObjectivesComplete();
      
            CurrentObjective = CurrentObjectives[ObjectiveIndex];

            PreviousObjective = CurrentObjective;
            CurrentObjective.ObjectiveSetup();
        }
       else if (!IsAllOBjectivesComplete)
        {
             CurrentObjective = CurrentObjectives[ObjectiveIndex];
             CurrentObjective.ObjectiveSetup();
        }
    }

    public void AllObjectivesComplete()
    {
            /// If all objectives are complete, swaps to another method. 
        IsAllOBjectivesComplete = true;
        if (DebugMode) { Debug.Log("All Objectives are complete"); }
    }
     
    // Called when you die or something, need to reset all objectives. 
    public void ResetObjectives()
    {
        ObjectiveIndex = 0 ;
        IsAllOBjectivesComplete = false;
        IsCurrentObjectiveComplete = false;
        // The index returns to 0 but CurrentObjective keeps pointing at the old one until
        // SetObjective is called.
        foreach( IObjective objective in CurrentObjectives )
        {
            objective.ObjectiveSetup();
        }
    }

}
